/*
 * Builds and runs the farm shop screen: a scrolling grid of plants, shops, walking cats, station
 * and train upgrades and big farm plots, plus the confirmation popups that complete each purchase.
 * OnActiveLayout calls SetImage, which numbers every visible entry with one running slot counter
 * and places it in a four-column grid. Entries are either pooled List_N clones or fixed scene
 * objects, and each entry's buttons are bound to an Open...Popup method. Those methods fill a
 * shared popup and bind its buy button either to a gold charge or to a ...Dia method that spends
 * diamonds through GentlmanStone.UseStone with a server-error retry. Each completed purchase
 * updates UserData and calls SetImage again. Loop feeds ListPositionActive, which hides pooled
 * entries scrolled far out of view.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using System.Linq;

/// <summary>
/// Overrides Initialize to wire the header, OnActiveLayout to rebuild the screen whenever it is
/// shown, and Loop, whose Time.deltaTime countdown throttles visibility checks.
/// </summary>
public class Layout_FarmShop : L2_LayoutController{

	/// <summary>
	/// Static, so one flag is shared by every purchase path and every instance of this layout. Each
	/// Open...Popup method and the first-station list button reset it to false. The first buy tap
	/// sets it to true, and later taps return at once. Nothing clears it after a gold purchase,
	/// whether that succeeds or fails for lack of gold, so buying again means opening the popup
	/// again. The diamond retry actions clear it just before they call their method again.
	/// </summary>
	static bool antiDoubleClick;

	/// <summary>
	/// Root of the scrolling content; ListPositionActive adds its localPosition.y to each entry's y
	/// to get the entry's on-screen height.
	/// </summary>
	private Transform scrollTF;
	/// <summary>
	/// Pooled List_N entries placed by the latest SetImage, in slot order. Fixed scene entries such
	/// as Scroll/StationLV or Scroll/FirstTrain are never added, so ListPositionActive never hides
	/// them.
	/// </summary>
	private List<Transform> listTFList;
	private Transform listPositionTarget;

	//Popup_FarmShop_MainShop
	private int mainShopLevelUpDiaPrice = 200;

	//Popup_FarmShop_Station
	private int stationLevelUpDiaPrice = 200;

	//Popup_FarmShop_Train
	private int trainLevelUpDiaPrice = 200;

	//リスト表示確認
	private float listPositionActiveCheckWait = 0.2f;

	/// <summary>
	/// Binds the header buttons, and each handler plays SE_ButtonTap before leaving. Back goes to
	/// FarmScene. The character-shop tab changes scene to PowerUpScene with Layout_AddCharacter as
	/// the second argument. The battle-shop, raid-boss-shop and diamond buttons switch with
	/// Control.ChangeLayout instead.
	/// </summary>
	public override void Initialize(){
		scrollTF = FindTransform("Scroll");

		ClickEvent.SetOnClickEvent( Find("Scroll/Header/ButtonBack") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); Control.ChangeScene("FarmScene", string.Empty, false); }, UIButtonMessage.Trigger.OnClick );

		ClickEvent.SetOnClickEvent( Find("Scroll/Header/Button_CharaShop_g") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); 
				Control.ChangeScene("PowerUpScene", "Layout_AddCharacter", false); }, UIButtonMessage.Trigger.OnClick );
		ClickEvent.SetOnClickEvent( Find("Scroll/Header/Button_BattleShop_g") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); Control.ChangeLayout("Layout_BattleShop"); }, UIButtonMessage.Trigger.OnClick );
		ClickEvent.SetOnClickEvent( Find("Scroll/Header/Button_RaidBossShop_g") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); Control.ChangeLayout("Layout_RaidBossShop"); }, UIButtonMessage.Trigger.OnClick );

		// Two separate header controls, ShopTop_DiaPlus and Shop_ButtonDiaBuy, both lead to
		// Layout_BuyDia.
		ClickEvent.SetOnClickEvent( Find("Scroll/Header/ShopTop_DiaPlus") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); Control.ChangeLayout("Layout_BuyDia"); }, UIButtonMessage.Trigger.OnClick );
		ClickEvent.SetOnClickEvent( Find("Scroll/Header/Shop_ButtonDiaBuy") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); Control.ChangeLayout("Layout_BuyDia"); }, UIButtonMessage.Trigger.OnClick );

	}

	/// <summary>
	/// Runs each time the layout becomes active. It shows the global header and bottom buttons,
	/// rebuilds the grid and diamond count through SetImage, then swaps each shop tab between its
	/// usable _g button and its _Hatena placeholder.
	/// </summary>
	public override void OnActiveLayout(){

		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);

		SetImage();

		// One IsBottomOpen(6) result gates both the character-shop and battle-shop tabs. In each
		// _g/_Hatena pair exactly one is shown.
		if(GlobalLayoutController.IsBottomOpen(6)){
			Show("Scroll/Header/Button_CharaShop_g");
			Hide("Scroll/Header/Button_CharaShop_Hatena");
			Show("Scroll/Header/Button_BattleShop_g");
			Hide("Scroll/Header/Button_BattleShop_Hatena");
		}
		else{
			Hide("Scroll/Header/Button_CharaShop_g");
			Show("Scroll/Header/Button_CharaShop_Hatena");
			Hide("Scroll/Header/Button_BattleShop_g");
			Show("Scroll/Header/Button_BattleShop_Hatena");
		}

		// The raid-boss tab is gated on its own by IsBottomOpen(4).
		if(GlobalLayoutController.IsBottomOpen(4)){
			Show("Scroll/Header/Button_RaidBossShop_g");
			Hide("Scroll/Header/Button_RaidBossShop_Hatena");
		}
		else{
			Hide("Scroll/Header/Button_RaidBossShop_g");
			Show("Scroll/Header/Button_RaidBossShop_Hatena");
		}
		
	}

	/// <summary>
	/// Only calls ListPositionActive, which does its own time-based throttling.
	/// </summary>
	public override void Loop(){
		ListPositionActive();
	}

	//////////////////////////////////////////////////

	private void SetImage(){

		// Rebuilds the whole grid from current UserData and settings; it runs on activation and
		// after every purchase. The diamond count uses a thousands-separator format, so 12345
		// shows as 12,345 with a comma group separator.
		FindUILabel("Scroll/Header/DiaCount").text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount);

		//リスト生成
		listTFList = new List<Transform>();

		// Running slot number shared by every section below. Each shown entry increments it before
		// it is placed, so the first entry gets slot 1, and the order of the sections here is the
		// order on screen.
		int listCount = 0;

		// Template cloned for new list entries. It is kept inactive so it never appears in the
		// grid itself.
		GameObject baseObj = Find("Scroll/ListBase");
		baseObj.SetActive(false); //配置設定用オブジェクト
		Transform chatBase = FindTransform("Scroll/ListParent");
		// Hides every pooled entry first. Entries left over from a longer earlier list stay hidden
		// unless this build reuses them.
		Control.SetChildrenActive(chatBase.gameObject, false);
		// The template's y is the top row's y; each later row sits lineBreak (280) lower.
		float firstY = baseObj.transform.localPosition.y;
		int layoutNumMax = 4; //並べるレイアウトの最大数
		float lineBreak = 280f; //改行幅
		// Column x for each slot, indexed by listCount % 4. Slot 1 gets -375, slot 2 gets -125,
		// slot 3 gets 125 and slot 4 wraps to index 0 and gets 375. Index 0 therefore holds the
		// rightmost column, and each row fills left to right.
		float[] nullRow = { 375f, -375f, -125f, 125f }; //nullでレイアウト並び調整

		//////////////////////////////////////////////////
		//リスト

		FarmSetting.RealPlantData[] realPlantDict = FarmSetting.GetPlantListForShop();

		//小麦チョコ
		foreach(FarmSetting.RealPlantData realPlantL in realPlantDict){
			// First section: only the plant with id Wheat and number 3 is placed here. The later
			// plant loop skips exactly this entry, so it appears once and ahead of everything
			// else.
			if(realPlantL.id == "Wheat" && realPlantL.number == 3){
				//新しく作る
				//レイアウト設置準備
				listCount++;
				Transform newObj;
				// Reuses the child named List_N for slot N when it exists; otherwise it clones the
				// template under ListParent. localScale is reset to 1 after reparenting because
				// Unity's Transform.parent setter keeps the world scale, not the local one.
				if(chatBase.Find("List_" + listCount)){
					//既にあった
					newObj = chatBase.Find("List_" + listCount);
				}
				else{
					//新しく生成
					newObj = (Instantiate(baseObj) as GameObject).transform;
					newObj.name = "List_" + listCount;
					newObj.parent = chatBase;
					newObj.localScale = new Vector3(1f, 1f, 1f);
				}
				listTFList.Add(newObj);
				//置く位置決める
				float tempPosX = nullRow[listCount % layoutNumMax];
				// Integer division picks the row. Slots 1–4 give (0..3)/4 = 0 and sit on firstY.
				// Slots 5–8 give 1, so slot 5 lands at firstY - 280 in column -375.
				float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
				newObj.localPosition = new Vector3(tempPosX, tempPosY, 0);
				newObj.gameObject.SetActive(true);

				//表示テスト
				newObj.Find("Icon").GetComponent<UISprite>().spriteName = "FarmShop_ListIcon_Shop";
				newObj.Find("WalkCatBase").gameObject.SetActive(false);
				// The plant id itself is the sprite name, so each plant id needs a sprite of the
				// same name.
				newObj.Find("Image").GetComponent<UISprite>().spriteName = realPlantL.id;
				newObj.Find("Image").gameObject.SetActive(true);
				// Both price labels get the same number. Only the button whose buyableType
				// matches, "gold" or "dia", is activated; any other type leaves both hidden.
				newObj.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realPlantL.price);
				newObj.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realPlantL.price);

				newObj.Find("Gold").gameObject.SetActive((realPlantL.buyableType == "gold"));
				newObj.Find("Dia").gameObject.SetActive((realPlantL.buyableType == "dia"));

				// Per-iteration local captured by the click delegates below, so each entry's
				// buttons open the popup for that entry's own data.
				FarmSetting.RealPlantData Value_copy = realPlantL;
				// The Gold and Dia buttons both call OpenBuyPlantPopup, which picks the currency
				// again from buyableType.
				ClickEvent.SetOnClickEvent(newObj.Find("Gold"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyPlantPopup(Value_copy); } );
				ClickEvent.SetOnClickEvent(newObj.Find("Dia"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyPlantPopup(Value_copy); } );

			}
		}

		//////////////////////////////////////////////////
		//牧場列車
		
		if(UserData.Farm_GetTrainLevel() == 0){
			// FirstTrain is a fixed scene object, not a pooled entry. It still takes a slot, so
			// the entries after it move along by one. It is offered only while the train level is
			// 0.
			listCount++;
			// Popup fetched once here and captured both by the list button below and by the
			// popup's own buy handler further down.
			L2_LayoutController popup = L2_LayoutController.GetLayout("Popup_FarmShop_FirstStation");
			// If the farm level meets the level-1 station requirement, the button resets
			// antiDoubleClick and opens the first-station popup with the level-1 station price.
			// Otherwise it opens a notice popup whose OK button only closes it.
			if(UserData.Farm_GetFarmLevel() >= FarmSetting.stationBuyableFarmLevel[1]){
				ClickEvent.SetOnClickEvent( Find("Scroll/FirstTrain/FarmShop_List_ButtonGoldBase") , delegate() { 
					antiDoubleClick = false;
					Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); 
					popup.FindUILabel("Alpha/Contents/Gold/Label").text = string.Format("{0:#,0}", FarmSetting.stationPrice[1]);
					popup.GetComponent<PopupController>().OpenPopup();
				}, UIButtonMessage.Trigger.OnClick );
			}
			else{
				ClickEvent.SetOnClickEvent( Find("Scroll/FirstTrain/FarmShop_List_ButtonGoldBase") , delegate() { 
					Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); 
					L2_LayoutController.GetLayout("Popup_FarmShop_FirstStationNoBuy").GetComponent<PopupController>().OpenPopup();
				}, UIButtonMessage.Trigger.OnClick );
				ClickEvent.SetOnClickEvent( L2_LayoutController.GetLayout("Popup_FarmShop_FirstStationNoBuy").Find("Alpha/Contents/ButtonOK") , delegate() {
					Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f);
					L2_LayoutController.GetLayout("Popup_FarmShop_FirstStationNoBuy").GetComponent<PopupController>().ClosePopup();
				}, UIButtonMessage.Trigger.OnClick );
			}

			// The list button always shows the level-1 station price, whichever branch bound its
			// click.
			FindUILabel("Scroll/FirstTrain/FarmShop_List_ButtonGoldBase/Label").text = string.Format("{0:#,0}", FarmSetting.stationPrice[1]);
			// Placed with the same slot formula as pooled entries. If the Wheat entry took slot 1,
			// FirstTrain takes slot 2 at x -125 on the top row.
			FindTransform("Scroll/FirstTrain").localPosition = new Vector3(nullRow[listCount % layoutNumMax], firstY - (listCount - 1) / layoutNumMax * lineBreak, 0);

			// Buy handler of the first-station popup. It charges the price of the next station
			// level and raises the station level by one. When that reaches 1, it also sets the
			// train restart time to 60 seconds after the current Unix time and the train level to
			// 1, so the next SetImage hides FirstTrain and can show the level rows.
			ClickEvent.SetOnClickEvent( popup.Find("Alpha/Contents/Gold/Button") , delegate() {
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;
				// Not enough gold: the shortage popup is shown and this popup closes with nothing
				// charged, and antiDoubleClick stays true.
				if(!UserData.IsGoldBuyable(FarmSetting.stationPrice[UserData.Farm_GetStationLevel() + 1])){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.GetComponent<PopupController>().ClosePopup();
					return;
				}
				// Gold is charged by passing the negated price to UpGoldCount, whereas the diamond
				// paths go through GentlmanStone.UseStone.
				UserData.UpGoldCount( 0-FarmSetting.stationPrice[UserData.Farm_GetStationLevel() + 1] );
				UserData.Farm_SetStationLevel(UserData.Farm_GetStationLevel() + 1);
				if(UserData.Farm_GetStationLevel () == 1){
					UserData.Farm_SetTrainRestartTime( com.dornetro.unityLibraries.L2.LGS.Time.GetUnixTime() + 60 );
					UserData.Farm_SetTrainLevel(1);
				}
				// The grid is rebuilt before the popup closes, so it already shows the new level
				// when the popup goes away.
				SetImage();
				Sound.PlaySEAutoChannel( Asset.Load("SE_0005_",typeof(AudioClip)) as AudioClip, 1f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip, 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);
				popup.GetComponent<PopupController>().ClosePopup();
			}, UIButtonMessage.Trigger.OnClick );
		}
		else{
			Hide("Scroll/FirstTrain");
		}

		//牧場レベル
		Hide("Scroll/FarmLV");

		//マイショップレベル
		Hide("Scroll/MainShopLV");

		//牧場列車レベル
		if(UserData.Farm_GetStationLevel() >= 3 || UserData.Farm_GetTrainLevel() == 0){
			Hide("Scroll/StationLV");
		}
		else if(UserData.Farm_GetFarmLevel() >= FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1]){

			//レイアウト設置準備
			listCount++;
			// Sprite and label describe the next level. At station level 1 the row shows sprite
			// Station2 and the farm level needed for level 2.
			FindUISprite("Scroll/StationLV/Image").spriteName = "Station" + (UserData.Farm_GetStationLevel() + 1);
			FindUILabel("Scroll/StationLV/Label").text = "牧場LV." + FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1];
			FindUILabel("Scroll/StationLV/FarmShop_List_ButtonGoldBase/Label").text = string.Format("{0:#,0}", FarmSetting.stationPrice[UserData.Farm_GetStationLevel() + 1]);
			// This comparison repeats the branch condition, so in this branch the gold button is
			// always active and the KakuchoDia button always hidden.
			Find("Scroll/StationLV/FarmShop_List_ButtonGoldBase").SetActive((UserData.Farm_GetFarmLevel() >= FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1]));
			Find("Scroll/StationLV/FarmShop_List_ButtonKakuchoDia").SetActive((UserData.Farm_GetFarmLevel() < FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1]));

			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			FindTransform("Scroll/StationLV").localPosition = new Vector3(tempPosX, tempPosY, 0);
			Show("Scroll/StationLV");

			// Both buttons open the same station popup, which decides again between gold and
			// diamonds.
			ClickEvent.SetOnClickEvent( Find("Scroll/StationLV/FarmShop_List_ButtonKakuchoDia") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenStationLevelPopup(); }, UIButtonMessage.Trigger.OnClick );
			ClickEvent.SetOnClickEvent( Find("Scroll/StationLV/FarmShop_List_ButtonGoldBase") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenStationLevelPopup(); }, UIButtonMessage.Trigger.OnClick );
		}
		else{
			Hide("Scroll/StationLV");
		}

		//列車レベル
		if(UserData.Farm_GetTrainLevel() >= 3 || UserData.Farm_GetTrainLevel() == 0){
			Hide("Scroll/TrainLV");
		}
		else if(UserData.Farm_GetFarmLevel() >= FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1]){

			//レイアウト設置準備
			listCount++;
			FindUISprite("Scroll/TrainLV/Image").spriteName = "Train" + (UserData.Farm_GetTrainLevel() + 1);
			FindUILabel("Scroll/TrainLV/Label").text = "牧場LV." + FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1];
			FindUILabel("Scroll/TrainLV/FarmShop_List_ButtonGoldBase/Label").text = string.Format("{0:#,0}", FarmSetting.trainPrice[UserData.Farm_GetTrainLevel() + 1]);
			// Again the level test repeats the branch condition, so only the gold button shows
			// here.
			Find("Scroll/TrainLV/FarmShop_List_ButtonGoldBase").SetActive((UserData.Farm_GetFarmLevel() >= FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1]));
			Find("Scroll/TrainLV/FarmShop_List_ButtonKakuchoDia").SetActive((UserData.Farm_GetFarmLevel() < FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1]));

			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			FindTransform("Scroll/TrainLV").localPosition = new Vector3(tempPosX, tempPosY, 0);
			Show("Scroll/TrainLV");

			ClickEvent.SetOnClickEvent( Find("Scroll/TrainLV/FarmShop_List_ButtonKakuchoDia") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenTrainLevelPopup(); }, UIButtonMessage.Trigger.OnClick );
			ClickEvent.SetOnClickEvent( Find("Scroll/TrainLV/FarmShop_List_ButtonGoldBase") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenTrainLevelPopup(); }, UIButtonMessage.Trigger.OnClick );
		}
		else{
			Hide("Scroll/TrainLV");
		}

		//巨大きのこ牧場
		if(!UserData.Farm_IsBigMashroomEnable(1) && UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[1]){
			//レイアウト設置準備
			listCount++;
			FindUILabel("Scroll/BigMashroom/Label").text = "牧場LV." + BigMashroomSetting.buyableFarmLevel[1];
			FindUILabel("Scroll/BigMashroom/FarmShop_List_ButtonGoldBase/Label").text = string.Format("{0:#,0}", BigMashroomSetting.price[1]);
			// The level test repeats the branch condition, so only the gold button is active in
			// this row.
			Find("Scroll/BigMashroom/FarmShop_List_ButtonGoldBase").SetActive((UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[1]));
			Find("Scroll/BigMashroom/FarmShop_List_ButtonKakuchoDia").SetActive((UserData.Farm_GetFarmLevel() < BigMashroomSetting.buyableFarmLevel[1]));
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			FindTransform("Scroll/BigMashroom").localPosition = new Vector3(tempPosX, tempPosY, 0);
			Show("Scroll/BigMashroom");
			// The argument 1 selects the plot in OpenBigMashroomBuyPopup, which indexes the plot's
			// name, price and currency by it.
			ClickEvent.SetOnClickEvent( Find("Scroll/BigMashroom/FarmShop_List_ButtonKakuchoDia") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBigMashroomBuyPopup(1); }, UIButtonMessage.Trigger.OnClick );
			ClickEvent.SetOnClickEvent( Find("Scroll/BigMashroom/FarmShop_List_ButtonGoldBase") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBigMashroomBuyPopup(1); }, UIButtonMessage.Trigger.OnClick );
		}
		else{
			Hide("Scroll/BigMashroom");
		}

		//巨大たけのこ牧場
		if(!UserData.Farm_IsBigMashroomEnable(2) && UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[2]){
			//レイアウト設置準備
			listCount++;
			FindUILabel("Scroll/BigBambooShoot/Label").text = "牧場LV." + BigMashroomSetting.buyableFarmLevel[2];
			FindUILabel("Scroll/BigBambooShoot/FarmShop_List_ButtonGoldBase/Label").text = string.Format("{0:#,0}", BigMashroomSetting.price[2]);
			Find("Scroll/BigBambooShoot/FarmShop_List_ButtonGoldBase").SetActive((UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[2]));
			Find("Scroll/BigBambooShoot/FarmShop_List_ButtonKakuchoDia").SetActive((UserData.Farm_GetFarmLevel() < BigMashroomSetting.buyableFarmLevel[2]));
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			FindTransform("Scroll/BigBambooShoot").localPosition = new Vector3(tempPosX, tempPosY, 0);
			Show("Scroll/BigBambooShoot");
			ClickEvent.SetOnClickEvent( Find("Scroll/BigBambooShoot/FarmShop_List_ButtonKakuchoDia") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBigMashroomBuyPopup(2); }, UIButtonMessage.Trigger.OnClick );
			ClickEvent.SetOnClickEvent( Find("Scroll/BigBambooShoot/FarmShop_List_ButtonGoldBase") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBigMashroomBuyPopup(2); }, UIButtonMessage.Trigger.OnClick );
		}
		else{
			Hide("Scroll/BigBambooShoot");
		}

		// Shops are split by currency. This loop places only the shops not priced in "dia". A
		// later loop, after the plot 3 row, places the dia ones, so diamond shops end the grid.
		FarmSetting.RealShopData[] realShopDict = FarmSetting.GetShopListForShop();

		//リスト
		foreach(FarmSetting.RealShopData realShopL in realShopDict){
			if(realShopL.buyableType == "dia"){
				continue;
			}
			//新しく作る
			//レイアウト設置準備
			listCount++;
			Transform newObj;
			// Same List_N reuse as in the plant section. Slot numbers keep rising across sections,
			// so each pooled name is used once per build.
			if(chatBase.Find("List_" + listCount)){
				//既にあった
				newObj = chatBase.Find("List_" + listCount);
			}
			else{
				//新しく生成
				newObj = (Instantiate(baseObj) as GameObject).transform;
				newObj.name = "List_" + listCount;
				newObj.parent = chatBase;
				newObj.localScale = new Vector3(1f, 1f, 1f);
			}
			listTFList.Add(newObj);
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			newObj.localPosition = new Vector3(tempPosX, tempPosY, 0);
			newObj.gameObject.SetActive(true);
			
			//表示テスト
			newObj.Find("Icon").GetComponent<UISprite>().spriteName = "FarmShop_ListIcon_Shop";
			newObj.Find("WalkCatBase").gameObject.SetActive(false);
			newObj.Find("Image").GetComponent<UISprite>().spriteName = realShopL.id;
			newObj.Find("Image").gameObject.SetActive(true);
			newObj.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realShopL.price);
			newObj.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realShopL.price);
			
			newObj.Find("Gold").gameObject.SetActive((realShopL.buyableType == "gold"));
			newObj.Find("Dia").gameObject.SetActive((realShopL.buyableType == "dia"));
			
			// Captured per entry, as in the plant section, so each entry's buttons open
			// OpenBuyShopPopup with that entry's own data.
			FarmSetting.RealShopData Value_copy = realShopL;
			ClickEvent.SetOnClickEvent(newObj.Find("Gold"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyShopPopup(Value_copy); } );
			ClickEvent.SetOnClickEvent(newObj.Find("Dia"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyShopPopup(Value_copy); } );
			
		}

		//////////////////////////////////////////////////
		//リスト

		//小麦チョコ以外
		foreach(FarmSetting.RealPlantData realPlantL in realPlantDict){
			// Skips the Wheat number 3 plant already placed in the first section.
			if(realPlantL.id == "Wheat" && realPlantL.number == 3){
				continue;
			}


			//新しく作る
			//レイアウト設置準備
			listCount++;
			Transform newObj;
			if(chatBase.Find("List_" + listCount)){
				//既にあった
				newObj = chatBase.Find("List_" + listCount);
			}
			else{
				//新しく生成
				newObj = (Instantiate(baseObj) as GameObject).transform;
				newObj.name = "List_" + listCount;
				newObj.parent = chatBase;
				newObj.localScale = new Vector3(1f, 1f, 1f);
			}
			listTFList.Add(newObj);
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			newObj.localPosition = new Vector3(tempPosX, tempPosY, 0);
			newObj.gameObject.SetActive(true);

			//表示テスト
			newObj.Find("Icon").GetComponent<UISprite>().spriteName = "FarmShop_ListIcon_Shop";
			newObj.Find("WalkCatBase").gameObject.SetActive(false);
			newObj.Find("Image").GetComponent<UISprite>().spriteName = realPlantL.id;
			newObj.Find("Image").gameObject.SetActive(true);
			newObj.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realPlantL.price);
			newObj.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realPlantL.price);

			newObj.Find("Gold").gameObject.SetActive((realPlantL.buyableType == "gold"));
			newObj.Find("Dia").gameObject.SetActive((realPlantL.buyableType == "dia"));

			FarmSetting.RealPlantData Value_copy = realPlantL;
			ClickEvent.SetOnClickEvent(newObj.Find("Gold"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyPlantPopup(Value_copy); } );
			ClickEvent.SetOnClickEvent(newObj.Find("Dia"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyPlantPopup(Value_copy); } );

		}

		//////////////////////////////////////////////////
		//リスト

		WalkCatSetting.RealWalkCatData[] realWeCatDict = WalkCatSetting.GetWalkCatListForShop();

		//ウォーキングキャット
		foreach(WalkCatSetting.RealWalkCatData realWeCatL in realWeCatDict){

			//新しく作る
			//レイアウト設置準備
			listCount++;
			// Every cat from GetWalkCatListForShop gets a slot, with no filtering in this loop.
			Transform newObj;
			if(chatBase.Find("List_" + listCount)){
				//既にあった
				newObj = chatBase.Find("List_" + listCount);
			}
			else{
				//新しく生成
				newObj = (Instantiate(baseObj) as GameObject).transform;
				newObj.name = "List_" + listCount;
				newObj.parent = chatBase;
				newObj.localScale = new Vector3(1f, 1f, 1f);
			}
			listTFList.Add(newObj);
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			newObj.localPosition = new Vector3(tempPosX, tempPosY, 0);
			newObj.gameObject.SetActive(true);

			//表示テスト
			newObj.Find("Icon").GetComponent<UISprite>().spriteName = "FarmShop_ListIcon_CelebCat";
			// Cat entries show a WalkCatController set up in ShopMode instead of the Image sprite,
			// and use the CelebCat list icon.
			newObj.Find("WalkCatBase").GetComponent<WalkCatController>().ShopMode(realWeCatL);
			newObj.Find("WalkCatBase").gameObject.SetActive(true);
			newObj.Find("Image").gameObject.SetActive(false);
			newObj.Find("Gold/Label").GetComponent<UILabel>().text  = string.Format("{0:#,0}", realWeCatL.price);
			newObj.Find("Dia/Label").GetComponent<UILabel>().text  = string.Format("{0:#,0}", realWeCatL.price);

			newObj.Find("Gold").gameObject.SetActive((realWeCatL.buyableType == "gold"));
			newObj.Find("Dia").gameObject.SetActive((realWeCatL.buyableType == "dia"));

			WalkCatSetting.RealWalkCatData Value_copy = realWeCatL;
			ClickEvent.SetOnClickEvent(newObj.Find("Gold"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyCatPopup(Value_copy); } );
			ClickEvent.SetOnClickEvent(newObj.Find("Dia"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyCatPopup(Value_copy); } );

		}

		//////////////////////////////////////////////////
		//巨大セレブきのこ牧場
		if(!UserData.Farm_IsBigMashroomEnable(3) && UserData.Farm_GetFarmLevel() >= BigMashroomSetting.buyableFarmLevel[3]){
			//レイアウト設置準備
			listCount++;
			// Plot 3 row. Unlike plots 1 and 2, its visible button is chosen by
			// BigMashroomSetting.buyType[3], so it can be priced in diamonds, and the price is
			// written into both button labels.
			FindUILabel("Scroll/BigSerebuMushroom/Label").text = "牧場LV." + BigMashroomSetting.buyableFarmLevel[3];
			FindUILabel("Scroll/BigSerebuMushroom/FarmShop_List_ButtonGoldBase/Label").text = string.Format("{0:#,0}", BigMashroomSetting.price[3]);
			FindUILabel("Scroll/BigSerebuMushroom/FarmShop_List_ButtonKakuchoDia/Label").text = string.Format("{0:#,0}", BigMashroomSetting.price[3]);
			Find("Scroll/BigSerebuMushroom/FarmShop_List_ButtonGoldBase").SetActive((BigMashroomSetting.buyType[3] == "gold"));
			Find("Scroll/BigSerebuMushroom/FarmShop_List_ButtonKakuchoDia").SetActive((BigMashroomSetting.buyType[3] != "gold"));
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			FindTransform("Scroll/BigSerebuMushroom").localPosition = new Vector3(tempPosX, tempPosY, 0);
			Show("Scroll/BigSerebuMushroom");
			ClickEvent.SetOnClickEvent( Find("Scroll/BigSerebuMushroom/FarmShop_List_ButtonKakuchoDia") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBigMashroomBuyPopup(3); }, UIButtonMessage.Trigger.OnClick );
			ClickEvent.SetOnClickEvent( Find("Scroll/BigSerebuMushroom/FarmShop_List_ButtonGoldBase") , delegate() { 	Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBigMashroomBuyPopup(3); }, UIButtonMessage.Trigger.OnClick );
		}
		else{
			Hide("Scroll/BigSerebuMushroom");
		}

		//リスト
		foreach(FarmSetting.RealShopData realShopL in realShopDict){
			// Second pass over the same shop list, this time keeping only the "dia" shops.
			if(realShopL.buyableType != "dia"){
				continue;
			}
			//新しく作る
			//レイアウト設置準備
			listCount++;
			Transform newObj;
			if(chatBase.Find("List_" + listCount)){
				//既にあった
				newObj = chatBase.Find("List_" + listCount);
			}
			else{
				//新しく生成
				newObj = (Instantiate(baseObj) as GameObject).transform;
				newObj.name = "List_" + listCount;
				newObj.parent = chatBase;
				newObj.localScale = new Vector3(1f, 1f, 1f);
			}
			listTFList.Add(newObj);
			//置く位置決める
			float tempPosX = nullRow[listCount % layoutNumMax];
			float tempPosY = firstY - (listCount - 1) / layoutNumMax * lineBreak;
			newObj.localPosition = new Vector3(tempPosX, tempPosY, 0);
			newObj.gameObject.SetActive(true);
			
			//表示テスト
			newObj.Find("Icon").GetComponent<UISprite>().spriteName = "FarmShop_ListIcon_Shop";
			newObj.Find("WalkCatBase").gameObject.SetActive(false);
			newObj.Find("Image").GetComponent<UISprite>().spriteName = realShopL.id;
			newObj.Find("Image").gameObject.SetActive(true);
			newObj.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realShopL.price);
			newObj.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", realShopL.price);
			
			newObj.Find("Gold").gameObject.SetActive((realShopL.buyableType == "gold"));
			newObj.Find("Dia").gameObject.SetActive((realShopL.buyableType == "dia"));
			
			FarmSetting.RealShopData Value_copy = realShopL;
			ClickEvent.SetOnClickEvent(newObj.Find("Gold"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyShopPopup(Value_copy); } );
			ClickEvent.SetOnClickEvent(newObj.Find("Dia"), delegate() { Sound.PlaySEAutoChannel( Asset.Load("SE_ButtonTap",typeof(AudioClip)) as AudioClip, 1f); OpenBuyShopPopup(Value_copy); } );
			
		}
		

	}

	//新アイテム付与
	private void OpenNewItemPopup(){
		// Fills the farm level-up popup with one icon for each unlock at the current farm level,
		// then opens it. Icons from an earlier opening are first gathered into a list and then
		// destroyed.
		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmLvUp").GetComponent<PopupController>();

		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmLvUp").FindTransform("Alpha/Contents");

		//前回のを削除
		int childCount = popupTF.Find("NewItemParent").childCount;
		List<GameObject> childList = new List<GameObject>();
		for(int i = 0; i < childCount; i++){
			childList.Add(popupTF.Find("NewItemParent").GetChild(i).gameObject);
		}
		foreach(GameObject childL in childList){
			Destroy(childL);
		}

		GameObject baseObj = popupTF.Find("NewItemBase").gameObject;
		baseObj.SetActive(false);
		List<Transform> newItemList = new List<Transform>();

		//牧場列車
		if(FarmSetting.trainBuyableFarmLevel.ContainsValue(UserData.Farm_GetFarmLevel())){
			foreach(KeyValuePair<int, int> trainBuyableFarmLevelL in FarmSetting.trainBuyableFarmLevel){
				if(trainBuyableFarmLevelL.Value != UserData.Farm_GetFarmLevel()){
					continue;
				}
				GameObject newItemOBJ = (Instantiate(baseObj) as GameObject);
				Transform newItemTF = newItemOBJ.transform;
				newItemTF.parent = popupTF.Find("NewItemParent");
				newItemTF.localScale = new Vector3(1f, 1f, 1f);
				newItemTF.Find("WalkCatBase").gameObject.SetActive(false);
				newItemTF.Find("Label").gameObject.SetActive(false);
				newItemTF.Find("Icon").GetComponent<UISprite>().spriteName = "Train" + trainBuyableFarmLevelL.Key;
				newItemTF.gameObject.SetActive(true);
				newItemList.Add(newItemTF);
				break;
			}
		}

		//牧場列車
		if(FarmSetting.stationBuyableFarmLevel.ContainsValue(UserData.Farm_GetFarmLevel())){
			// Same for the station, using stationBuyableFarmLevel keys for StationN sprites.
			foreach(KeyValuePair<int, int> farmStationBuyableLevelL in FarmSetting.stationBuyableFarmLevel){
				if(farmStationBuyableLevelL.Value != UserData.Farm_GetFarmLevel()){
					continue;
				}
				GameObject newItemOBJ = (Instantiate(baseObj) as GameObject);
				Transform newItemTF = newItemOBJ.transform;
				newItemTF.parent = popupTF.Find("NewItemParent");
				newItemTF.localScale = new Vector3(1f, 1f, 1f);
				newItemTF.Find("WalkCatBase").gameObject.SetActive(false);
				newItemTF.Find("Label").gameObject.SetActive(false);
				newItemTF.Find("Icon").GetComponent<UISprite>().spriteName = "Station" + farmStationBuyableLevelL.Key;
				newItemTF.gameObject.SetActive(true);
				newItemList.Add(newItemTF);
				break;
			}
		}

		//巨大きのこ
		if(BigMashroomSetting.buyableFarmLevel.ContainsValue(UserData.Farm_GetFarmLevel())){
			// Big plots get a text label instead of an icon, and at most one is added even when
			// several plots share this farm level.
			foreach(KeyValuePair<int, int> bigMushroomLevelL in BigMashroomSetting.buyableFarmLevel){
				if(bigMushroomLevelL.Value != UserData.Farm_GetFarmLevel()){
					continue;
				}
				GameObject newItemOBJ = (Instantiate(baseObj) as GameObject);
				Transform newItemTF = newItemOBJ.transform;
				newItemTF.parent = popupTF.Find("NewItemParent");
				newItemTF.localScale = new Vector3(1f, 1f, 1f);
				newItemTF.Find("WalkCatBase").gameObject.SetActive(false);
				newItemTF.Find("Label").GetComponent<UILabel>().text = "巨大きのこ";
				newItemTF.Find("Icon").gameObject.SetActive(false);
				newItemTF.gameObject.SetActive(true);
				newItemList.Add(newItemTF);
				break;
			}
		}

		//ウォーキングキャット
		string[] newCat = WalkCatSetting.GetNewCatAtFarmLevel(UserData.Farm_GetFarmLevel());
		foreach(string newCatL in newCat){
			GameObject newItemOBJ = (Instantiate(baseObj) as GameObject);
			Transform newItemTF = newItemOBJ.transform;
			newItemTF.parent = popupTF.Find("NewItemParent");
			newItemTF.localScale = new Vector3(1f, 1f, 1f);
			
			//形
			newItemTF.Find("WalkCatBase").GetComponent<WalkCatController>().ShopMode(WalkCatSetting.GetRealWalkCatData(newCatL));
			newItemTF.Find("WalkCatBase").gameObject.SetActive(true);
			newItemTF.Find("Label").gameObject.SetActive(false);
			newItemTF.Find("Icon").gameObject.SetActive(false);

			newItemTF.gameObject.SetActive(true);
			newItemList.Add(newItemTF);
		}

		//ショップ

		string[] newShop = FarmSetting.GetNewShopAtFarmLevel(UserData.Farm_GetFarmLevel());
		// Each new shop id is also used as its sprite name.
		foreach(string newShopL in newShop){
			GameObject newItemOBJ = (Instantiate(baseObj) as GameObject);
			Transform newItemTF = newItemOBJ.transform;
			newItemTF.parent = popupTF.Find("NewItemParent");
			newItemTF.localScale = new Vector3(1f, 1f, 1f);
			
			//形
			newItemTF.Find("WalkCatBase").gameObject.SetActive(false);
			newItemTF.Find("Label").gameObject.SetActive(false);
			newItemTF.Find("Icon").GetComponent<UISprite>().spriteName = newShopL;

			newItemTF.gameObject.SetActive(true);
			newItemList.Add(newItemTF);
		}

		//小麦チョコ
		Dictionary<string, int> plant = FarmSetting.GetNewPlantAtFarmLevel(UserData.Farm_GetFarmLevel());
		foreach(KeyValuePair<string, int> plantL in plant){
			GameObject newItemOBJ = (Instantiate(baseObj) as GameObject);
			Transform newItemTF = newItemOBJ.transform;
			newItemTF.parent = popupTF.Find("NewItemParent");
			newItemTF.localScale = new Vector3(1f, 1f, 1f);
			
			//形
			newItemTF.Find("WalkCatBase").gameObject.SetActive(false);
			newItemTF.Find("Label").GetComponent<UILabel>().text = "×" + plantL.Value;
			newItemTF.Find("Icon").GetComponent<UISprite>().spriteName = plantL.Key;
			
			newItemTF.gameObject.SetActive(true);
			newItemList.Add(newItemTF);
		}

		//座標だし
		switch(newItemList.Count){
		case 1:
			newItemList[0].localPosition = new Vector3(  0f, 30f, 0f );
			break;
		case 2:
			newItemList[0].localPosition = new Vector3(-100f, 30f, 0f );
			newItemList[1].localPosition = new Vector3( 100f, 30f, 0f );
			break;
		case 3:
			newItemList[0].localPosition = new Vector3(-170f, 30f, 0f );
			newItemList[1].localPosition = new Vector3(   0f, 30f, 0f );
			newItemList[2].localPosition = new Vector3( 170f, 30f, 0f );
			break;
		case 4:
			newItemList[0].localPosition = new Vector3(-240f, 30f, 0f );
			newItemList[1].localPosition = new Vector3( -80f, 30f, 0f );
			newItemList[2].localPosition = new Vector3(  80f, 30f, 0f );
			newItemList[3].localPosition = new Vector3( 240f, 30f, 0f );
			break;
		case 5:
			newItemList[0].localPosition = new Vector3( -170f, 87f, 0f );
			newItemList[1].localPosition = new Vector3(    0f, 87f, 0f );
			newItemList[2].localPosition = new Vector3(  170f, 87f, 0f );
			newItemList[3].localPosition = new Vector3( -100f, -73f, 0f );
			newItemList[4].localPosition = new Vector3(  100f, -73f, 0f );

			break;
		case 6:
			newItemList[0].localPosition = new Vector3( -170f, 87f, 0f );
			newItemList[1].localPosition = new Vector3(    0f, 87f, 0f );
			newItemList[2].localPosition = new Vector3(  170f, 87f, 0f );
			newItemList[3].localPosition = new Vector3( -170f, -73f, 0f );
			newItemList[4].localPosition = new Vector3(    0f, -73f, 0f );
			newItemList[5].localPosition = new Vector3(  170f, -73f, 0f );

			break;
		case 7:
			newItemList[0].localPosition = new Vector3( -240f, 87f, 0f );
			newItemList[1].localPosition = new Vector3(  -80f, 87f, 0f );
			newItemList[2].localPosition = new Vector3(   80f, 87f, 0f );
			newItemList[3].localPosition = new Vector3(  240f, 87f, 0f );
			newItemList[4].localPosition = new Vector3( -170f, -73f, 0f );
			newItemList[5].localPosition = new Vector3(    0f, -73f, 0f );
			newItemList[6].localPosition = new Vector3(  170f, -73f, 0f );

			break;
		case 8:
			newItemList[0].localPosition = new Vector3( -240f, 87f, 0f );
			newItemList[1].localPosition = new Vector3(  -80f, 87f, 0f );
			newItemList[2].localPosition = new Vector3(   80f, 87f, 0f );
			newItemList[3].localPosition = new Vector3(  240f, 87f, 0f );
			newItemList[4].localPosition = new Vector3( -240f, -73f, 0f );
			newItemList[5].localPosition = new Vector3(  -80f, -73f, 0f );
			newItemList[6].localPosition = new Vector3(   80f, -73f, 0f );
			newItemList[7].localPosition = new Vector3(  240f, -73f, 0f );
			break;
		}

		// The OK button only closes the popup.
		ClickEvent.SetOnClickEvent( popupTF.Find("FarmLvUpPopup_ButtonOK") , delegate() { popup.ClosePopup(); } );
		
		popup.OpenPopup();
	}

	//マイショップレベル
	private void OpenMainShopLevelPopup(){
		// Opens the main-shop upgrade popup for the next level and clears antiDoubleClick so its
		// buy button accepts one tap. At main-shop level 3 or above it returns without opening
		// anything.
		antiDoubleClick = false;

		if(UserData.Farm_GetMainShopLevel () >= 3){
			return;
		}
		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_MainShop").GetComponent<PopupController>();

		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_MainShop").FindTransform("Alpha/Contents");

		popupTF.Find("ShopImage").GetComponent<UISprite>().spriteName = "MainShop" + (UserData.Farm_GetMainShopLevel() + 1);

		// If the farm level meets mainShopBuyableFarmLevel for the next level, the popup offers
		// the gold price from mainShopPrice. Otherwise the diamond panel shows the required farm
		// level and the current diamonds, and its button upgrades for the fixed
		// mainShopLevelUpDiaPrice whatever the level.
		if(UserData.Farm_GetFarmLevel() >= FarmSetting.mainShopBuyableFarmLevel[UserData.Farm_GetMainShopLevel() + 1]){
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", FarmSetting.mainShopPrice[UserData.Farm_GetMainShopLevel() + 1]);
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;
				
				// The price is read again at tap time, from the level current at that moment.
				if(!UserData.IsGoldBuyable(FarmSetting.mainShopPrice[UserData.Farm_GetMainShopLevel() + 1])){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				UserData.UpGoldCount( 0-FarmSetting.mainShopPrice[UserData.Farm_GetMainShopLevel() + 1] );
				
				UserData.Farm_SetMainShopLevel(UserData.Farm_GetMainShopLevel() + 1);
				SetImage();
				
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);
				
				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = "牧場LV." + FarmSetting.mainShopBuyableFarmLevel[UserData.Farm_GetMainShopLevel() + 1];
			popupTF.Find("Dia/Now").GetComponent<UILabel>().text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
			
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				MainShopLevelUpDia();
			} );
		}
		
		popup.OpenPopup();
	}

	private void MainShopLevelUpDia(){
		// With too few diamonds this shows the shortage popup and returns with antiDoubleClick
		// still set, so the button does nothing until the popup is opened again.
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		if(!GentlmanStone.IsBuyable(mainShopLevelUpDiaPrice)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		// The retry action clears antiDoubleClick first, because this method's own guard would
		// otherwise return at once.
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			MainShopLevelUpDia();
		};
		GlobalLayoutController.ViewConnecting();
		// Success applies the level, rebuilds the grid, hides the connecting indicator and closes
		// the popup. Failure shows the server error screen, from which serverErrorRetryAction can
		// rerun the purchase. The last argument is a tag string passed along with the spend.
		GentlmanStone.UseStone(mainShopLevelUpDiaPrice, delegate() {
			UserData.Farm_SetMainShopLevel(UserData.Farm_GetMainShopLevel() + 1);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_MainShop").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "MainShopLevelUp");
	}

	//牧場列車レベル
	private void OpenStationLevelPopup(){
		// Fills the shared Popup_FarmShop_Station layout with station content for the next level.
		// OpenTrainLevelPopup reuses the same layout, so the title and image are set again on
		// every call.
		antiDoubleClick = false;
		if(UserData.Farm_GetStationLevel () >= 3){
			return;
		}
		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_Station").GetComponent<PopupController>();
		
		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_Station").FindTransform("Alpha/Contents");

		popupTF.Find("Title").GetComponent<UISprite>().spriteName = "FarmShop_Popup_StationImage1";
		popupTF.Find("StationImage").GetComponent<UISprite>().spriteName = "Station" + (UserData.Farm_GetStationLevel() + 1);
		// Bonus text comes from stationBonus for the next level. The arrival-time label is always
		// built from 0, and the diamond panel copies both texts from the gold panel.
		popupTF.Find("Gold/Gold").GetComponent<UILabel>().text = "牧場収入" + FarmSetting.stationBonus[UserData.Farm_GetStationLevel() + 1] + "%UP";
		popupTF.Find("Gold/Time").GetComponent<UILabel>().text = 0 + "時間で到着";
		popupTF.Find("Dia/Gold").GetComponent<UILabel>().text = popupTF.Find("Gold/Gold").GetComponent<UILabel>().text;
		popupTF.Find("Dia/Time").GetComponent<UILabel>().text = popupTF.Find("Gold/Time").GetComponent<UILabel>().text;
		
		// A met farm-level requirement gives the gold price from stationPrice; otherwise the
		// diamond panel is used, at the fixed stationLevelUpDiaPrice.
		if(UserData.Farm_GetFarmLevel() >= FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1]){
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", FarmSetting.stationPrice[UserData.Farm_GetStationLevel() + 1]);
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);
			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;
				if(!UserData.IsGoldBuyable(FarmSetting.stationPrice[UserData.Farm_GetStationLevel() + 1])){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				UserData.UpGoldCount( 0-FarmSetting.stationPrice[UserData.Farm_GetStationLevel() + 1] );
				
				UserData.Farm_SetStationLevel(UserData.Farm_GetStationLevel() + 1);
				// When this purchase takes the station from 0 to 1, the train is set to level 1
				// with a restart time 86400 seconds after now. The first-station popup in SetImage
				// uses 60 seconds instead.
				if(UserData.Farm_GetStationLevel () == 1){
					UserData.Farm_SetTrainRestartTime( com.dornetro.unityLibraries.L2.LGS.Time.GetUnixTime() + 86400 );
					UserData.Farm_SetTrainLevel(1);
				}
				SetImage();
				Sound.PlaySEAutoChannel( Asset.Load("SE_0005_",typeof(AudioClip)) as AudioClip , 1f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);

				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = "牧場LV." + FarmSetting.stationBuyableFarmLevel[UserData.Farm_GetStationLevel() + 1];
			popupTF.Find("Dia/Now").GetComponent<UILabel>().text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
			
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				StationLevelUpDia();
			} );
		}
		
		popup.OpenPopup();
	}

	/// <summary>
	/// Same flow as MainShopLevelUpDia, using stationLevelUpDiaPrice and the tag StationLevelUp.
	/// Its success callback only raises the station level by one.
	/// </summary>
	private void StationLevelUpDia(){
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		if(!GentlmanStone.IsBuyable(stationLevelUpDiaPrice)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			StationLevelUpDia();
		};
		GlobalLayoutController.ViewConnecting();
		GentlmanStone.UseStone(stationLevelUpDiaPrice, delegate() {
			UserData.Farm_SetStationLevel(UserData.Farm_GetStationLevel() + 1);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_0005_",typeof(AudioClip)) as AudioClip , 1f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_Station").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "StationLevelUp");
	}

	//列車レベル
	private void OpenTrainLevelPopup(){
		// Train version of OpenStationLevelPopup on the same layout: title
		// FarmShop_Popup_TrainImage1, image TrainN for the next level, bonus from trainBonus, and
		// price and requirement from the train tables.
		antiDoubleClick = false;
		if(UserData.Farm_GetTrainLevel () >= 3){
			return;
		}
		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_Station").GetComponent<PopupController>();
		
		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_Station").FindTransform("Alpha/Contents");
		
		popupTF.Find("Title").GetComponent<UISprite>().spriteName = "FarmShop_Popup_TrainImage1";
		popupTF.Find("StationImage").GetComponent<UISprite>().spriteName = "Train" + (UserData.Farm_GetTrainLevel() + 1);
		popupTF.Find("Gold/Gold").GetComponent<UILabel>().text = "牧場収入" + FarmSetting.trainBonus[UserData.Farm_GetTrainLevel() + 1] + "%UP";
		popupTF.Find("Gold/Time").GetComponent<UILabel>().text = 0 + "時間で到着";
		popupTF.Find("Dia/Gold").GetComponent<UILabel>().text = popupTF.Find("Gold/Gold").GetComponent<UILabel>().text;
		popupTF.Find("Dia/Time").GetComponent<UILabel>().text = popupTF.Find("Gold/Time").GetComponent<UILabel>().text;
		
		if(UserData.Farm_GetFarmLevel() >= FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1]){
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", FarmSetting.trainPrice[UserData.Farm_GetTrainLevel() + 1]);
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);
			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;
				if(!UserData.IsGoldBuyable(FarmSetting.trainPrice[UserData.Farm_GetTrainLevel() + 1])){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				// Gold is charged with the negated trainPrice for the next level, read at tap
				// time.
				UserData.UpGoldCount( 0-FarmSetting.trainPrice[UserData.Farm_GetTrainLevel() + 1] );
				
				UserData.Farm_SetTrainLevel(UserData.Farm_GetTrainLevel() + 1);
				SetImage();
				Sound.PlaySEAutoChannel( Asset.Load("SE_0005_",typeof(AudioClip)) as AudioClip , 1f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);
				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = "牧場LV." + FarmSetting.trainBuyableFarmLevel[UserData.Farm_GetTrainLevel() + 1];
			popupTF.Find("Dia/Now").GetComponent<UILabel>().text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
			
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				TrainLevelUpDia();
			} );
		}
		
		popup.OpenPopup();
	}
	
	/// <summary>
	/// Same flow as StationLevelUpDia, using trainLevelUpDiaPrice and the tag TrainLevelUp. On
	/// success it closes Popup_FarmShop_Station, because train upgrades share that layout.
	/// </summary>
	private void TrainLevelUpDia(){
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		if(!GentlmanStone.IsBuyable(trainLevelUpDiaPrice)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			TrainLevelUpDia();
		};
		GlobalLayoutController.ViewConnecting();
		GentlmanStone.UseStone(trainLevelUpDiaPrice, delegate() {
			UserData.Farm_SetTrainLevel(UserData.Farm_GetTrainLevel() + 1);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_0005_",typeof(AudioClip)) as AudioClip , 1f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_Station").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "TrainLevelUp");
	}

	//巨大きのこを買う確認
	private void OpenBigMashroomBuyPopup(int bigMushroomNumber){
		// Plot number 1, 2 or 3 picks the image and name; any other number leaves whatever the
		// popup last showed. The currency comes from buyType for that plot: "gold" gives a gold
		// purchase, and any other value gives a diamond panel with the required farm level, the
		// current diamonds and the price on the button.
		antiDoubleClick = false;

		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_BigMashroom").GetComponent<PopupController>();

		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_BigMashroom").FindTransform("Alpha/Contents");

		//イメージと名前
		if(bigMushroomNumber == 1){
			popupTF.Find("Image").gameObject.SetActive(true);
			popupTF.Find("Image").GetComponent<UISprite>().spriteName = "BigMushroom";
			popupTF.Find("Name").GetComponent<UILabel>().text = "巨大きのこ牧場";
		}
		else if(bigMushroomNumber == 2){
			popupTF.Find("Image").gameObject.SetActive(true);
			popupTF.Find("Image").GetComponent<UISprite>().spriteName = "BigBambooShoot";
			popupTF.Find("Name").GetComponent<UILabel>().text = "巨大たけのこ牧場";
		}
		else if(bigMushroomNumber == 3){
			popupTF.Find("Image").gameObject.SetActive(true);
			popupTF.Find("Image").GetComponent<UISprite>().spriteName = "BigSerebuMushroom";
			popupTF.Find("Name").GetComponent<UILabel>().text = "巨大セレブきのこ牧場";
		}

		if(BigMashroomSetting.buyType[bigMushroomNumber] == "gold"){
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", BigMashroomSetting.price[bigMushroomNumber]);
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);

			// The handler captures bigMushroomNumber, so it buys the plot this popup was opened
			// for.
			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;

				if(!UserData.IsGoldBuyable(BigMashroomSetting.price[bigMushroomNumber])){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				UserData.UpGoldCount( 0-BigMashroomSetting.price[bigMushroomNumber] );

				// Setting the enable flag is the purchase itself; SetImage then re-checks
				// Farm_IsBigMashroomEnable for the plot rows.
				UserData.Farm_SetBigMashroomEnable(bigMushroomNumber, true);
				SetImage();

				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);

				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = "牧場LV." + BigMashroomSetting.buyableFarmLevel[bigMushroomNumber];
			popupTF.Find("Dia/Now").GetComponent<UILabel>().text = string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";
			popupTF.Find("Dia/Button/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", BigMashroomSetting.price[bigMushroomNumber]);
			
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				BigMashroomBuyDia(bigMushroomNumber);
			} );
		}

		popup.OpenPopup();
	}

	/// <summary>
	/// Unlike the level-up diamond methods, the price comes from BigMashroomSetting.price for the
	/// plot, not from a fixed field. The tag includes the plot number, e.g. BigMashroom3.
	/// </summary>
	private void BigMashroomBuyDia(int bigMushroomNumber){
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		int stonePrice = BigMashroomSetting.price[bigMushroomNumber];
		if(!GentlmanStone.IsBuyable(stonePrice)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			BigMashroomBuyDia(bigMushroomNumber);
		};
		GlobalLayoutController.ViewConnecting();
		GentlmanStone.UseStone(stonePrice, delegate() {
			UserData.Farm_SetBigMashroomEnable(bigMushroomNumber, true);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_BigMashroom").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "BigMashroom" + bigMushroomNumber);
	}

	//ウォーキングキャットを買う確認
	private void OpenBuyCatPopup(WalkCatSetting.RealWalkCatData Value){
		antiDoubleClick = false;

		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirmCat").GetComponent<PopupController>();

		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirmCat").FindTransform("Alpha/Contents");

		// Replaces the popup's alphaSpriteRenderers with a new list holding only the cat image and
		// shadow renderers, so the list has exactly these two after every opening.
		popup.alphaSpriteRenderers = new List<SpriteRenderer>();
		popup.alphaSpriteRenderers.Add(popupTF.Find( "WalkCatBase/CatImage").GetComponent<SpriteRenderer>());
		popup.alphaSpriteRenderers.Add(popupTF.Find( "WalkCatBase/Shadow").GetComponent<SpriteRenderer>());

		//キャラ
		popupTF.Find("WalkCatBase").GetComponent<WalkCatController>().ShopMode(Value);
		popupTF.Find("WalkCatBase").gameObject.SetActive(true);
		
		//説明？
		popupTF.Find("Name").GetComponent<UILabel>().text = Value.name;

		// A buyableType of "gold" gives a gold purchase that sets the cat's flag through
		// Farm_SetWalkCatFlag. Any other value gives the diamond panel, with the current diamond
		// count after 現在.
		if(Value.buyableType == "gold"){
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", Value.price);

			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;

				if(!UserData.IsGoldBuyable(Value.price)){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				UserData.UpGoldCount( 0-Value.price );

				UserData.Farm_SetWalkCatFlag(Value.id, true);
				SetImage();

				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);
				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", Value.price);
			popupTF.Find("Dia/NowDia").GetComponent<UILabel>().text = "現在：" + string.Format("{0:#,0}", GentlmanStone.currentStoneCount) + "ダイヤ";

			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				BuyDiaWalkCat(Value);
			} );
		}

		popup.OpenPopup();
		
	}

	//ウォーキングキャットを買う
	private void BuyDiaWalkCat(WalkCatSetting.RealWalkCatData Value){
		// Same guard, retry and connecting flow as the other diamond methods. The price is cast to
		// int for both the balance check and the spend, and the tag is BuyWalkCat with the cat id
		// as detail.
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		if(!GentlmanStone.IsBuyable((int)Value.price)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			BuyDiaWalkCat(Value);
		};
		GlobalLayoutController.ViewConnecting();
		GentlmanStone.UseStone((int)Value.price, delegate() {
			UserData.Farm_SetWalkCatFlag(Value.id, true);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirmCat").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "BuyWalkCat", Value.id);
	}

	//小麦を買う確認
	private void OpenBuyPlantPopup(FarmSetting.RealPlantData Value){
		// Plant confirmation on Popup_FarmShop_BuyConfirm, the layout OpenBuyShopPopup also uses.
		// The name, text, gold line and both images, which the shop popup changes too, are
		// therefore set again here.
		antiDoubleClick = false;
		
		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").GetComponent<PopupController>();
		
		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").FindTransform("Alpha/Contents");

		//キャラ
		popupTF.Find("WalkCatBase").gameObject.SetActive(false);
		popupTF.Find("Image").gameObject.SetActive(true);
		popupTF.Find("Image").GetComponent<UISprite>().spriteName = Value.id;

		//説明？
		popupTF.Find("Name").GetComponent<UILabel>().text = Value.name;
		// Grow times under 60 are shown in seconds; longer ones in whole minutes, truncated, so
		// 150 shows as 2分.
		if(Value.growFinishTime < 60){
			popupTF.Find("Text").GetComponent<UILabel>().text = Value.growFinishTime + "秒で収穫可能";
		}
		else{
			popupTF.Find("Text").GetComponent<UILabel>().text = (int)(Value.growFinishTime / 60) + "分で収穫可能";
		}
		popupTF.Find("GetGold").GetComponent<UILabel>().text = "";

		// Shows PopupImage1 at x 120 and moves Text to (-100, -63); the shop popup hides both
		// images instead.
		popupTF.Find("FarmShop_PopupImage1").gameObject.SetActive(true);
		popupTF.Find("FarmShop_PopupImage2").gameObject.SetActive(false);
		popupTF.Find("FarmShop_PopupImage1").localPosition = new Vector3(120f, 0f, 0f);
		popupTF.Find("Text").localPosition = new Vector3(-100f, -63f, 0f);
		
		if(Value.buyableType == "gold"){
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", Value.price);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;
				
				if(!UserData.IsGoldBuyable(Value.price)){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				UserData.UpGoldCount( 0-Value.price );
				
				// The purchase sets the plant's level to 1 for its id and number.
				UserData.Farm_SetPlantLevel(Value.id, Value.number, 1);
				SetImage();
				
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);
				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", Value.price);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				BuyDiaPlant(Value);
			} );
		}
		
		popup.OpenPopup();
		
	}

	/// <summary>
	/// Diamond plant purchase with the usual guard, retry and connecting flow. The tag is BuyPlant
	/// with the detail id_number, e.g. Wheat_3.
	/// </summary>
	private void BuyDiaPlant(FarmSetting.RealPlantData Value){
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		if(!GentlmanStone.IsBuyable((int)Value.price)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			BuyDiaPlant(Value);
		};
		GlobalLayoutController.ViewConnecting();
		GentlmanStone.UseStone((int)Value.price, delegate() {
			UserData.Farm_SetPlantLevel(Value.id, Value.number, 1);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "BuyPlant", Value.id + "_" + Value.number);
	}
	//ショップを買う確認
	private void OpenBuyShopPopup(FarmSetting.RealShopData Value){
		// Shop confirmation on the same popup as plant purchases, with the grow text, gold line
		// and both images cleared. A purchase sets the shop's level to 1.
		antiDoubleClick = false;
		
		PopupController popup = L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").GetComponent<PopupController>();
		
		Transform popupTF = L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").FindTransform("Alpha/Contents");

		//キャラ
		popupTF.Find("WalkCatBase").gameObject.SetActive(false);
		popupTF.Find("Image").gameObject.SetActive(true);
		popupTF.Find("Image").GetComponent<UISprite>().spriteName = Value.id;

		//説明？
		popupTF.Find("Name").GetComponent<UILabel>().text = Value.name;
		popupTF.Find("Text").GetComponent<UILabel>().text = "";
		popupTF.Find("GetGold").GetComponent<UILabel>().text = "";
		
		popupTF.Find("FarmShop_PopupImage1").gameObject.SetActive(false);
		popupTF.Find("FarmShop_PopupImage2").gameObject.SetActive(false);

		if(Value.buyableType == "gold"){
			popupTF.Find("Gold").gameObject.SetActive(true);
			popupTF.Find("Dia").gameObject.SetActive(false);
			popupTF.Find("Gold/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", Value.price);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Gold/Button") , delegate() { 
				if(antiDoubleClick){
					return;
				}
				antiDoubleClick = true;
				
				if(!UserData.IsGoldBuyable(Value.price)){
					GlobalLayoutController.ViewGoldTarinaiPopup();
					popup.ClosePopup();
					return;
				}
				UserData.UpGoldCount( 0-Value.price );
				
				UserData.Farm_SetShopLevel(Value.id, 1);
				SetImage();
				
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
				Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip, 0.7f);
				popup.ClosePopup();
			} );
		}
		else{
			popupTF.Find("Gold").gameObject.SetActive(false);
			popupTF.Find("Dia").gameObject.SetActive(true);
			popupTF.Find("Dia/Label").GetComponent<UILabel>().text = string.Format("{0:#,0}", Value.price);
			
			ClickEvent.SetOnClickEvent( popupTF.Find("Dia/Button") , delegate() {
				BuyDiaShop(Value);
			} );
		}
		
		popup.OpenPopup();
		
	}
	
	/// <summary>
	/// Same diamond flow as BuyDiaPlant; the tag is BuyPlant with the shop id alone as detail.
	/// </summary>
	private void BuyDiaShop(FarmSetting.RealShopData Value){
		if(antiDoubleClick){
			return;
		}
		antiDoubleClick = true;
		if(!GentlmanStone.IsBuyable((int)Value.price)){
			GlobalLayoutController.ViewDiaTarinaiPopup();
			return;
		}
		GlobalLayoutController.serverErrorRetryAction = delegate() {
			antiDoubleClick = false;
			BuyDiaShop(Value);
		};
		GlobalLayoutController.ViewConnecting();
		GentlmanStone.UseStone((int)Value.price, delegate() {
			UserData.Farm_SetShopLevel(Value.id, 1);
			SetImage();
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_fukatu",typeof(AudioClip)) as AudioClip , 0.7f);
			Sound.PlaySEAutoChannel( Asset.Load("SE_okaiage_charlotte",typeof(AudioClip)) as AudioClip , 0.7f);
			GlobalLayoutController.HideConnecting();
			L2_LayoutController.GetLayout("Popup_FarmShop_BuyConfirm").GetComponent<PopupController>().ClosePopup();
		}, delegate() {
			GlobalLayoutController.ViewServerError();
		}, "BuyPlant", Value.id);
	}

	//////////////////////////////////////////////////
	//表示用処理

	//リスト表示確認(見えなくなったらfalseに)
	private void ListPositionActive(){

		// Counts down by frame time and does any work only once the timer reaches 0. The first
		// check waits the field's initial 0.2 seconds, and each later one about 0.1 seconds.
		listPositionActiveCheckWait -= Time.deltaTime;
		if(listPositionActiveCheckWait > 0){
			return;
		}
		listPositionActiveCheckWait = 0.1f;

		int listLooper = 0;

		foreach(Transform listTFListL in listTFList){
			listLooper++;
			// The last entry in listTFList is skipped and keeps whatever active state SetImage
			// gave it.
			if(listLooper == listTFList.Count){
				continue;
			}

			// An entry is shown only while its y plus the scroll offset lies strictly between
			// -1400 and 800. At y -1000 with the scroll at 300 the sum is -700, so it shows; at y
			// -1500 with the scroll at 0 it is hidden.
			if(listTFListL.localPosition.y + scrollTF.localPosition.y < 800 && listTFListL.localPosition.y + scrollTF.localPosition.y > -1400){
				listTFListL.gameObject.SetActive(true);
			}
			else{
				listTFListL.gameObject.SetActive(false);

			}
		}
	}

}
