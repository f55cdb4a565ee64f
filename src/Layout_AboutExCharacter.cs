/*
 * Wires two header buttons once in Initialize and refreshes the header each time the layout
 * becomes active. Both buttons play the tap sound before navigating, one to another layout in this
 * scene and the other to the shop scene.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using static com.dornetro.unityLibraries.L2.Layout;

public class Layout_AboutExCharacter : L2_LayoutController
{
	public override void Initialize()
	{
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_HeaderButtonBack"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);

			Control.ChangeLayout("Layout_AddExCharacter");

		}, UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Scroll/Header/ShopTop_DiaPlus"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);

			Control.ChangeScene("ShopScene", "Layout_BuyDia", false);

		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);

		// The format adds thousands separators and drops decimals, so a count of 12345 reads
		// 12,345.
		FindUILabel("Scroll/Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);
	}
}
