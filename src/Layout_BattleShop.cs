/*
 * Runs the battle shop screen. Initialize binds header buttons that change scene or layout, plus
 * the dia-buy buttons in both battle-shop popups. OnActiveLayout shows the global header, plays
 * the farm BGM and redraws the long-tap item. The long-tap upgrade goes from the LongTap button
 * through the Popup_BattleShop_SP confirm button into BuyLongTap, which charges stones and on
 * success raises the stored level and redraws via SetImage.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Layout_BattleShop : L2_LayoutController
{
	/// <summary>
	/// Static, so every instance shares it. BuyLongTap sets it on entry and returns at once while
	/// it is true. It is cleared only by tapping the LongTap button again or by the server-error
	/// retry action.
	/// </summary>
	private static bool antiDoubleClick = false;
	
	public override void Initialize ()
	{
		ClickEvent.SetOnClickEvent (Find ("Scroll/Header/ButtonBack"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeScene ("BattleScene");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent (Find ("Scroll/Header/Button_FarmShop_g"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeLayout ("Layout_FarmShop");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent (Find ("Scroll/Header/Button_CharaShop_g"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeScene ("PowerUpScene", "Layout_AddCharacter");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent (Find ("Scroll/Header/Button_RaidBossShop_g"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeLayout ("Layout_RaidBossShop");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent (Find ("Scroll/Header/ShopTop_DiaPlus"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeLayout ("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent (Find ("Scroll/Header/Shop_ButtonDiaBuy"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeLayout ("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick);
		
		// Both popups keep their dia-buy button at the same child path, and both lead to
		// Layout_BuyDia, like the header buttons.
		ClickEvent.SetOnClickEvent (L2_LayoutController.GetLayout ("Popup_BattleShop_Ex").Find ("Alpha/Contents/BattleShop_PopupButtonDiaBuy"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeLayout ("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent (L2_LayoutController.GetLayout ("Popup_BattleShop_SP").Find ("Alpha/Contents/BattleShop_PopupButtonDiaBuy"), delegate() {
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			Control.ChangeLayout ("Layout_BuyDia");
		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout ()
	{
		GlobalLayoutController.SetHeaderActive (true);
		GlobalLayoutController.SetBottomButtonActive (true);
		Sound.PlayBGM_Farm ();
		// Redraws the stone count and long-tap texts every time the layout becomes active.
		this.SetImage ();

		//ガール購入ボタン
		if (GlobalLayoutController.IsBottomOpen (6)) {
			// When bottom entry 6 is open, the real character-shop button shows and its Hatena
			// placeholder hides; otherwise the reverse. Exactly one of the pair is visible, and
			// the raid-boss pair below follows entry 4 the same way.
			this.Show ("Scroll/Header/Button_CharaShop_g");
			this.Hide ("Scroll/Header/Button_CharaShop_Hatena");
		} else {
			this.Hide ("Scroll/Header/Button_CharaShop_g");
			this.Show ("Scroll/Header/Button_CharaShop_Hatena");
		}

		//レイドボス購入ボタン
		if (GlobalLayoutController.IsBottomOpen (4)) {
			this.Show ("Scroll/Header/Button_RaidBossShop_g");
			this.Hide ("Scroll/Header/Button_RaidBossShop_Hatena");
		} else {
			this.Hide ("Scroll/Header/Button_RaidBossShop_g");
			this.Show ("Scroll/Header/Button_RaidBossShop_Hatena");
		}
	}

	public override void Loop ()
	{
	}

	private void SetImage ()
	{
		// "{0:#,0}" adds group separators, so 12345 shows as 12,345.
		FindUILabel("Scroll/Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);

		var spPopupObj = L2_LayoutController.GetLayout ("Popup_BattleShop_SP");

		//ロングタップの取得
		if (UserData.GetLongTapLevel () >= BattleSetting.MaxLongTapLevel) {
			// At max level there is no next entry to buy, so the button hides and only the current
			// seconds show. Below max, index level+1 is the next upgrade: at level 1 the label
			// shows longTapPrice[2] and the status reads longTapSecond[1] ⇒ longTapSecond[2].
			Hide ("Scroll/SpecialItem/LongTap/Button");
			FindUILabel ("Scroll/SpecialItem/LongTap/Status").text = "現在：" + BattleSetting.longTapSecond [UserData.GetLongTapLevel ()] + "秒";
		} else {
			FindUILabel ("Scroll/SpecialItem/LongTap/Button/Label").text = "" + BattleSetting.longTapPrice [UserData.GetLongTapLevel () + 1];
			FindUILabel ("Scroll/SpecialItem/LongTap/Status").text = "現在：" + BattleSetting.longTapSecond [UserData.GetLongTapLevel ()] + "秒 ⇒ " + BattleSetting.longTapSecond [UserData.GetLongTapLevel () + 1] + "秒";
		}
		// Bound on every SetImage call. A tap re-arms antiDoubleClick and fills the SP popup with
		// the long-tap image, current stones and next price. It then opens the popup and binds its
		// confirm button to close it and call BuyLongTap.
		ClickEvent.SetOnClickEvent (Find ("Scroll/SpecialItem/LongTap/Button"), delegate() {
			antiDoubleClick = false;
			Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
			//ポップアップ表示処理
			spPopupObj.FindUISprite ("Alpha/Contents/Image").spriteName = "BattleShop_PopupLongTap";
			spPopupObj.FindUILabel ("Alpha/Contents/Price").text = "現在:" + string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
			spPopupObj.FindUILabel ("Alpha/Contents/NowDia").text = "" + BattleSetting.longTapPrice [UserData.GetLongTapLevel () + 1] + "ダイヤで購入";
			spPopupObj.GetComponent <PopupController> ().OpenPopup ();
			
			ClickEvent.SetOnClickEvent (spPopupObj.Find ("Alpha/Contents/BattleShop_PopupButton"), delegate() {
				Sound.PlaySEAutoChannel ((AudioClip)Asset.Load ("SE_ButtonTap", typeof(AudioClip)), 1f);
				L2_LayoutController.GetLayout ("Popup_BattleShop_SP").GetComponent<PopupController>().ClosePopup ();
				BuyLongTap ();
			}, UIButtonMessage.Trigger.OnClick);
		}, UIButtonMessage.Trigger.OnClick);
	}

	private void BuyLongTap ()
	{
		if (antiDoubleClick)
			return;
		antiDoubleClick = true;
		// If the next level's price is not affordable, the not-enough-dia popup shows and the flag
		// stays set.
		if (!GentlmanStone.IsBuyable (BattleSetting.longTapPrice [UserData.GetLongTapLevel () + 1])) {
			GlobalLayoutController.ViewDiaTarinaiPopup ();
			return;
		}
		// Set before the request. It clears the flag first so the guard lets a rerun through.
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			BuyLongTap ();
		};
		GlobalLayoutController.ViewConnecting ();
		// On success the level rises by one, two sound effects play, the texts redraw, the
		// connecting view hides and the popup closes. On failure only the server-error view shows.
		GentlmanStone.UseStone (BattleSetting.longTapPrice [UserData.GetLongTapLevel () + 1], delegate() {
			UserData.SetLongTapLevel(UserData.GetLongTapLevel () + 1);
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_okaiage_fukatu", typeof(AudioClip)), 0.7f);
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_okaiage_charlotte", typeof(AudioClip)), 0.7f);
			this.SetImage ();
			GlobalLayoutController.HideConnecting ();
			L2_LayoutController.GetLayout ("Popup_BattleShop_SP").GetComponent<PopupController>().ClosePopup ();
		}, delegate() {
			GlobalLayoutController.ViewServerError ();
		}, "spItem", "longTap");
	}
}
