/*
 * Lists characters, either those in battle party slots 1 to 25 ("Main") or those owned at list
 * indexes 1 to 200 but not in the party ("Sub"), and lets the player spend gold to raise their
 * level or limit-over level. Initialize wires the header buttons once. OnActiveLayout logs in and
 * then has SetImage rebuild the rows, calling SetListImage for each row; that method attaches the
 * tap, long-tap, limit-over and Ikkatsu handlers. Those handlers change UserData through LevelUp,
 * LimitOver or IkkatsuLevelUpLoop and then redraw one row or the whole list. Every frame, Loop
 * toggles rows by scroll position, advances level-up animations and, while the Ikkatsu flag is
 * set, runs up to three Ikkatsu steps. partyTotalAttackCache holds the summed party attack, and a
 * value of zero means it must be recomputed.
 */
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

public class Layout_PowerUp : L2_LayoutController
{
	/// <summary>
	/// Cached in Initialize. ListPositionActive adds its local y to each row's y to find where the
	/// row sits inside the visible area.
	/// </summary>
	UnityEngine.Transform scrollTF;

	/// <summary>
	/// Number of rows SetImage activated. ListPositionActive walks only the first listCount
	/// children of ListParent, and the bottom buttons are placed from this value.
	/// </summary>
	int listCount;

	/// <summary>
	/// Scroll y taken when a level-up press starts. The tap and repeat handlers give up if the
	/// scroll has since moved by more than 10 units, so dragging the list does not spend gold.
	/// </summary>
	float longTapStartY;
	
	/// <summary>
	/// Animations are keyed by string, so LevelUpAnimation can cancel a running one for the same
	/// girl before starting it again.
	/// </summary>
	Animator animator = new Animator();

	UnityEngine.Transform listPositionTarget;

	Dictionary<string,bool> antiChainTap = new Dictionary<string, bool>();

	/// <summary>
	/// Level at the start of an Ikkatsu run. It stays fixed as the left side of the "LV:a⇒b" label
	/// while the right side grows.
	/// </summary>
	int IkkatsuFirstLevel;

	/// <summary>
	/// Set by IkkatsuLevelUp and cleared when a step cannot continue or the run is ended. Loop runs
	/// steps only while it is true.
	/// </summary>
	bool IkkatsuLevelUpingFlag;

	/// <summary>
	/// List index that every Ikkatsu step reads and writes, so only one character is processed at a
	/// time.
	/// </summary>
	int IkkatsuLevelUpTargetGirlListIndex;

	/// <summary>
	/// Assigned in IkkatsuLevelUp and written by IkkatsuPopupUpdate. They stay null until the first
	/// Ikkatsu run opens the progress view.
	/// </summary>
	UILabel LimitOverCount;

	UILabel LevelCount;

	/// <summary>
	/// Static, so the chosen tab survives leaving and re-entering this layout. SetImage recognises
	/// only "Main" and "Sub"; any other value leaves the tabs untouched and builds an empty list.
	/// </summary>
	public static string viewMode = "Main";
	
	/// <summary>
	/// Zero means "recompute": UpdatePartyTotalAttack sums all members only when it sees 0, and
	/// otherwise shows the cached value. LevelUp adjusts it by a delta instead of clearing it.
	/// </summary>
	long partyTotalAttackCache = 0;
	
	public override void Initialize ()
	{
		isFirstLayout = true;

		scrollTF = FindTransform("Scroll");

		//------タブ生成
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_HeaderButtonBack"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			Control.ChangeScene("FarmScene");
		},UIButtonMessage.Trigger.OnClick);
		
		// Both tab buttons set viewMode and call SetImage with its defaults, so switching tabs
		// also scrolls back to the top and resets each row's sprite frame.
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonMainMember"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			viewMode = "Main";
			SetImage();
		},UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonSubMember"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			viewMode = "Sub";
			SetImage();
		},UIButtonMessage.Trigger.OnClick);

		// The header and bottom copies of the add and edit buttons do the same thing. SetImage
		// decides which copy is visible.
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonAddChara"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			Control.ChangeLayout("Layout_CharacterShopTop");
		},UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent(Find("Scroll/BottomButton/PowerUp_ButtonAddChara"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			Control.ChangeLayout("Layout_CharacterShopTop");
		},UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonMemberEdit"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			Control.ChangeLayout("Layout_MemberEdit");
		},UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent(Find("Scroll/BottomButton/PowerUp_ButtonMemberEdit"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			Control.ChangeLayout("Layout_MemberEdit");
		},UIButtonMessage.Trigger.OnClick);

		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonLeaderEdit"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			Control.ChangeLayout("Layout_LeaderEdit");
		},UIButtonMessage.Trigger.OnClick);
		
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/PowerUp_ButtonHelp"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			GetLayout("Popup_AboutStatus").GetComponent<PopupController>().OpenPopup();
		},UIButtonMessage.Trigger.OnClick);

		//チュートリアル表示
		ClickEvent.SetOnClickEvent(Find("Scroll/Finger/Finger"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			// Hides the Finger parent rather than only the tapped child, so the whole hint
			// disappears.
			Hide("Scroll/Finger");
		},UIButtonMessage.Trigger.OnClick);
		ClickEvent.SetOnClickEvent(GetLayout("Popup_Tutorial").Find("Alpha/Contents/Popup_ButtonClose"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			GetLayout("Popup_Tutorial").GetComponent<PopupController>().ClosePopup();
		},UIButtonMessage.Trigger.OnClick);

		// Configures the static comment controller for this screen: its parent transform, its base
		// prefab and its sprite manager are loaded from Resources here.
		NiconicoCommentController.parentTF = FindTransform("NiconicoComment");
		NiconicoCommentController.baseObject = UnityEngine.Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentBase") as UnityEngine.GameObject;
		NiconicoCommentController.spriteManager = (UnityEngine.Resources.Load("Scenes/FarmScene/Image/NiconicoComment/NiconicoCommentTexture_Prefab") as UnityEngine.GameObject).GetComponent<SpriteManager>();
	}
	
	public override void OnActiveLayout ()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		
		Sound.PlayBGM_Farm();
		
		// Cleared so the next total is summed from current UserData rather than from a value kept
		// from an earlier visit.
		partyTotalAttackCache = 0;

		// The list is drawn only inside the login callback, so nothing is rebuilt until
		// ServerLogin calls back.
		GlobalAction.ServerLogin(delegate()
		{
			AfterLogin();
		});
	}

	void AfterLogin()
	{
		SetImage();
	}

	/// <summary>
	/// resetScrollFlag keeps the current scroll when false. resetGirlController is handed to every
	/// SetListImage call; false keeps each row's current sprite frame.
	/// </summary>
	void SetImage( bool resetScrollFlag = true, bool resetGirlController = true)
	{
		// 移動量リセット
		if(resetScrollFlag)
		{
			// The transform position and the UIPanel clipOffset are reset together. An NGUI scroll
			// panel moves both in step, so resetting only one would clip the wrong part of the
			// list.
			Find("Scroll").transform.localPosition = new UnityEngine.Vector3(0,0,0);
			Find("Scroll").GetComponent<UIPanel>().clipOffset = new UnityEngine.Vector3(0,0,0);
		}

		// タブ表示
		if(viewMode == "Main")
		{
			Hide("Scroll/Header/PowerUp_ButtonMainMember");
			Show("Scroll/Header/PowerUp_ButtonMainMember_g");
			Show("Scroll/Header/PowerUp_ButtonSubMember");
			Hide("Scroll/Header/PowerUp_ButtonSubMember_g");
		}
		else if(viewMode == "Sub")
		{
			Show("Scroll/Header/PowerUp_ButtonMainMember");
			Hide("Scroll/Header/PowerUp_ButtonMainMember_g");
			Hide("Scroll/Header/PowerUp_ButtonSubMember");
			Show("Scroll/Header/PowerUp_ButtonSubMember_g");
		}
		
		// リストキー取得
		Dictionary<int,int> girlListKeyDic = new Dictionary<int, int>();
		
		// girlListKeyDic maps row numbers 1..n to girl list indexes. Keys are added in ascending
		// order, so empty slots leave no gaps: if only party slots 1 and 3 are filled, they become
		// rows 1 and 2.
		int listKeyCount = 0;
		listCount = 0;
		
		if(viewMode == "Main")
		{
			for(int i = 1;i <= 25;i++)
			{				
				int girlListIndex = UserData.GetBattleMemberGirlListIndex(i);
				
				// A slot holding list index 0 is empty.
				if(girlListIndex == 0)
					continue;
				
				listKeyCount++;
				
				girlListKeyDic[listKeyCount] = girlListIndex;
			}
		}
		else if(viewMode == "Sub")
		{
			// Maps each party member's list index to its slot. Empty slots all store key 0, which
			// the loop below never asks about because it starts at 1.
			Dictionary<int,int> battleMemberChecker = new Dictionary<int,int>();

			for(int i = 1;i <= 25;i++)
			{
				battleMemberChecker[UserData.GetBattleMemberGirlListIndex(i)] = i;
			}
			
			for(int girlListIndex = 1;girlListIndex <= 200;girlListIndex++)
			{
				// Indexes with a null or empty id hold no character. Party members are skipped as
				// well, so Sub shows only characters outside the party.
				if(UserData.GetGirlListId(girlListIndex) == string.Empty || UserData.GetGirlListId(girlListIndex) == null)
					continue;
					
				if(battleMemberChecker.ContainsKey(girlListIndex))
					continue;
				
				listKeyCount++;
				
				girlListKeyDic[listKeyCount] = girlListIndex;
			}
		}
		
		//------キャラクターリスト表示
		UnityEngine.GameObject base_tf = Find("Scroll/ListBase");
		
		// The template is kept inactive; it is only cloned, never shown itself.
		base_tf.SetActive(false);
		
		UnityEngine.Transform parent_tf = FindTransform("Scroll/ListParent");
		
		// Every existing row is hidden first and the rows still needed are reactivated below, so
		// leftover rows from a longer earlier list stay hidden.
		Control.SetChildrenActive(parent_tf.gameObject,false);
		
		float firstY = base_tf.transform.localPosition.y;
		
		float intervalY = 240f;
		
		listKeyCount = 0;
		
		foreach(KeyValuePair<int,int> kvp in girlListKeyDic)
		{
			listKeyCount++;
			
			
			
			UnityEngine.Transform list_tf;
			
			// Rows named List_n are reused across calls, and only missing ones are cloned. The
			// clone of the inactive template starts inactive and is turned on further down.
			if(parent_tf.Find("List_" + listKeyCount))
				list_tf = parent_tf.Find("List_" + listKeyCount);
			else
			{
				list_tf = (UnityEngine.Object.Instantiate(base_tf) as UnityEngine.GameObject).transform;
				
				list_tf.name = "List_" + listKeyCount;
				list_tf.parent = parent_tf;
				list_tf.localScale = new UnityEngine.Vector3(1,1,1);
			}
			
			// Rows step down by 240 from the template's y. With firstY 100, row 1 sits at 100, row
			// 2 at -140 and row 3 at -380.
			float list_y = firstY - (listKeyCount - 1) * intervalY;
			
			list_tf.localPosition = new UnityEngine.Vector3(0,list_y,0);
			
			list_tf.gameObject.SetActive(true);

			
			
			SetListImage(list_tf,kvp.Value,resetGirlController);
		}
		
		// listCount was set to 0 earlier and listKeyCount was recounted in the loop, so listCount
		// ends up equal to the number of rows.
		listCount += listKeyCount;
		
		
		
		//キャラを増やすボタン
		Find("Scroll/Header/PowerUp_ButtonAddChara").SetActive(true);
		Find("Scroll/Header/PowerUp_ButtonAddChara_g").SetActive(false);

		Find("Scroll/BottomButton/PowerUp_ButtonAddChara").SetActive(true);
		// Places the bottom buttons under the last row. With 3 rows the y is 230 - 720 = -490.
		FindTransform("Scroll/BottomButton").localPosition = new UnityEngine.Vector3(0,230  - intervalY * listCount,0);

		Find("Scroll/NoSubMember").SetActive(listCount == 0);
		
		
		
		// リストがない時の処理
		
		if(listCount == 0)
			FindTransform("Scroll/BottomButton").localPosition = new UnityEngine.Vector3(0,-18,0);
		
		// With no rows, the bottom buttons and the header's count and edit controls are hidden,
		// and NoSubMember, shown just above, takes their place.
		if(listCount == 0)
		{
			Hide("Scroll/BottomButton");
			Hide("Scroll/Header/MemberCount");
			Hide("Scroll/Header/PowerUp_MemberCountBase");
			Hide("Scroll/Header/PowerUp_ButtonLeaderEdit");
			Hide("Scroll/Header/PowerUp_ButtonMemberEdit");
			Hide("Scroll/Header/PowerUp_EtcImage1");
		}
		else
		{
			Show("Scroll/BottomButton");
			Show("Scroll/Header/MemberCount");
			Show("Scroll/Header/PowerUp_MemberCountBase");
			Show("Scroll/Header/PowerUp_ButtonLeaderEdit");
			Show("Scroll/Header/PowerUp_ButtonMemberEdit");
			Show("Scroll/Header/PowerUp_EtcImage1");
		}



		// ラベル表示
		if(viewMode == "Main")
		{
			// listKeyCount now equals the row count, so the label reads, for example, "5/19人". The
			// 19 is fixed text.
			FindUILabel("Scroll/Header/MemberCount").text = listKeyCount + "/19人";
		}
		else
		{
			Hide("Scroll/Header/MemberCount");
			Hide("Scroll/Header/PowerUp_MemberCountBase");
		}
		// Recomputes the party total even in Sub view; the shown number is always the party's.
		partyTotalAttackCache = 0;
		UpdatePartyTotalAttack();
		
		
		
		// These calls run last, so they override the earlier Show and SetActive calls: whatever
		// the row count, these objects follow IsBottomOpen(6).
		Find("Scroll/Header/PowerUp_ButtonAddChara").SetActive(GlobalLayoutController.IsBottomOpen(6));
		Find("Scroll/BottomButton").SetActive(GlobalLayoutController.IsBottomOpen(6));
		Find("Scroll/NoSubMember/Banner").SetActive(GlobalLayoutController.IsBottomOpen(6));
		
		Find("Front/MiniBanner").SetActive(UserData.Farm_GetFarmLevel() >= 8);//農場8F以降はミニバナー表示
	}
	
	/// <summary>
	/// Fills one row from the girl's current UserData state. Its own handlers call it again after a
	/// level-up or limit-over to redraw the row, and each call registers the handlers anew with the
	/// same listObject and girlListIndex.
	/// </summary>
	void SetListImage(UnityEngine.Transform listObject,int girlListIndex,bool resetGirlController = true)
	{
		//====変数初期設定
		listObject.Find("UI25/PowerUp_ListButton_Buy").gameObject.SetActive(false);
		listObject.Find("UI25/PowerUp_ListButton_Buy_g").gameObject.SetActive(false);
		
		//リーダー
		
		// リアルゲットデータ取得
		GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndex),UserData.GetGirlLimitOverLevel(girlListIndex),UserData.GetGirlLevel(girlListIndex),false);
		
		// A row is the leader when its index matches the party slot at the leader position. In
		// that case the data is fetched again with the last argument true, and that data drives
		// the whole row.
		if(girlListIndex == UserData.GetBattleMemberGirlListIndex(UserData.GetLeaderPositionNumber()))
		{
			listObject.Find("IsLeader").gameObject.SetActive(true);
			
			// リアルゲットデータ取得
			realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndex),UserData.GetGirlLimitOverLevel(girlListIndex),UserData.GetGirlLevel(girlListIndex),true);
		}
		else
			listObject.Find("IsLeader").gameObject.SetActive(false);
		
		
		
		// 画像
		UISprite uiSprite = listObject.Find("GirlImage/Image").GetComponent<UISprite>();
		uiSprite.atlas = (Asset.Load("UIGirlTexture_" + realGirlData.imageFileName + "_Prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent<UIAtlas>();
		
		// The atlas is always set, but the frame is reset only when asked. A level-up redraw
		// passes false so it does not cut off a running attack-frame animation.
		if(resetGirlController)
		{
			uiSprite.spriteName = realGirlData.imageFileName + "_wait0000";
			uiSprite.MakePixelPerfect();
		}

		// コイン排出コントローラー
		listObject.Find("FlyingCoin/CoinBase").GetComponent<FlyingCoinController>().Initialize(1);

		// コイン演出
		listObject.Find("FlyingCoin").gameObject.SetActive(true);

		
		
		// ラベル
		listObject.Find("Name").GetComponent<UILabel>().text = "[ffde00]" + realGirlData.name;
		// Suffix rule: at the maximum limit-over level the name gets " MAX"; otherwise a nonzero
		// level is appended. For example, level 2 of 5 gives " 2", and level 0 gets nothing.
		if(realGirlData.limitOverLevel == realGirlData.maxLimitOverLevel)
			listObject.Find("Name").GetComponent<UILabel>().text += " [ff0000]MAX";
		else if(realGirlData.limitOverLevel != 0)
			listObject.Find("Name").GetComponent<UILabel>().text += " [ff0000]" + realGirlData.limitOverLevel;
		
		listObject.Find("UI25/LV").GetComponent<ImageNumber>().Initialize(Asset.LoadAllSprite("CommonSprite"));
		listObject.Find("UI25/LV").GetComponent<ImageNumber>().SetNumber(realGirlData.level);
		
		
		
		// ステータスランク
		listObject.Find("Status/AttackRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.attackPerSecondRank;
		listObject.Find("Status/AbsenceRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.absenceTimeRank;
		listObject.Find("Status/ItemRank").GetComponent<UISprite>().spriteName = "PowerUp_ListRank_" + realGirlData.dropItemRank;
		
		// ステータス値
		listObject.Find("UI25/AttackNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.attackPerSecond);//攻撃力
		listObject.Find("UI25/AbsenceNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.absenceTimeSecond / 60);//獲得時間分数
		listObject.Find("UI25/ItemRank").GetComponent<UnityEngine.SpriteRenderer>().sprite = listObject.Find("UI25/AttackNumber").GetComponent<ImageNumber2>().spriteManager.GetSprite("Item_" + realGirlData.dropItemRank);
		
		
		
		// 初期化
		listObject.Find("Cost").gameObject.SetActive(true);



		// レベルアップ系
		if(realGirlData.enableLevelUp)
		{
			// The Ikkatsu button is turned on here, but the limit-over branch below turns it off
			// again when a limit-over is available.
			listObject.Find("UI25/ButtonIkkatsu").gameObject.SetActive(true);

			listObject.Find("Cost/LevelUpCostNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.levelUpCost);
			listObject.Find("Cost/LevelUpCostNumber").gameObject.SetActive(true);

			listObject.Find("Button_LevelUp").gameObject.SetActive(true);
			// Shown at the origin when a level-up is possible. The other branch moves it to x 1500
			// instead of deactivating it.
			listObject.Find("Button_LevelUp").localPosition = new UnityEngine.Vector3(0,0,0);
			


			// 買えない時の表記
			listObject.Find("UI25/NoBuyable").GetComponent<NoBuyableController>().checkCost = realGirlData.levelUpCost;




			// Local captured by the handlers below. It holds the data read before any level-up,
			// and LevelUpAnimation uses only its girlId and imageFileName.
			GirlSetting.RealGirlData realGirlData_copy = realGirlData;
			
			System.Action tapEvent = delegate()
			{
				// A tap counts only if the scroll is within 10 units of where the press began. For
				// example, a start at 0 and a current y of 15 ignores the tap.
				if(longTapStartY > FindTransform("Scroll").localPosition.y + 10 || longTapStartY < FindTransform("Scroll").localPosition.y - 10)
				{
					return;
				}
				
				// レベルアップ
				if(LevelUp(girlListIndex))
				{
					SetListImage(listObject,girlListIndex,false);//girlControllerはリセットしない
					
					LevelUpAnimation(listObject,realGirlData_copy);
				}
			};

			// Arguments are the press-start callback, a timing table passed through unchanged, the
			// repeat callback and the plain-tap callback. Each repeat performs one level-up.
			SetLongTapEvent(
				listObject.Find("Button_LevelUp").gameObject,
				delegate()
				{
					longTapStartY = FindTransform("Scroll").localPosition.y;
				},
				new Dictionary<int, float>(){{1,0.2f},{2,1f},{3,0.05f}},
				delegate(int id,int count,float time,float deltaTime)
				{
					if(longTapStartY > FindTransform("Scroll").localPosition.y + 10 || longTapStartY < FindTransform("Scroll").localPosition.y - 10)
					{
						// Repeats stop early when the list has scrolled, or below when LevelUp
						// refuses because the level is capped or there is too little gold.
						LongTapForceFinish(id);
						return;
					}
					
					// レベルアップ
					if(LevelUp(girlListIndex))
					{
						SetListImage(listObject,girlListIndex,false);//girlControllerはリセットしない
						
						LevelUpAnimation(listObject,realGirlData_copy);
					}
					else
					{
						LongTapForceFinish(id);
						return;
					}
				},
				tapEvent);
		}
		else
		{
			listObject.Find("UI25/ButtonIkkatsu").gameObject.SetActive(false);

			listObject.Find("Cost/LevelUpCost").gameObject.SetActive(false);
			listObject.Find("Cost/LevelUpCostNumber").gameObject.SetActive(false);
			listObject.Find("Button_LevelUp").localPosition = new UnityEngine.Vector3(1500,0,0);
		}



		// 限界突破系
		if(realGirlData.enableLimitOver)
		{
			// A possible limit-over hides the Ikkatsu button even if the level-up branch showed
			// it.
			listObject.Find("UI25/ButtonIkkatsu").gameObject.SetActive(false);

			listObject.Find("UI25/PowerUp_List_LV").gameObject.SetActive(true);
			listObject.Find("UI25/LV").gameObject.SetActive(true);
			
			listObject.Find("Cost/LimitOverCostNumber").GetComponent<ImageNumber2>().SetNumber(realGirlData.limitOverCost);
			listObject.Find("Cost/LimitOverCostNumber").gameObject.SetActive(true);

			listObject.Find("UI25/Button_LimitOver").gameObject.SetActive(true);



			// 買えない時の表記
			listObject.Find("UI25/NoBuyable").GetComponent<NoBuyableController>().checkCost = realGirlData.limitOverCost;

			// The confirm popup is shared by all rows, so each click re-binds its Yes button to
			// this row's index before opening it. Yes then always acts on the row tapped last.
			ClickEvent.SetOnClickEvent(listObject.Find("UI25/Button_LimitOver"),delegate()
			{
				Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
				ClickEvent.SetOnClickEvent(GetLayout("Popup_LimitOverConfirm").GetComponent<PopupController>().Find("Alpha/Contents/Button_Yes"),delegate()
				{
					// 限界突破
					if(LimitOver(girlListIndex))//SetListImageの第三引数で、真を入れて初期化する
					{
						// On a failed limit-over nothing happens here; LimitOver itself closes the
						// popup when gold is short.
						Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
						GetLayout("Popup_LimitOverConfirm").GetComponent<PopupController>().ClosePopup();
						// true resets the sprite to the wait frame after the limit-over.
						SetListImage(listObject,girlListIndex,true);
					}
				},UIButtonMessage.Trigger.OnClick);
				GetLayout("Popup_LimitOverConfirm").GetComponent<Popup_LimitOverConfirm>().OpenLimitOverConfirm(realGirlData);
			});
		}
		else
		{
			listObject.Find("UI25/PowerUp_List_LV").gameObject.SetActive(true);
			listObject.Find("UI25/LV").gameObject.SetActive(true);

			listObject.Find("Cost/LimitOverCost").gameObject.SetActive(false);
			listObject.Find("Cost/LimitOverCostNumber").gameObject.SetActive(false);

			listObject.Find("UI25/Button_LimitOver").gameObject.SetActive(false);
		}
		
		
		// 一括レベルアップ
		ClickEvent.SetOnClickEvent(listObject.Find("UI25/ButtonIkkatsu"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
        
			// The realGirlData passed in is this row's state when the row was drawn; its level
			// becomes the run's starting level in IkkatsuLevelUp.
			OpenIkkatsuPopup(girlListIndex,realGirlData);
		});
		
		// レベルアップも限界突破もできない場合、コスト表示を隠す
		if(!realGirlData.enableLevelUp && !realGirlData.enableLimitOver)
		{
			// With neither action possible, the cost block and the NoBuyable marker are hidden, so
			// the row shows no price.
			listObject.Find("UI25/NoBuyable").gameObject.SetActive(false);
			
			listObject.Find("Cost").gameObject.SetActive(false);
		}
	}
	
	void SetFirstBuyImage(UnityEngine.Transform listObject,string girlId)
	{
	}
	
	void FirstBuy(GirlSetting.RealGirlData realGirlData)
	{
		if(antiChainTap.ContainsKey(realGirlData.name) && antiChainTap[realGirlData.name])
			return;

		antiChainTap[realGirlData.name] = true;

		//お金判定
		if(!UserData.IsGoldBuyable(realGirlData.price))
		{
			GlobalLayoutController.ViewGoldTarinaiPopup();
			return;
		}

		
		// キャラ仲間に入れる
		int girlListIndex = UserData.NewGirlGet(realGirlData.girlId);
		
		
		
		// 所持金を減らす
		UserData.UpGoldCount(0 - realGirlData.price);



		// 名前を新規メンバーリストに登録
		UserData.SetNewMember(girlListIndex);



		//キャラクターキャッシュ作成
		GirlController.MakeSpriteCache();
		
		
		
		//購入音
		Sound.PlaySEAutoChannel(Asset.Load("SE_kyouka_issyoni",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);



		//リスト再設定
		SetImage(false,false);//girlControllerはリセットしない
	}
	
	/// <summary>
	/// Returns false with no side effects when the level is capped or gold is short. Otherwise it
	/// plays the voice, updates the party total, spends the gold and stores level + 1.
	/// </summary>
	bool LevelUp(int girlListIndex)
	{
		// リアルゲットデータ取得
		GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndex),UserData.GetGirlLimitOverLevel(girlListIndex),UserData.GetGirlLevel(girlListIndex),false);
		
		//レベルアップ制限
		if(!realGirlData.enableLevelUp)
		{
			return false;
		}
		
		//お金判定
		if(!UserData.IsGoldBuyable(realGirlData.levelUpCost))
		{
			return false;
		}


		Sound.Voice_LevelUp();
		
		//パワー変動を、キャッシュから変えるために先に足しとく
		if(viewMode == "Main")
		{
			// For the leader, the data is fetched with the last argument true before the attack
			// gain is taken.
			if(girlListIndex == UserData.GetBattleMemberGirlListIndex(UserData.GetLeaderPositionNumber()))
				realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndex),UserData.GetGirlLimitOverLevel(girlListIndex),UserData.GetGirlLevel(girlListIndex),true);

			// Only Main view changes the cached total, because Sub rows are not party members. For
			// example, an attack of 100 rising to a next-level attack of 120 adds 20.
			partyTotalAttackCache += realGirlData.nextLevelAttack - realGirlData.attackPerSecond;
		}
		
		UpdatePartyTotalAttack();
		
		//レベルアップ実行
		UserData.UpGoldCount(0 - realGirlData.levelUpCost);
		UserData.SetGirlLevel(girlListIndex,UserData.GetGirlLevel(girlListIndex) + 1);
		
		return true;
	}
	
	//レベルアップ演出
	void LevelUpAnimation(UnityEngine.Transform listObject,GirlSetting.RealGirlData realGirlData)
	{
		// Cancels any running animation for this girl first, so fast repeated level-ups restart it
		// instead of stacking.
		animator.Cancel("LevelUpAnimation_" + realGirlData.girlId);

		animator.Add(
			"LevelUpAnimation_" + realGirlData.girlId,
			0.5f,0,0,1,
			Animator.Animation.Linear,
			delegate()
			{
				return;
			},
			delegate()
			{
				// Shows the attack frame while the animation runs; the last callback puts back the
				// wait frame that SetListImage uses.
				listObject.Find("GirlImage/Image").GetComponent<UISprite>().spriteName = realGirlData.imageFileName + "_attack02_f60000";
				listObject.Find("GirlImage/Image").GetComponent<UISprite>().MakePixelPerfect();
			},
			delegate(float r)
			{
				return;
			},
			delegate()
			{
				listObject.Find("GirlImage/Image").GetComponent<UISprite>().spriteName = realGirlData.imageFileName + "_wait0000";
				listObject.Find("GirlImage/Image").GetComponent<UISprite>().MakePixelPerfect();
			});
	}

	//限界突破
	bool LimitOver(int girlListIndex)
	{
		// リアルゲットデータ取得
		GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndex),UserData.GetGirlLimitOverLevel(girlListIndex),UserData.GetGirlLevel(girlListIndex),false);
		
		//限界突破制限
		if(!realGirlData.enableLimitOver)
		{
			return false;
		}
		
		//お金判定
		if(!UserData.IsGoldBuyable(realGirlData.limitOverCost))
		{
			// Closes the confirm popup before showing the shortage popup, so the two are not open
			// together.
			GetLayout("Popup_LimitOverConfirm").GetComponent<PopupController>().ClosePopup();
			GlobalLayoutController.ViewGoldTarinaiPopup();

			return false;
		}
		
		//限界突破実行
		UserData.UpGoldCount(0 - realGirlData.limitOverCost);
		UserData.SetGirlLimitOverLevel(girlListIndex,UserData.GetGirlLimitOverLevel(girlListIndex) + 1);
		
		// Cached total set to 0 so the next call recomputes it from every party member.
		partyTotalAttackCache = 0;

		UpdatePartyTotalAttack();
		
		Sound.PlaySEAutoChannel(Asset.Load("SE_LimitOver",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);

		return true;
	}

	/// <summary>
	/// First visibility pass runs 0.2 s after the layout starts; after that it repeats every 0.1 s.
	/// </summary>
	float listPositionActiveCheckWait = 0.2f;

	void ListPositionActive()
	{
		// スクロール中に変なところ押せなくする対策
		listPositionActiveCheckWait -= UnityEngine.Time.deltaTime;
		if(listPositionActiveCheckWait > 0)
			return;

		listPositionActiveCheckWait = 0.1f;


		for(int girlListPosition = 0;girlListPosition < listCount;girlListPosition++)
		{
			listPositionTarget = FindTransform("Scroll/ListParent").GetChild(girlListPosition);
			
			// A row stays active only while its on-panel y is between -1200 and 800. For example,
			// a row at -1000 with the scroll at 300 gives -700, so it is active.
			if(listPositionTarget.localPosition.y + scrollTF.localPosition.y < 800f &&
				listPositionTarget.localPosition.y + scrollTF.localPosition.y > -1200f)
				listPositionTarget.gameObject.SetActive(true);
			else
				listPositionTarget.gameObject.SetActive(false);


		}
	}

	void OpenIkkatsuPopup(int girlListIndex,GirlSetting.RealGirlData realGirlData)
	{
		// Resets the popup to its start state (start button shown, progress view hidden) and
		// re-binds the start button to this girl every time it opens.
		PopupController popupController = GetLayout("Popup_Ikkatsu").GetComponent<PopupController>();

		UnityEngine.Transform popupTF = GetLayout("Popup_Ikkatsu").FindTransform("Alpha/Contents");

		UISprite uiSprite = popupTF.Find("GirlImage/Image").GetComponent<UISprite>();
		uiSprite.atlas = (Asset.Load("UIGirlTexture_" + realGirlData.imageFileName + "_Prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent<UIAtlas>();
		uiSprite.spriteName = realGirlData.imageFileName + "_wait0000";
		uiSprite.MakePixelPerfect();

		popupTF.Find("Popup_Ikkatsu_Button").gameObject.SetActive(true);
		popupTF.Find("Doing").gameObject.SetActive(false);

		ClickEvent.SetOnClickEvent(popupTF.Find("Popup_Ikkatsu_Button"),delegate()
		{
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap",typeof(UnityEngine.AudioClip)) as UnityEngine.AudioClip);
			IkkatsuLevelUp(girlListIndex,realGirlData);
		});

		popupController.OpenPopup();
	}

	void IkkatsuLevelUp(int girlListIndex,GirlSetting.RealGirlData realGirlData)
	{
		// Sets the state Loop reads; steps begin on the next frame. Only tapping Doing/Dummy calls
		// IkkatsuLevelUpEnd, which closes the popup.
		IkkatsuFirstLevel = realGirlData.level;
		IkkatsuLevelUpingFlag = true;
		IkkatsuLevelUpTargetGirlListIndex = girlListIndex;

		UnityEngine.Transform popupTF = GetLayout("Popup_Ikkatsu").FindTransform("Alpha/Contents");
		popupTF.Find("Popup_Ikkatsu_Button").gameObject.SetActive(false);
		popupTF.Find("Doing").gameObject.SetActive(true);
		LimitOverCount = popupTF.Find("Doing/LimitOverCount").GetComponent<UILabel>();
		LevelCount = popupTF.Find("Doing/LevelCount").GetComponent<UILabel>();
		LimitOverCount.text = "限界突破:" + realGirlData.limitOverLevel + "回";
		// Both sides start at the same level, e.g. "LV:10⇒10", until the first step updates the
		// right side.
		LevelCount.text = "[000000]LV:" + IkkatsuFirstLevel + "⇒" + IkkatsuFirstLevel;

		ClickEvent.SetOnClickEvent(popupTF.Find("Doing/Dummy"),delegate()
		{
			IkkatsuLevelUpEnd();
		});
	}

	/// <summary>
	/// One Ikkatsu step. A level-up is preferred and a limit-over is done only when a level-up is
	/// not possible. A missing capability or too little gold clears the flag, but the popup stays
	/// open. The party total cache is not touched; IkkatsuLevelUpEnd refreshes it through SetImage.
	/// </summary>
	void IkkatsuLevelUpLoop()
	{
		if(!IkkatsuLevelUpingFlag)
			return;
			
		// Channel 3 sound is started only when it is not already playing, while the coin sound
		// plays on every step.
		if(!Sound.IsPlayingSE(3))
			Sound.PlaySE(Sound.SE_LevelUp,3);

		Sound.PlaySE_Coin();

		// Data is read again on each step, so every step sees the level and limit-over of the step
		// before.
		GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(IkkatsuLevelUpTargetGirlListIndex),UserData.GetGirlLimitOverLevel(IkkatsuLevelUpTargetGirlListIndex),UserData.GetGirlLevel(IkkatsuLevelUpTargetGirlListIndex),false);

		//限界突破も可能レベルアップも不可な場合、終了
		if(!realGirlData.enableLevelUp && !realGirlData.enableLimitOver)
		{
			IkkatsuLevelUpingFlag = false;
			return;
		}

		//レベルアップ可能な場合、レベルアップを優先
		if(realGirlData.enableLevelUp)
		{
			//お金判定
			if(!UserData.IsGoldBuyable(realGirlData.levelUpCost))
			{
				IkkatsuLevelUpingFlag = false;
				return;
			}

			//レベルアップ
			UserData.UpGoldCount(0 - realGirlData.levelUpCost);
			UserData.SetGirlLevel(IkkatsuLevelUpTargetGirlListIndex,UserData.GetGirlLevel(IkkatsuLevelUpTargetGirlListIndex) + 1);

			IkkatsuPopupUpdate();
		}
		//レベルアップができない場合、限界突破
		else if(realGirlData.enableLimitOver)
		{
			//お金判定
			if(!UserData.IsGoldBuyable(realGirlData.limitOverCost))
			{
				IkkatsuLevelUpingFlag = false;
				return;
			}
			
			//限界突破
			UserData.UpGoldCount(0 - realGirlData.limitOverCost);
			UserData.SetGirlLimitOverLevel(IkkatsuLevelUpTargetGirlListIndex,UserData.GetGirlLimitOverLevel(IkkatsuLevelUpTargetGirlListIndex) + 1);

			IkkatsuPopupUpdate();
		}
		else//それ以外
		{
			IkkatsuLevelUpingFlag = false;
		}
	}

	void IkkatsuPopupUpdate()
	{
		GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(UserData.GetGirlListId(IkkatsuLevelUpTargetGirlListIndex),UserData.GetGirlLimitOverLevel(IkkatsuLevelUpTargetGirlListIndex),UserData.GetGirlLevel(IkkatsuLevelUpTargetGirlListIndex),false);
		
		LimitOverCount.text = "限界突破:" + realGirlData.limitOverLevel + "回";

		// For example, a run starting at 10 and now at 15 shows "LV:10⇒15"; at maxLevel the right
		// side shows MAX instead.
		if(realGirlData.level == realGirlData.maxLevel)
			LevelCount.text = "[000000]LV:" + IkkatsuFirstLevel + "⇒[d50000]MAX" ;
		else
			LevelCount.text = "[000000]LV:" + IkkatsuFirstLevel + "⇒" + realGirlData.level;
	}

	void IkkatsuLevelUpEnd()
	{
		// The flag is cleared before SetImage so no further steps run. SetImage with its defaults
		// then resets the scroll, redraws every row and recomputes the party total.
		IkkatsuLevelUpingFlag = false;
		SetImage();

		GetLayout("Popup_Ikkatsu").GetComponent<PopupController>().ClosePopup();
	}

	void UpdatePartyTotalAttack()
	{
		// Sums attack over party slots 1 to 25 whose id is not empty, and only when the cache is
		// 0. A party whose total is 0 is therefore summed again on every call.
		if(partyTotalAttackCache == 0)
		{
			for(int i = 1;i <= 25;i++)
			{
				string girlId = UserData.GetBattleMemberId(i);
				
				if(girlId == null || girlId == string.Empty)
				{
					continue;
				}
				
				int girlListIndex = UserData.GetBattleMemberGirlListIndex(i);

				// Only slot 1 fetches with the last argument true.
				GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData(girlId,UserData.GetGirlLimitOverLevel(girlListIndex),UserData.GetGirlLevel(girlListIndex),i == 1);
				
				partyTotalAttackCache += realGirlData.attackPerSecond;
			}
		}
		
		Find("Front/TotalAttack").GetComponent<ImageNumber2>().SetNumber(partyTotalAttackCache);
	}

	public override void OnLeaveLayout()
	{
		// Both GirlManager values are set to -1 on leaving, after levels may have changed on this
		// screen.
		GirlManager.partyTotalAttackWithoutExCharacter_catch = -1;
		GirlManager.allGirlTotalAttackWithoutExCharacter_catch = -1;
	}

	public override void Loop()
	{
		ListPositionActive();
		animator.Update(UnityEngine.Time.time);

		if(IkkatsuLevelUpingFlag)
		{
			// Up to three steps per frame. Each step checks the flag first, so once one step stops
			// the run, the remaining calls return at once.
			for(int i = 1;i <= 3;i++)
			{
				IkkatsuLevelUpLoop();
			}
		}
	}
}
