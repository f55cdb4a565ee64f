/*
 * Lets the player choose a leader from the battle members. SetImage reads slots 1 to 19 from
 * UserData, skips empty slots, and builds the data for each girl. It then sorts the girls by the
 * sort key shared with Layout_MemberEdit and lays them out in a five-column grid. Tapping a row
 * makes that girl's slot the leader and redraws the list. The sort popup is borrowed from
 * Layout_MemberEdit and redraws through a callback to SetImage.
 */
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using UniLinq;
using UnityEngine;

/// <summary>
/// レイアウトを操作する。
/// </summary>
public class Layout_LeaderEdit : L2_LayoutController
{
	/// <summary>
	/// Both properties only forward to Layout_MemberEdit's static fields, so a sort chosen on
	/// either screen applies to both.
	/// </summary>
	private Dictionary<string, string> sortTargetName
	{
		get
		{
			return Layout_MemberEdit.sortTargetName;
		}
	}

	private string sortTarget
	{
		get
		{
			return Layout_MemberEdit.sortTarget;
		}
	}

	/// <summary>
	/// バトルメンバーのゲームリストインデックスと編成リストインデックスを関連づける
	/// </summary>
	private Dictionary<int, int> battleMemberIndexList;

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
				Control.ChangeLayout("Layout_PowerUp");
			}
		);

		//ソートボタン
		ClickEvent.SetOnClickEvent(
			Find("Scroll/Header/ButtonSort"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				// The callback passed here redraws this list after a sort key is picked.
				GetLayout("Layout_MemberEdit").GetComponent<Layout_MemberEdit>().OpenSortPopup(() => {SetImage();});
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
	}

	/// <summary>
	/// Loopメソッド
	/// </summary>
	public override void Loop()
	{
	}

	/// <summary>
	/// レイアウトが非表示になる時
	/// </summary>
	public override void OnLeaveLayout()
	{
		GirlManager.partyTotalAttackWithoutExCharacter_catch = -1;
		GirlManager.allGirlTotalAttackWithoutExCharacter_catch = -1;
	}

	/// <summary>
	/// リスト欄を設定する
	/// </summary>
	private void SetImage()
	{
		// The indexer throws KeyNotFoundException if sortTarget has no entry in sortTargetName.
		FindUILabel("Scroll/Header/SortBase/Label").text = sortTargetName[sortTarget];

		// Both dictionaries are keyed by girl list index. If two slots hold the same index, the
		// later slot overwrites the earlier one.
		Dictionary<int, GirlSetting.RealGirlData> listWeightDictionary = new Dictionary<int, GirlSetting.RealGirlData>();
		battleMemberIndexList = new Dictionary<int, int>();

		//編成リストから、ゲームの女の子親リストのインデックスを辞書を作成してリスト化する。
		for (int i = 1; i <= 19; i++)
		{
			int gameGirlListIndex = UserData.GetBattleMemberGirlListIndex(i);

			//開いていないリストは除外する
			if (gameGirlListIndex == 0)
			{
				continue;
			}

			listWeightDictionary[gameGirlListIndex] = GirlSetting.GetRealGirlData(UserData.GetGirlListId(gameGirlListIndex), UserData.GetGirlLimitOverLevel(gameGirlListIndex), UserData.GetGirlLevel(gameGirlListIndex), false);
			// This maps the girl list index back to its slot number, which the row click passes to
			// ChangeLeader.
			battleMemberIndexList[gameGirlListIndex] = i;
		}

		//リミットオーバーレベルとレベルをもとにソートする
		var listIndexList = from n in listWeightDictionary orderby n.Value.limitOverLevel descending, n.Value.level descending select n;

		// Limit-over level, then level, is the order for "LV" and for any key not named here. Item
		// sorts ascending, while the other keys sort descending.
		if (sortTarget == "Attack")
		{
			listIndexList = from n in listWeightDictionary orderby n.Value.attackPerSecond descending select n;
		}
		else if (sortTarget == "Item")
		{
			listIndexList = from n in listWeightDictionary orderby n.Value.dropItemCycleCount ascending select n;
		}
		else if (sortTarget == "Absence")
		{
			listIndexList = from n in listWeightDictionary orderby n.Value.absenceTimeSecond descending select n;
		}

		GameObject listBaseObj = Find("Scroll/ListBase");
		listBaseObj.SetActive(false);
		Transform listParentObj = FindTransform("Scroll/ListParent");
		Control.SetChildrenActive(listParentObj.gameObject, false);

		float defaultY = listBaseObj.transform.localPosition.y;
		// Five columns per row, each 1000 / 5 = 200 units wide.
		int maxRowCount = 5;
		float listWidth = 1000f;
		float nextRowHeight = 200f;

		//リストを出す
		int listNumber = 0;
		foreach (KeyValuePair<int, GirlSetting.RealGirlData> unitIndex in listIndexList)
		{
			listNumber++;
			Transform listObject;
			if (listParentObj.Find("List_" + listNumber))
			{
				listObject = listParentObj.Find("List_" + listNumber);
			}
			else
			{
				listObject = ((GameObject)Object.Instantiate(listBaseObj)).transform;
				listObject.name = "List_" + listNumber;
				listObject.parent = listParentObj;
				listObject.localScale = new Vector3(1f, 1f, 1f);
			}

			// maxRowCount / 2 is integer division, which gives 2, so the first column sits at
			// -400. For example, n = 1 gives -400 and n = 5 gives 400, while n = 6 wraps to -400
			// at y = defaultY - 200.
			float calcX = -listWidth / maxRowCount * (maxRowCount / 2) + listWidth / maxRowCount * ((listNumber - 1) % maxRowCount);
			float calcY = defaultY - (listNumber - 1) / maxRowCount * nextRowHeight;
			listObject.localPosition = new Vector3(calcX, calcY, 0f);

			listObject.gameObject.SetActive(true);
			// The query above is deferred, so it is evaluated here over the dictionary just built.
			SetListImage(listNumber, listObject, unitIndex.Key, unitIndex.Value);
		}
	}

	/// <summary>
	/// リストを更新する
	/// </summary>
	private void SetListImage(int listNumber, Transform listObject, int girlListIndex, GirlSetting.RealGirlData realGirlData)
	{
		// The atlas comes from a prefab named after the icon texture with "Prefab" appended, and
		// the sprite inside it is chosen by image file name.
		listObject.Find("GirlIcon").GetComponent<UISprite>().atlas = ((GameObject)Asset.Load(realGirlData.iconTextureName + "Prefab", typeof(GameObject))).GetComponent<UIAtlas>();
		listObject.Find("GirlIcon").GetComponent<UISprite>().spriteName = realGirlData.imageFileName;

		// The shared label shows the value that matches the current sort key.
		if (sortTarget == "LV")
		{
			listObject.Find("LV").GetComponent<UILabel>().text = "LV." + (realGirlData.level);
		}
		else if (sortTarget == "Attack")
		{
			listObject.Find("LV").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.attackPerSecond);
		}
		else if (sortTarget == "Item")
		{
			listObject.Find("LV").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.dropItemRank);
		}
		else if (sortTarget == "Absence")
		{
			listObject.Find("LV").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.absenceTimeSecond / 60 + "分");
		}

		// The limit-over badge shows only in the LV sort and only for a nonzero limit-over level.
		if (realGirlData.limitOverLevel != 0 && sortTarget == "LV")
		{
			listObject.Find("LimitOverLV").GetComponent<UILabel>().text = string.Empty + realGirlData.limitOverLevel;
			listObject.Find("LimitOverLV").gameObject.SetActive(true);
			listObject.Find("LimitOverBase").gameObject.SetActive(true);
		}
		else
		{
			listObject.Find("LimitOverLV").gameObject.SetActive(false);
			listObject.Find("LimitOverBase").gameObject.SetActive(false);
		}

		// The leader's position number leads to a slot, and the slot leads to the girl list index
		// compared here.
		if (girlListIndex == UserData.GetBattleMemberGirlListIndex(UserData.GetLeaderPositionNumber()))
		{
			listObject.Find("IsLeader").gameObject.SetActive(true);
		}
		else
		{
			listObject.Find("IsLeader").gameObject.SetActive(false);
		}

		ClickEvent.SetOnClickEvent(
			listObject.Find("ClickTarget"),
			() =>
			{
				Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)), 1f);
				// Looks up this girl's slot and redraws, so the IsLeader marker moves to the new
				// leader.
				UserData.ChangeLeader(battleMemberIndexList[girlListIndex]);
				SetImage();
			}
		);
	}
}
