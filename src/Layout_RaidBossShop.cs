/*
 * Runs the raid boss shop screen. Initialize wires the header buttons once, and OnActiveLayout
 * calls SetImage, which redraws the diamond counts and rebinds both offers. The left offer repairs
 * stamina for 100 diamonds, and the right offer buys the next stamina booster level. Both offers
 * share one popup, whose image, price and buy button are rewritten on each tap. A shared flag
 * stops repeat buys. A completed purchase closes the popup and reruns SetImage.
 */
using static com.dornetro.unityLibraries.L2;
using System.Collections.Generic;
using UnityEngine;

public class Layout_RaidBossShop : L2_LayoutController
{
	/// <summary>
	/// Static, so all instances share it; buy handlers return early while it is set, so repeated
	/// taps start one purchase, and opening either offer clears it.
	/// </summary>
	private static bool antiDoubleClick = false;
	/// <summary>
	/// Maps the booster level being bought to its diamond price: level 1 costs 800 and level 2
	/// costs 1200. Lookups use staminaBoosterLevel + 1, so a current level of 0 or 1 finds an
	/// entry.
	/// </summary>
	private Dictionary<int, int> staminaBoostPrice;

	public Layout_RaidBossShop()
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		dictionary.Add(1, 800);
		dictionary.Add(2, 1200);
		this.staminaBoostPrice = dictionary;
	}

	public override void Initialize()
	{
		ClickEvent.SetOnClickEvent(Find("Header/ButtonBack"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeScene("RaidBossScene", string.Empty, false);
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("Header/Button_FarmShop_g"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_FarmShop");
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("Header/Button_CharaShop_g"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeScene("PowerUpScene", "Layout_AddCharacter", false);
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("Header/Button_BattleShop_g"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_BattleShop");
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("Header/ShopTop_DiaPlus"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick, false);
		ClickEvent.SetOnClickEvent(Find("Header/Shop_ButtonDiaBuy"), delegate
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			Control.ChangeLayout("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick, false);
	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		this.SetImage();
		// Until bottom slot 6 is open, the character and battle shop buttons are swapped for their
		// Hatena counterparts.
		if (GlobalLayoutController.IsBottomOpen(6))
		{
			Show("Header/Button_CharaShop_g");
			Hide("Header/Button_CharaShop_Hatena");
			Show("Header/Button_BattleShop_g");
			Hide("Header/Button_BattleShop_Hatena");
		}
		else
		{
			Hide("Header/Button_CharaShop_g");
			Show("Header/Button_CharaShop_Hatena");
			Hide("Header/Button_BattleShop_g");
			Show("Header/Button_BattleShop_Hatena");
		}
	}

	public override void Loop()
	{
	}

	private void SetImage()
	{
		// The format adds thousands separators, e.g. 12345 shows as "12,345".
		FindUILabel("Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);
		GetLayout("Popup_RaidBossShop").FindUILabel("Alpha/Contents/NowDia").text = "現在：" + string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
		ClickEvent.SetOnClickEvent(Find("Left/RaidBossShop_LeftButton"), delegate
		{
			Layout_RaidBossShop.antiDoubleClick = false;
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			GetLayout("Popup_RaidBossShop").FindUISprite("Alpha/Contents/Image").spriteName = "RaidBossShop_LeftPopupImage";
			GetLayout("Popup_RaidBossShop").FindUILabel("Alpha/Contents/Price").text = "100ダイヤで購入";
			// The same buy button is bound to BuyBooster by the right offer, so each offer rebinds
			// it when opened.
			ClickEvent.SetOnClickEvent(GetLayout("Popup_RaidBossShop").Find("Alpha/Contents/Popup_ButtonBuy"), delegate
			{
				if (Layout_RaidBossShop.antiDoubleClick)
				{
					return;
				}
				Layout_RaidBossShop.antiDoubleClick = true;
				// With too few diamonds the flag stays set until an offer reopens the popup.
				if (!GentlmanStone.IsBuyable(100))
				{
					GetLayout("Popup_RaidBossShop").GetComponent<PopupController>().ClosePopup();
					GlobalLayoutController.ViewDiaTarinaiPopup();
				}
				else
				{
					RaidBoss.StaminaRepair(delegate
					{
						GetLayout("Popup_RaidBossShop").GetComponent<PopupController>().ClosePopup();
						SetImage();
					});
				}
			}, UIButtonMessage.Trigger.OnClick, false);
			GetLayout("Popup_RaidBossShop").GetComponent<PopupController>().OpenPopup();
		}, UIButtonMessage.Trigger.OnClick, false);
		// Levels 0 and 1 still have a next level to buy; the image name uses the current level,
		// e.g. RaidBossShop_RightImage0.
		if (RaidBoss.staminaBoosterLevel <= 1)
		{
			FindUISprite("Right/RightImage").spriteName = "RaidBossShop_RightImage" + RaidBoss.staminaBoosterLevel;
			Hide("Right/RaidBossShop_Button_g");
			FindUILabel("Right/RaidBossShop_RightButton/Label").text = string.Empty + staminaBoostPrice[RaidBoss.staminaBoosterLevel + 1];
			ClickEvent.SetOnClickEvent(Find("Right/RaidBossShop_RightButton"), delegate
			{
				Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
				GetLayout("Popup_RaidBossShop").FindUISprite("Alpha/Contents/Image").spriteName = "RaidBossShop_RightPopupImage_" + RaidBoss.staminaBoosterLevel;
				GetLayout("Popup_RaidBossShop").FindUILabel("Alpha/Contents/Price").text = staminaBoostPrice[RaidBoss.staminaBoosterLevel + 1] + "ダイヤで購入";
				ClickEvent.SetOnClickEvent(GetLayout("Popup_RaidBossShop").Find("Alpha/Contents/Popup_ButtonBuy"), delegate
				{
					this.BuyBooster();
				}, UIButtonMessage.Trigger.OnClick, false);
				Layout_RaidBossShop.antiDoubleClick = false;
				GetLayout("Popup_RaidBossShop").GetComponent<PopupController>().OpenPopup();
			}, UIButtonMessage.Trigger.OnClick, false);
		}
		else
		{
			// At the top level the offer hides its buy button and shows the _g button instead.
			FindUISprite("Right/RightImage").spriteName = "RaidBossShop_RightImage1";
			Hide("Right/RaidBossShop_RightButton");
			Show("Right/RaidBossShop_Button_g");
		}
	}

	private void BuyBooster()
	{
		if (Layout_RaidBossShop.antiDoubleClick)
		{
			return;
		}
		Layout_RaidBossShop.antiDoubleClick = true;
		if (!GentlmanStone.IsBuyable(this.staminaBoostPrice[RaidBoss.staminaBoosterLevel + 1]))
		{
			GetLayout("Popup_RaidBossShop").GetComponent<PopupController>().ClosePopup();
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		// Set before the request, so a server error retry clears the flag and reruns the whole
		// purchase, including the price check.
		GlobalLayoutController.serverErrorRetryAction = delegate
		{
			Layout_RaidBossShop.antiDoubleClick = false;
			BuyBooster();
		};
		GlobalLayoutController.ViewConnecting();
		// The price comes from the level at call time; after StaminaBoosterGet, SetImage reads the
		// raised level and shows the next offer or the finished state.
		GentlmanStone.UseStone(this.staminaBoostPrice[RaidBoss.staminaBoosterLevel + 1], delegate
		{
			RaidBoss.StaminaBoosterGet(delegate
			{
				Sound.PlaySEAutoChannel(Asset.Load("SE_okaiage_fukatu", typeof(AudioClip)) as AudioClip, 0.7f);
				Sound.PlaySEAutoChannel(Asset.Load("SE_okaiage_charlotte", typeof(AudioClip)) as AudioClip, 0.7f);
				GetLayout("Popup_RaidBossShop").GetComponent<PopupController>().ClosePopup();
				SetImage();
			});
		}, delegate
		{
			GlobalLayoutController.ViewServerError();
		}, "StaminaBooster", string.Empty, string.Empty, string.Empty, string.Empty);
	}
}
