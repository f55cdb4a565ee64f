/*
 * Shows one help article named by viewDetail: its title, body text and at most one shortcut button
 * into another scene. Layout_HelpCategory sets viewDetail before switching here. Each activation
 * hides all three shortcut buttons, then shows the one whose name matches the article's button
 * value if its unlock condition holds.
 */
using UnityEngine;

using static com.dornetro.unityLibraries.L2;

public class Layout_HelpDetail : L2_LayoutController {
	// ====================================
	// Unity event
	
	public static string viewDetail;
	
	public override void Initialize() {
		ClickEvent.SetOnClickEvent(Find("Header/Button_Back"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_HelpCategory");
		});
		
		ClickEvent.SetOnClickEvent(Find("Scroll/Button/Help_ButtonCharaShop"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeScene("PowerUpScene", "Layout_AddCharacter");
		});
		
		ClickEvent.SetOnClickEvent(Find("Scroll/Button/Help_ButtonExCharaShop"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeScene("PowerUpScene", "Layout_AddExCharacter");
		});
		
		ClickEvent.SetOnClickEvent(Find("Scroll/Button/Help_ButtonRankingPrize"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeScene("RaidBossScene", "Layout_RaidBossRankingPrize");
		});
	}

	public override void OnActiveLayout() {
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		SetImage();
	}

	//--------------------------------
	
	public void SetImage() {
		// The scroll is reset first so a longer article viewed earlier does not leave this one
		// scrolled down.
		Find("Scroll").GetComponent<UIScrollView>().ResetPosition();
		FindUILabel("Title").text = viewDetail;
		FindUILabel("Scroll/Label").text = HelpSetting.helpDetail[viewDetail].body;
		// The collider is sized to the label widget so the text area can receive touches inside
		// the scroll view.
		NGUITools.AddWidgetCollider(Find("Scroll/Label"));
		Find("Scroll/Button/Help_ButtonCharaShop").SetActive(false);
		Find("Scroll/Button/Help_ButtonExCharaShop").SetActive(false);
		Find("Scroll/Button/Help_ButtonRankingPrize").SetActive(false);
		
		// カスタムボタンチェック
		if(UserData.Farm_GetFarmLevel() >= 4) {
			Find("Scroll/Button/Help_ButtonCharaShop").SetActive(HelpSetting.helpDetail[viewDetail].button == "CharaShop");
			Find("Scroll/Button/Help_ButtonExCharaShop").SetActive(HelpSetting.helpDetail[viewDetail].button == "ExCharaShop");
		}
		if(GlobalLayoutController.IsBottomOpen(4)) {
			Find("Scroll/Button/Help_ButtonRankingPrize").SetActive(HelpSetting.helpDetail[viewDetail].button == "RankingPrize");
		}
		// The button row is placed under the text: with a printed height of 300 it lands at Y = 84
		// - 300 = -216.
		FindTransform("Scroll/Button").localPosition = new Vector3(0, 84 - FindUILabel("Scroll/Label").printedSize.y, 0);
	}
	
}
