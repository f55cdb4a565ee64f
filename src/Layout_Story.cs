/*
 * Story screen with only a back button to the menu; activating it turns on the shared header and
 * bottom buttons, and its per-frame Loop does nothing.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Layout_Story : L2_LayoutController
{
	public override void Initialize()
	{
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_Back"),
		delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_Menu");
		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
	}

	public override void Loop()
	{
	}
}
