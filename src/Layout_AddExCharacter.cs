/*
 * Shows the ex characters as a two-column grid, each with its attack magnification and a
 * diamond-priced level-up button, and wires header buttons to other scenes and layouts.
 * OnActiveLayout calls SetImage, which calls SetListImage once per ex character id. A row's button
 * opens a popup through OpenExCharacterPopup, whose confirm button calls BuyExCharacter. A
 * successful purchase writes the new level to UserData and calls SetImage again, so the rows
 * redraw. The static antiDoubleClick flag links these steps: opening the popup clears it, a
 * purchase attempt sets it, and the server-error retry action clears it before trying again.
 */
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

/// <summary>
/// レイアウトを操作する。
/// </summary>
public class Layout_AddExCharacter : L2_LayoutController
{
	/// <summary>
	/// Static, so one flag is shared by every instance. BuyExCharacter sets it before the
	/// affordability check, so after a failed check or a purchase, later taps are ignored until
	/// OpenExCharacterPopup or the retry action clears it.
	/// </summary>
	private static bool antiDoubleClick = false;

	/// <summary>
	/// ゲームオブジェクトを取得したり、イベントを張ったりなど初期化処理を記述する。
	/// </summary>
	public override void Initialize()
	{
		//▼クリックイベントの作成▼
		//戻るボタン
		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/PowerUp_HeaderButtonBack"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeScene("FarmScene", string.Empty, false);
			}
		);

		//通常図鑑ボタン
		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/CharaShop_Button_Normal"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeLayout("Layout_AddCharacter");
			}
		);

		// This help button opens the Popup_AboutStatus popup over this layout instead of changing
		// layout.
		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/Button_Hatena"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				GetLayout("Popup_AboutStatus").GetComponent<PopupController>().OpenPopup();
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/Button_FarmShop_g"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				// The shop buttons all load ShopScene and pass the layout to show as the second
				// argument.
				Control.ChangeScene("ShopScene", "Layout_FarmShop", false);
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/Button_BattleShop_g"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeScene("ShopScene", "Layout_BattleShop", false);
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/Button_RaidBossShop_g"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeScene("ShopScene", "Layout_RaidBossShop", false);
			}
		);

		//ダイヤ増加ボタン
		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/ShopTop_DiaPlus"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeScene("ShopScene", "Layout_BuyDia", false);
			}
		);

		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/ExCharaShop_ButtonDetail"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				Control.ChangeLayout("Layout_AboutExCharacter");
			}
		);
	}

	/// <summary>
	/// レイアウトが表示されたとき
	/// </summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		Sound.PlayBGM_Farm();
		SetImage();

		// The battle shop button shows only when IsBottomOpen(6) is true. Otherwise its Hatena
		// placeholder takes its place, and the raid boss pair below follows the same rule with
		// IsBottomOpen(4).
		if (GlobalLayoutController.IsBottomOpen(6))
		{
			Show("Scroll/Header/Button_BattleShop_g");
			Hide("Scroll/Header/Button_BattleShop_Hatena");
		}
		else
		{
			Hide("Scroll/Header/Button_BattleShop_g");
			Show("Scroll/Header/Button_BattleShop_Hatena");
		}

		if (GlobalLayoutController.IsBottomOpen(4))
		{
			Show("Scroll/Header/Button_RaidBossShop_g");
			Hide("Scroll/Header/Button_RaidBossShop_Hatena");
		}
		else
		{
			Hide("Scroll/Header/Button_RaidBossShop_g");
			Show("Scroll/Header/Button_RaidBossShop_Hatena");
		}
	}

	/// <summary>
	/// 画像を設定する
	/// </summary>
	private void SetImage()
	{
		//所有ダイヤ
		FindUILabel("Scroll/Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);

		string[] exCharacterIdList = GirlSetting.GetExCharacterIdList();
		GameObject listBaseObj = Find("Scroll/ListBase");
		// The list base is only a template to clone and stays hidden itself.
		listBaseObj.SetActive(false);
		Transform listParentObj = FindTransform("Scroll/ListParent");
		// Every existing row is turned off first, so rows left over from a longer earlier list
		// stay hidden. Rows reused below are turned back on one by one.
		Control.SetChildrenActive(listParentObj.gameObject, false);

		float defaultY = listBaseObj.transform.localPosition.y;
		// Despite its name, this is the number of columns per row.
		int maxRowCount = 2;
		float nextRowHeight = 500f;

		//リストを出す
		int listNumber = 0;
		foreach (string defendTowerExCharacterId in exCharacterIdList)
		{
			listNumber++;
			Transform listObject;
			// A row is reused by its name List_n if it exists, so repeated redraws do not pile up
			// clones.
			if (listParentObj.Find("List_" + listNumber))
			{
				listObject = listParentObj.Find("List_" + listNumber);
			}
			else
			{
				// The clone is made from an inactive template, so it stays hidden until
				// SetActive(true) further down.
				listObject = ((GameObject)Object.Instantiate(listBaseObj)).transform;
				listObject.name = "List_" + listNumber;
				listObject.parent = listParentObj;
				// Scale is reset after reparenting, because assigning parent keeps the world
				// transform.
				listObject.localScale = new Vector3(1f, 1f, 1f);
			}

			// Both operands are ints, so the row index uses integer division before it is
			// multiplied by the float height. For example, listNumber 3 gives x = -205 and y =
			// defaultY - 500, and listNumber 4 gives x = 205 on the same row.
			float calcX = -205 + 410 * ((listNumber - 1) % maxRowCount);
			float calcY = defaultY - (listNumber - 1) / maxRowCount * nextRowHeight;
			listObject.localPosition = new Vector3(calcX, calcY, 0f);

			listObject.gameObject.SetActive(true);
			SetListImage(listObject, defendTowerExCharacterId);
		}
	}

	/// <summary>
	/// リストを更新する
	/// </summary>
	private void SetListImage(Transform listObject, string Value)
	{
		// The level is read fresh from UserData, so a redraw after a purchase picks up the new
		// level.
		GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealExGirlData(Value, UserData.GetExCharacterLevel(Value));

		listObject.Find("GirlImage").GetComponent<SsSprite>().Animation = ((GameObject)Asset.Load(realGirlData.imageFileName + "_wait_ssa", typeof(GameObject))).GetComponent<SsSprite>().Animation;
		listObject.Find("Camera18/CharaName").GetComponent<UISprite>().spriteName = "ExCharaShop_CharaName_" + Value;

		// Level 0 shows "not purchased". Max level shows only the current multiplier. Any other
		// level shows current ⇒ next.
		if (realGirlData.level == 0)
		{
			listObject.Find("Camera18/Status").GetComponent<UILabel>().text = "現在：未購入";
		}
		else if (realGirlData.level == realGirlData.maxLevel)
		{
			listObject.Find("Camera18/Status").GetComponent<UILabel>().text = "現在：" + realGirlData.exAttackMagnification + "倍";
		}
		else
		{
			listObject.Find("Camera18/Status").GetComponent<UILabel>().text = "現在：" + realGirlData.exAttackMagnification + "倍 ⇒ " + realGirlData.nextLevelExAttackMagnification + "倍";
		}

		if (realGirlData.enableLevelUp)
		{
			listObject.Find("CharaShop_ButtonDia/Label").GetComponent<UILabel>().text = string.Empty + realGirlData.levelUpCost;
			// The closure captures this redraw's realGirlData, so the popup shows the data as of
			// the last SetImage.
			ClickEvent.SetOnClickEvent(
				listObject.Find("CharaShop_ButtonDia"),
				() =>
				{
					Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
					OpenExCharacterPopup(realGirlData);
				}
			);

			// Either the price button or the "bought" marker is visible, never both.
			listObject.Find("CharaShop_ButtonBought").gameObject.SetActive(false);
			listObject.Find("CharaShop_ButtonDia").gameObject.SetActive(true);
		}
		else
		{
			listObject.Find("CharaShop_ButtonBought").gameObject.SetActive(true);
			listObject.Find("CharaShop_ButtonDia").gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// ギャルポップアップを開く
	/// </summary>
	private void OpenExCharacterPopup(GirlSetting.RealGirlData realGirlData)
	{
		// Cleared here so that a confirm tap in this newly opened popup is accepted.
		antiDoubleClick = false;

		//アルファアニメーション対象を設定する
		L2_LayoutController popupObj = GetLayout("Popup_BattleShop_Ex");
		// A new list is assigned on each open, so the alpha animation targets only this popup's
		// girl image and shadow.
		popupObj.GetComponent<PopupController>().alphaSpriteRenderers = new List<SpriteRenderer>();
		popupObj.GetComponent<PopupController>().alphaSpriteRenderers.Add(popupObj.Find("Alpha/Contents/GirlBase/GirlImage").GetComponent<SpriteRenderer>());
		popupObj.GetComponent<PopupController>().alphaSpriteRenderers.Add(popupObj.Find("Alpha/Contents/GirlBase/Shadow").GetComponent<SpriteRenderer>());

		// 女の子
		popupObj.Find("Alpha/Contents/GirlBase").GetComponent<GirlController>().Reset(0, realGirlData.girlId, true);

		//名前
		popupObj.FindUILabel("Alpha/Contents/Name").text = "[ffffff]" + realGirlData.name;

		// The suffix shows the level after purchase: with maxLevel 5, level 4 shows MAX and level
		// 2 shows 3.
		if (realGirlData.level == realGirlData.maxLevel - 1)
		{
			popupObj.FindUILabel("Alpha/Contents/Name").text += " [ff9b9b]MAX";
		}
		else
		{
			popupObj.FindUILabel("Alpha/Contents/Name").text += " [ff9b9b]" + (realGirlData.level + 1);
		}

		//名前画像
		popupObj.FindUISprite("Alpha/Contents/CharaName").spriteName = "ExCharaShop_CharaName_" + realGirlData.girlId;

		popupObj.FindUILabel("Alpha/Contents/NowDia").text = "現在:" + string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
		popupObj.FindUILabel("Alpha/Contents/Price").text = string.Empty + realGirlData.levelUpCost;

		if (realGirlData.level == 0)
		{
			popupObj.Find("Alpha/Contents/Status").GetComponent<UILabel>().text = "現在：未購入";
		}
		else if (realGirlData.level == realGirlData.maxLevel)
		{
			popupObj.Find("Alpha/Contents/Status").GetComponent<UILabel>().text = "現在：" + realGirlData.exAttackMagnification + "倍";
		}
		else
		{
			popupObj.Find("Alpha/Contents/Status").GetComponent<UILabel>().text = "現在：" + realGirlData.exAttackMagnification + "倍 ⇒ " + realGirlData.nextLevelExAttackMagnification + "倍";
		}

		// The popup is closed before buying. The success path of BuyExCharacter closes the same
		// popup again.
		ClickEvent.SetOnClickEvent(
			popupObj.Find("Alpha/Contents/BattleShop_PopupButton"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				GetLayout("Popup_BattleShop_Ex").GetComponent<PopupController>().ClosePopup();
				BuyExCharacter(realGirlData, popupObj);
			}
		);

		popupObj.GetComponent<PopupController>().OpenPopup();
	}

	/// <summary>
	/// ギャルを雇用する。
	/// </summary>
	private void BuyExCharacter(GirlSetting.RealGirlData realGirlData, L2_LayoutController popupObj)
	{
		//ダブルクリック対策
		if (antiDoubleClick)
		{
			return;
		}

		antiDoubleClick = true;

		if (!GentlmanStone.IsBuyable(realGirlData.levelUpCost))
		{
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}

		// A retry clears the flag and reruns the purchase with the same captured data and popup.
		GlobalLayoutController.serverErrorRetryAction = () =>
		{
			antiDoubleClick = false;
			BuyExCharacter(realGirlData, popupObj);
		};

		// The connecting overlay is hidden only in the success callback. The failure callback
		// shows the server error view instead.
		GlobalLayoutController.ViewConnecting();

		GentlmanStone.UseStone(
			realGirlData.levelUpCost,
			() =>
			{
				// The new level is computed from the captured data, not re-read from UserData.
				UserData.SetExCharacterLevel(realGirlData.girlId, realGirlData.level + 1);

				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_kyouka_issyoni", typeof(AudioClip)), 1f);

				// Redraws every row, so the new level, multiplier and cost appear at once.
				SetImage();
				GlobalLayoutController.HideConnecting();
				popupObj.GetComponent<PopupController>().ClosePopup();
			},
			() =>
			{
				GlobalLayoutController.ViewServerError();
			},
			"exChara",
			realGirlData.girlId,
			string.Empty,
			string.Empty,
			string.Empty
		);
	}
}
