/*
 * Lets the player choose battle members from the owned girls and shows them as a scrolling grid.
 * SetImage reads up to 200 owned slots from UserData, sorts them by the static sortTarget, and
 * places cloned list entries in a five-column grid, optionally with the current battle members
 * first. Tapping an entry calls UserData.SetNewMember, then BattleMemberCaching and
 * RenumberBattleMember refresh the badges in place without re-sorting. A press queues a longTap
 * entry on the shared animator that opens a status popup, and a long tap blocks the click that
 * follows it. Loop drives the animator and hides entries far from the visible area.
 */
using System.Collections.Generic;
using System.Linq;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

public class Layout_MemberEdit : L2_LayoutController
{
	/// <summary>
	/// Maps girl list index to battle slot number (1..25), rebuilt by BattleMemberCaching. Empty
	/// slots all write key 0, which no list entry uses, and a later slot overwrites an earlier one
	/// with the same index.
	/// </summary>
	public static Dictionary<int, int> battleMemberData = new Dictionary<int, int>();
	
	private Transform scrollTF;
	/// <summary>
	/// Maps girl list index to its grid entry. It is replaced on every SetImage and stays null
	/// until the first one.
	/// </summary>
	private Dictionary<int, Transform> listTFList = null;
	/// <summary>
	/// Set false on each press and true once the status popup opens; the click handler returns
	/// early while it is true, so releasing after a long tap does not change membership.
	/// </summary>
	private bool longTapped = true;
	/// <summary>
	/// Number of displayed entries that are battle members, shown as "n/19".
	/// </summary>
	private int selectCount = 0;
	
	private PopupController statusPopup = null;
	private Transform statusPopupTF = null;
	
	/// <summary>
	/// Set true after any membership change made by a tap; this class never reads it or resets it.
	/// </summary>
	public static bool buttleGirlUp = false;
	
	/// <summary>
	/// Static, so the chosen order survives leaving the layout. It must be a key of sortTargetName,
	/// or the header label lookup in SetImage throws.
	/// </summary>
	public static string sortTarget = "LV";
	
	public static Dictionary<string, string> sortTargetName = new Dictionary<string, string>()
	{
		{ "LV", "LV順" },
		{ "Attack", "攻撃力順" },
		{ "Item", "商品ゲット順" },
		{ "Absence", "放置時間順" },
	};
	
	/// <summary>
	/// Wires the header and sort buttons and caches the status popup. The sort popup's finish
	/// action is SetImage(false), so after re-sorting the members stay in their sorted places
	/// rather than at the top.
	/// </summary>
	public override void Initialize()
	{
		scrollTF = FindTransform("Scroll");
		
		//ヘッダーのボタン
		GameObject headerBackButton = Find("Scroll/Header/PowerUp_HeaderButtonBack");
		ClickEvent.SetOnClickEvent(headerBackButton, () =>
		{
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_PowerUp");
		}, UIButtonMessage.Trigger.OnClick);
		
		//リーダー編集
		GameObject headerLeaderEditButton = Find("Scroll/Header/MemberEdit_ButtonLeaderEdit");
		ClickEvent.SetOnClickEvent(headerLeaderEditButton, () =>
		{
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_LeaderEdit");
		}, UIButtonMessage.Trigger.OnClick);
	
		//ソートボタン
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/ButtonSort"), () => 
		{ 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			OpenSortPopup(() => {
				SetImage(false);
			});
		}, UIButtonMessage.Trigger.OnClick);
		
		//ステータスPopup
		statusPopupTF = L2_LayoutController.GetLayout("Popup_CharaStatus").FindTransform("Alpha/Contents");
		statusPopup = L2_LayoutController.GetLayout("Popup_CharaStatus").GetComponent<PopupController>();
		
		//LV
		statusPopupTF.Find("LV").GetComponent<ImageNumber>().Initialize(Asset.LoadAllSprite("CommonSprite"));
		// The three digit renderers of the LV number are registered in the popup's
		// alphaSpriteRenderers list.
		statusPopup.alphaSpriteRenderers.Add(statusPopupTF.Find("LV/NumberParent").GetChild(0).GetComponent<SpriteRenderer>());
		statusPopup.alphaSpriteRenderers.Add(statusPopupTF.Find("LV/NumberParent").GetChild(1).GetComponent<SpriteRenderer>());
		statusPopup.alphaSpriteRenderers.Add(statusPopupTF.Find("LV/NumberParent").GetChild(2).GetComponent<SpriteRenderer>());
		
		//CloseButton
		ClickEvent.SetOnClickEvent(statusPopupTF.Find("Popup_CharaStatus_ButtonClose"), () => 
		{ 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			statusPopup.ClosePopup();
		});
	}
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		Sound.PlayBGM_Farm();
		// When the layout is entered, the current battle members are placed first.
		SetImage(true);
	}
	
	public override void Loop()
	{
		ListPositionActive();
		animator.Update(Time.time);
	}
	
	public override void OnLeaveLayout()
	{
		GirlController.MakeSpriteCache();
		// Sets both cached attack totals to -1 on leaving, because membership may have changed
		// here.
		GirlManager.partyTotalAttackWithoutExCharacter_catch = -1;
		GirlManager.allGirlTotalAttackWithoutExCharacter_catch = -1;
	}
	
	//画像などの表示をする
	//@param : battleMemberTopFlag 戦闘中のメンバーを一番上に置くかどうか
	void SetImage(bool battleMemberTopFlag = false)
	{
		// A new map, so entries from an earlier build are not kept; the old transforms themselves
		// are reused by name below.
		listTFList = new Dictionary<int, Transform>();
		
		FindUILabel("Scroll/Header/SortBase/Label").text = sortTargetName[sortTarget];
		BattleMemberCaching();
		
		selectCount = 0;
		
		//まずソートする
		Dictionary<int, GirlSetting.RealGirlData> shortingData = new Dictionary<int, GirlSetting.RealGirlData>();
		// Slots with a null or empty id are skipped. The key is the slot number, which later
		// serves as the girl list index.
		for (int i = 1; i <= 200; i++)
		{
			if (UserData.GetGirlListId(i) != string.Empty && UserData.GetGirlListId(i) != null) shortingData[i] = GirlSetting.GetRealGirlData(UserData.GetGirlListId(i), UserData.GetGirlLimitOverLevel(i), UserData.GetGirlLevel(i));
		}
		// The second OrderByDescending re-sorts the whole sequence, and LINQ ordering is stable,
		// so ties keep the level order. Example: (LO1,LV10),(LO0,LV50),(LO1,LV30) becomes
		// (LO1,LV30),(LO1,LV10),(LO0,LV50). The Item sort is the only ascending one.
		var query = shortingData.OrderByDescending(n => n.Value.level).OrderByDescending(n => n.Value.limitOverLevel);
		if (sortTarget == "Attack") query = shortingData.OrderByDescending(n => n.Value.attackPerSecond);
		else if (sortTarget == "Item") query = shortingData.OrderBy(n => n.Value.dropItemCycleCount);
		else if (sortTarget == "Absence") query = shortingData.OrderByDescending(n => n.Value.absenceTimeSecond);
		
		// ListBase is the hidden template for every entry. All children are hidden first, so
		// entries left over from a longer list stay hidden.
		GameObject lobj = Find("Scroll/ListBase");
		lobj.SetActive(false);
		Transform listParent = FindTransform("Scroll/ListParent");
		Control.SetChildrenActive(listParent.gameObject, false);
		float lobjY = lobj.transform.localPosition.y;
		
		// With 5 columns, columnRange is 1000 and the column step is 200. Because 5/2 is integer
		// 2, X runs -400, -200, 0, 200, 400, and each row lies 200 below the one above. Example:
		// listCount 7 gives column 1 (X -200) and row 1 (Y lobjY-200).
		int columnCount = 5; //列数
		float columnRange = 100 * columnCount * 2; //二倍として考える
		float LineRange = 200;
		int listCount = 0;
		
		//参加キャラを表示
		if (battleMemberTopFlag)
		{
			// Goes through battle slots in slot order and skips empty ones (index 0). listCount
			// carries on into the sorted list below, so members fill the first cells.
			for (int i = 1; i <= 25; i++)
			{
				int girlListIndex = UserData.GetBattleMemberGirlListIndex(i);
				if (girlListIndex == 0) continue;
				
				GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndex), UserData.GetGirlLimitOverLevel(girlListIndex), UserData.GetGirlLevel(girlListIndex));
				
				listCount++;
				
				Transform listObject = null;
				// Reuses an entry named "List_n" if one exists; otherwise clones the template and
				// sets its scale back to 1 after reparenting.
				if (listParent.Find("List_" + listCount) != null) listObject = listParent.Find("List_" + listCount);
				else
				{
					listObject = (Object.Instantiate(lobj) as GameObject).transform;
					listObject.name = "List_" + listCount;
					listObject.parent = listParent;
					listObject.localScale = new Vector3(1, 1, 1);
				}				
				listTFList[girlListIndex] = listObject;
				
				float listPositionX = (0 - columnRange) / columnCount * (columnCount / 2) + (columnRange) / columnCount * ((listCount - 1) % columnCount);
				float listPositionY = lobjY - ((listCount - 1) / columnCount) * LineRange;
				
				listObject.localPosition = new Vector3(listPositionX, listPositionY, 0);
				listObject.gameObject.SetActive(true);

				SetListImage(listObject, girlListIndex, realGirlData);
			}
		}
		
		foreach (var v in query)
		{
			//編成メンバーは無視
			if (battleMemberTopFlag && battleMemberData.ContainsKey(v.Key)) continue;
			
			listCount++;
			
			Transform listObject = null;
			if (listParent.Find("List_" + listCount) != null) listObject = listParent.Find("List_" + listCount);
			else
			{
				listObject = (Object.Instantiate(lobj) as GameObject).transform;
				listObject.name = "List_" + listCount;
				listObject.parent = listParent;
				listObject.localScale = new Vector3(1, 1, 1);
			}			
			listTFList[v.Key] = listObject;
			
			float listPositionX = (0 - columnRange) / columnCount * (columnCount / 2) + (columnRange) / columnCount * ((listCount - 1) % columnCount);
			float listPositionY = lobjY - ((listCount - 1) / columnCount) * LineRange;
			
			listObject.localPosition = new Vector3(listPositionX, listPositionY, 0);
			listObject.gameObject.SetActive(true);

			SetListImage(listObject, v.Key, v.Value);
		}
		
		FindUILabel("Front/NowCount/Label").text = selectCount + "/19";
	}
	
	//リスト画像設定
	void SetListImage(Transform listObject, int girlListIndex, GirlSetting.RealGirlData realGirlData)
	{
		//リーダーなら倍率をかける
		if (girlListIndex == UserData.GetBattleMemberGirlListIndex(UserData.GetLeaderPositionNumber()))
		{
			// The leader's data is fetched again with the extra true argument. The click and
			// long-tap closures below capture realGirlData after this reassignment, so both the
			// list and the popup show the leader-adjusted values.
			listObject.Find("IsLeader").gameObject.SetActive(true);
			realGirlData = GirlSetting.GetRealGirlData(realGirlData.girlId, realGirlData.limitOverLevel, realGirlData.level, true);
		}else listObject.Find("IsLeader").gameObject.SetActive(false);
		
		// The icon atlas comes from the prefab named iconTextureName + "Prefab".
		listObject.Find("GirlIcon").GetComponent<UISprite>().atlas = ((GameObject)Asset.Load(realGirlData.iconTextureName + "Prefab", typeof(GameObject))).GetComponent<UIAtlas>();
		listObject.Find("GirlIcon").GetComponent<UISprite>().spriteName = realGirlData.imageFileName;		
		
		// The "LV" label shows whichever value the current sort uses.
		if (sortTarget == "LV") listObject.Find("LV").GetComponent<UILabel>().text = "LV." + realGirlData.level;
		else if (sortTarget == "Attack") listObject.Find("LV").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.attackPerSecond);
		else if (sortTarget == "Item") listObject.Find("LV").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.dropItemRank);
		else if (sortTarget == "Absence") listObject.Find("LV").GetComponent<UILabel>().text = string.Format("{0:#,0}", (realGirlData.absenceTimeSecond / 60) + "分");
		
		// The limit-over badge appears only in LV sort, and only when the limit-over level is
		// nonzero.
		if (realGirlData.limitOverLevel != 0 && sortTarget == "LV")
		{
			listObject.Find("LimitOverLV").GetComponent<UILabel>().text = string.Empty + realGirlData.limitOverLevel;
			listObject.Find("LimitOverLV").gameObject.SetActive(true);
			listObject.Find("LimitOverBase").gameObject.SetActive(true);
		}else
		{
			listObject.Find("LimitOverLV").gameObject.SetActive(false);
			listObject.Find("LimitOverBase").gameObject.SetActive(false);
		}
		
		//すでに選択されている場合
		if (battleMemberData.ContainsKey(girlListIndex))
		{
			// The badge sprite name ends in the battle slot number.
			listObject.Find("Number").GetComponent<UISprite>().spriteName = "MemberEdit_ListNumber_" + battleMemberData[girlListIndex];
			listObject.Find("Number").gameObject.SetActive(true);
			listObject.Find("Selected").gameObject.SetActive(true);
			
			// selectCount is reset in SetImage, so afterwards it equals the number of members
			// shown.
			selectCount++;
		}else
		{
			listObject.Find("Number").gameObject.SetActive(false);
			listObject.Find("Selected").gameObject.SetActive(false);
		}
		
		//押したときの挙動
		
		//リーダーの場合
		if (girlListIndex == UserData.GetBattleMemberGirlListIndex(UserData.GetLeaderPositionNumber()))
		{
			// For the leader a tap only clears the animator, where the press handler queues the
			// longTap entry, so the leader can never be removed by tapping.
			ClickEvent.SetOnClickEvent(listObject.Find("ClickTarget"), () => {
				animator.AllClear();
			});
		}else
		{
			ClickEvent.SetOnClickEvent(listObject.Find("ClickTarget"), () => {
				L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
				animator.AllClear();
				if (longTapped) return;
				buttleGirlUp = true; //上げてるかどうか
				// The order matters: UserData changes first, then the cache is rebuilt from it,
				// then the badges are redrawn from the cache. The grid is not re-sorted.
				UserData.SetNewMember(girlListIndex);
				BattleMemberCaching();
				RenumberBattleMember();		//選択順番などを書き換える
			});
		}
		
		//押しっぱなしの場合
		ClickEvent.SetOnPressEvent(listObject.Find("ClickTarget"), () => {
			
			longTapped = false;
			
			// Remembers the scroll position when the press starts, so that scrolling during the
			// hold can be detected.
			longTapStartY = FindTransform("Scroll").localPosition.y;
			
			animator.Add("longTap", 0.5f, 0, 0, 1, L2.Animator.Animation.Empty, null, null, null, () => {
				
				Vector3 p = FindTransform("Scroll").localPosition;
				// If the scroll moved more than 20 units either way, the hold counts as a drag and
				// no popup opens.
				if (p.y - longTapStartY < -20) return;
				if (FindTransform("Scroll").localPosition.y - longTapStartY > 20) return;
				
				// The popup stays closed until the "StatusOpen" tutorial has been viewed.
				if (UserData.IsTutorialViewed("StatusOpen") == false) return;
				
				statusPopupTF.Find("Name").GetComponent<UILabel>().text = "[ffde00]" + realGirlData.name;
				// At the cap the name gets " MAX"; otherwise a nonzero limit-over level is
				// appended.
				if (realGirlData.limitOverLevel == realGirlData.maxLimitOverLevel) statusPopupTF.Find("Name").GetComponent<UILabel>().text += " [ff0000]MAX";
				else if (realGirlData.limitOverLevel != 0) statusPopupTF.Find("Name").GetComponent<UILabel>().text += " [ff0000]" + realGirlData.limitOverLevel;
				
				//画像
				UISprite iconImage = statusPopupTF.Find("GirlImage/Image").GetComponent<UISprite>();
				// The full image uses a per-girl atlas named from imageFileName.
				iconImage.atlas = (Asset.Load("UIGirlTexture_" + realGirlData.imageFileName + "_Prefab", typeof(GameObject)) as GameObject).GetComponent<UIAtlas>();
				iconImage.spriteName = realGirlData.imageFileName + "_wait0000";
				iconImage.MakePixelPerfect();
				
				//LV
				statusPopupTF.Find("LV").GetComponent<ImageNumber>().SetNumber(realGirlData.level);
				
				//ステータス
				statusPopupTF.Find("Status/Attack").GetComponent<UILabel>().text = string.Format("{0:#,0}", realGirlData.attackPerSecond);
				statusPopupTF.Find("Status/Absence").GetComponent<UILabel>().text =  (realGirlData.absenceTimeSecond / 60) + "分";
				statusPopupTF.Find("Status/Item").GetComponent<UILabel>().text = realGirlData.dropItemRank;
				
				statusPopupTF.Find("Status/AttackRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.attackPerSecondRank;
				statusPopupTF.Find("Status/AbsenceRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.absenceTimeRank;
				// dropItemRank is used both as the Item text and as the rank sprite suffix.
				statusPopupTF.Find("Status/ItemRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.dropItemRank;

				statusPopup.OpenPopup();
				// Marks the hold as consumed, so the click on release returns early.
				longTapped = true;
				return;
			});
		});
	}
	
	void BattleMemberCaching()
	{
		battleMemberData = new Dictionary<int, int>();
		// Reads all 25 slots. Every empty slot writes key 0, which ends up holding the highest
		// empty slot number.
		for (int i = 1; i <= 25; i++) battleMemberData[UserData.GetBattleMemberGirlListIndex(i)] = i;
	}
	/// <summary>
	/// Updates the badges on existing entries in place without moving them. The count label is
	/// rewritten on each pass, so it ends at the total; if listTFList is empty, the label is left
	/// unchanged.
	/// </summary>
	void RenumberBattleMember()
	{
		selectCount = 0;
		foreach (KeyValuePair<int, Transform> v in listTFList)
		{
			if (battleMemberData.ContainsKey(v.Key))
			{
				v.Value.Find("Number").GetComponent<UISprite>().spriteName = "MemberEdit_ListNumber_" + battleMemberData[v.Key];
				v.Value.Find("Number").gameObject.SetActive(true);
				v.Value.Find("Selected").gameObject.SetActive(true);
				
				selectCount++;
			}else
			{
				v.Value.Find("Number").gameObject.SetActive(false);
				v.Value.Find("Selected").gameObject.SetActive(false);
			}
			
			FindUILabel("Front/NowCount/Label").text = selectCount + "/19";
		}
	}
	
	public void OpenSortPopup(System.Action finishAction)
	{
		PopupController popup = L2_LayoutController.GetLayout("Popup_Sort").GetComponent<PopupController>();
		Transform popupTF = L2_LayoutController.GetLayout("Popup_Sort").FindTransform("Alpha/Contents");
		
		// For the current key the plain button is hidden and the "_g" one shown instead. Only
		// plain buttons get handlers, so the current key cannot be chosen again.
		popupTF.Find("Popup_Sort_ButtonLV").gameObject.SetActive(sortTarget != "LV");
		popupTF.Find("Popup_Sort_ButtonLV_g").gameObject.SetActive(sortTarget == "LV");
		
		popupTF.Find("Popup_Sort_ButtonAttack").gameObject.SetActive(sortTarget != "Attack");
		popupTF.Find("Popup_Sort_ButtonAttack_g").gameObject.SetActive(sortTarget == "Attack");
		
		popupTF.Find("Popup_Sort_ButtonItem").gameObject.SetActive(sortTarget != "Item");
		popupTF.Find("Popup_Sort_ButtonItem_g").gameObject.SetActive(sortTarget == "Item");
		
		popupTF.Find("Popup_Sort_ButtonAbsence").gameObject.SetActive(sortTarget != "Absence");
		popupTF.Find("Popup_Sort_ButtonAbsence_g").gameObject.SetActive(sortTarget == "Absence");

		//LV順
		ClickEvent.SetOnClickEvent(popupTF.Find("Popup_Sort_ButtonLV"), () => { 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			sortTarget = "LV";
			// finishAction rebuilds the grid with the new key before the popup closes.
			finishAction();
			popup.ClosePopup();
		});
		
		//攻撃力順
		ClickEvent.SetOnClickEvent(popupTF.Find("Popup_Sort_ButtonAttack"), () => { 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			sortTarget = "Attack";
			finishAction();
			popup.ClosePopup();
		});
		
		//商品ゲット順
		ClickEvent.SetOnClickEvent(popupTF.Find("Popup_Sort_ButtonItem"), () => { 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			sortTarget = "Item";
			finishAction();
			popup.ClosePopup();
		});
		
		//放置時間順
		ClickEvent.SetOnClickEvent(popupTF.Find("Popup_Sort_ButtonAbsence"), () => { 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			sortTarget = "Absence";
			finishAction();
			popup.ClosePopup();
		});
		
		//OK
		ClickEvent.SetOnClickEvent(popupTF.Find("Popup_Sort_ButtonOK"), () => { 
			L2.Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			popup.ClosePopup();
		});
		
		popup.OpenPopup();
	}
	
	/// <summary>
	/// A countdown: the first check runs after 0.2 seconds, then every 0.1 seconds.
	/// </summary>
	float listPositionActiveCheckWait = 0.2f;
	/// <summary>
	/// An entry is active only while its Y plus the scroll Y is within ±800. Example: an entry at
	/// -900 with scroll 200 gives -700, so it is shown.
	/// </summary>
	void ListPositionActive()
	{
		listPositionActiveCheckWait -= Time.deltaTime;
		if (listPositionActiveCheckWait > 0) return;
		listPositionActiveCheckWait = 0.1f;
		
		int sum = 0;
		foreach (KeyValuePair<int, Transform> v in listTFList)
		{
			sum++;

			//最後は変更しない
			if (sum == listTFList.Count) break;
				
			if (v.Value.localPosition.y + scrollTF.localPosition.y < 800 && v.Value.localPosition.y + scrollTF.localPosition.y > -800) v.Value.gameObject.SetActive(true);
			else v.Value.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shared between the press handler and its longTap callback to measure scroll movement.
	/// </summary>
	float longTapStartY = 0;
	/// <summary>
	/// A single animator, updated in Loop with Time.time, which holds the pending longTap entries.
	/// </summary>
	L2.Animator animator = new L2.Animator();
}
