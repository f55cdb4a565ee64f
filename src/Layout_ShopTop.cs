/*
 * Serves as the shop hub. Initialize marks it as the first layout and binds each shop tile, the
 * diamond-purchase button and the close buttons of the two tutorial popups. Every tap plays
 * SE_ButtonTap before switching scene, layout or popup. OnActiveLayout turns on the header and
 * bottom buttons, starts the farm BGM and logs in to the server; the diamond count is written only
 * in AfterLogin, once login calls back.
 */
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

public class Layout_ShopTop : L2_LayoutController
{
	public Layout_ShopTop()
	{
	}

	public override void Initialize()
	{
		base.isFirstLayout = true;
		ClickEvent.SetOnClickEvent(Find("CharacterShop"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeScene("PowerUpScene", "Layout_AddCharacter", false);
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("ExCharacterShop"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeScene("PowerUpScene", "Layout_AddExCharacter", false);
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("BattleShop"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_BattleShop");
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("FarmShop"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_FarmShop");
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("RaidBossShop"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			// The raid boss shop opens only once bottom slot 4 is open; otherwise Popup_Ikenai is
			// shown and this layout stays.
			if (!GlobalLayoutController.IsBottomOpen(4))
			{
				GetLayout("Popup_Ikenai").GetComponent<PopupController>().OpenPopup();
			}
			else
			{
				Control.ChangeLayout("Layout_RaidBossShop");
			}
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("ShopTop_DiaPlus"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick, false);
		// Popup_Tutorial and Popup_TutorialTrain are fetched with GetLayout; only their close
		// buttons are bound here, each closing its own popup.
		ClickEvent.SetOnClickEvent(GetLayout("Popup_Tutorial").Find("Alpha/Contents/Popup_ButtonClose"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			GetLayout("Popup_Tutorial").GetComponent<PopupController>().ClosePopup();
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(GetLayout("Popup_TutorialTrain").Find("Alpha/Contents/Popup_ButtonClose"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			GetLayout("Popup_TutorialTrain").GetComponent<PopupController>().ClosePopup();
		}, UIButtonMessage.Trigger.OnClick, false);
	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		Sound.PlayBGM_Farm();
		// AfterLogin runs from the login callback, so the count shown is currentStoneCount as it
		// stands after login.
		GlobalAction.ServerLogin(delegate
		{
			this.AfterLogin();
		});
	}

	private void AfterLogin()
	{
		// Thousands separators are added, e.g. 1500 shows as "1,500".
		FindUILabel("DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);
	}

	public override void Loop()
	{
	}
}
