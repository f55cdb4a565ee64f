/*
 * Lists one station's properties in a single column, each row showing its level, cost, earnings
 * and bonus, and lets the player buy or upgrade with medals. It reads stationName and
 * propertyList, which Layout_PropertyArea sets before switching here. SetImage redraws the header
 * and every row, SetListImage fills one row and wires its confirmation popup, and a confirmed
 * purchase spends medals, raises the stored level and calls SetImage again. kaishimeFlag records
 * whether every property is owned. When a redraw turns it from false to true, a staged bonus
 * overlay plays, and its OK button brings back the music that was playing before.
 */
using UnityEngine;
using System.Collections.Generic;
using l2 = com.dornetro.unityLibraries.L2;

public class Layout_PropertyList : L2_LayoutController
{
	public static string stationName;
	public static PropertySetting.PropertySettingBase[] propertyList;

	/// <summary>
	/// After SetImage this is true only if no row had level 0, because SetListImage clears it for
	/// each unowned row.
	/// </summary>
	bool kaishimeFlag;
	/// <summary>
	/// Holds the kaishimeFlag value from the previous redraw. The bonus overlay opens only when the
	/// value changes from false to true.
	/// </summary>
	private bool beforKaishimeFlag = true;

	/// <summary>
	/// The music and volume playing before the fanfare are saved here and restored by the OK
	/// button.
	/// </summary>
	private AudioClip beforBGM;
	private float beforBGMVolume;

	/// <summary>
	/// 初期化イベント
	/// </summary>
	public override void Initialize()
	{
		//戻るボタン
		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyShop_ButtonBack"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
			l2.Control.ChangeLayout("Layout_PropertyArea");
		},UIButtonMessage.Trigger.OnClick);

		//ごほうびボタン
		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyList_ButtonBonus"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
			Layout_GotBonusList.backSceneName = Application.loadedLevelName;
			Layout_GotBonusList.backLayoutName = name;		
			l2.Control.ChangeScene("FarmScene","Layout_GotBonusList");
		},UIButtonMessage.Trigger.OnClick);

		//ヘルプボタン
		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyList_Hatena1"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));
			GetLayout("Popup_PropertyListHelp1").GetComponent<PopupController> ().OpenPopup ();
		},UIButtonMessage.Trigger.OnClick);

		//ヘルプボタン
		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyList_Hatena2"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));
			GetLayout("Popup_PropertyListHelp2").GetComponent<PopupController> ().OpenPopup ();
		},UIButtonMessage.Trigger.OnClick);

		//ヘルプボタン
		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyList_Hatena3"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));
			GetLayout("Popup_PropertyListHelp3").GetComponent<PopupController> ().OpenPopup ();
		},UIButtonMessage.Trigger.OnClick);

		//開始めボーナスOKボタン
		l2.ClickEvent.SetOnClickEvent(Find("KaishimeBonus/KaishimeBonus_ButtonOK"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));
			// OK closes the overlay and resumes the music that OpenKaishimeBonusWindow stopped, at
			// its saved volume.
			Hide("KaishimeBonus");

			var bgmVolume = beforBGMVolume;
			l2.Sound.PlayBGM(beforBGM, true, bgmVolume);
		},UIButtonMessage.Trigger.OnClick);


	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		Hide("KaishimeBonus");		

		// Reset to true so that opening a station that is already fully owned doesn't replay the
		// bonus. Only a purchase made while this list is open can trigger it.
		beforKaishimeFlag = true;

		//画像変更	
		SetImage();
	}

	public override void Loop(){
		// Spins the flash 30 degrees per second about z, scaled by frame time so the speed doesn't
		// depend on frame rate. It runs every frame, whether or not the overlay is visible.
		FindTransform("KaishimeBonus/Flash").Rotate(0,0,-30 * Time.deltaTime);
	}

	public override void OnLeaveLayout(){
		// Runs on every exit from this layout, whether or not anything was bought.
		UserData.SetPropertyBonusCache ();
	}


	private void SetImage()
	{

		FindUILabel("Scroll/Header/StationName").text 		= stationName;
		// "{0:#,0}" adds thousands separators, so 1234567 shows as "1,234,567" and zero still
		// shows "0".
		FindUILabel("Scroll/Header/TotalGold").text 		= string.Format ("{0:#,0}",Property.TrainGetGold());
		// stationName must be a key of kaishimeBonus. These three lookups have no fallback, and a
		// missing key throws KeyNotFoundException.
		FindUILabel("Scroll/Header/KaishimeBonus").text 	= Prize.GetPrizeName(PropertySetting.kaishimeBonus[stationName]);
		FindUISprite("KaishimeBonus/Detail").spriteName 	= "KaishimeBonus_" + PropertySetting.kaishimeBonus[stationName].type;
		// The bonus value is stored as a string and parsed to int for the image number.
		Find("KaishimeBonus/Count").GetComponent<ImageNumber2> ().SetNumber (int.Parse (PropertySetting.kaishimeBonus [stationName].value));

		//開始めボーナスの確認
		kaishimeFlag = true;

		//リストベース持ってくる
		GameObject listBase = Find("Scroll/ListBase");
		// Hides the template and all old rows, then reuses or clones rows named List_n, the same
		// way as the region grid.
		listBase.SetActive(false);
		Transform listParent = FindTransform("Scroll/ListParent");
		l2.Control.SetChildrenActive(listParent.gameObject,false);

		float basePosition = listBase.transform.localPosition.y;
		float baseDistance = 93;

		int index = 0;
		foreach(PropertySetting.PropertySettingBase Value in propertyList){//各路線
			index ++;

			Transform listObject;
			if(listParent.Find("List_" + index)){
				listObject = listParent.Find("List_" + index);
			}
			else {
				listObject = ((GameObject)Instantiate(listBase)).transform;
				listObject.name = "List_" + index;
				listObject.parent = listParent;
				listObject.localScale = new Vector3(1,1,1);
			}
				
			// Rows sit 93 apart in one column and keep the template's x. For example, index 3
			// gives y = basePosition - 186.
			float y = basePosition - ((index - 1) * baseDistance);
			listObject.localPosition = new Vector3(listBase.transform.localPosition.x,y,0);
			listObject.gameObject.SetActive(true);
			SetListImage(listObject, Value);
		}

		// The footer goes to 95 - basePosition - (index - 1) * 93. With 3 rows and a basePosition
		// of 0, that is -91.
		FindTransform("Scroll/PropertyList_Bottom").localPosition = new Vector3(0,95 - basePosition - ((index - 1) * baseDistance),0);

		// Shown only when every row is owned.
		Find("Scroll/PropertyList_Kaishime").SetActive(kaishimeFlag);

		//開始めボーナスが出たので演出開始
		if(beforKaishimeFlag == false && kaishimeFlag == true){
			OpenKaishimeBonusWindow();
		}

		// Saved for the comparison on the next redraw, which a purchase triggers.
		beforKaishimeFlag = kaishimeFlag;
	}

	/// <summary>
	/// Fills one row from the property's current real data and binds its click to a purchase
	/// confirmation.
	/// </summary>
	private void SetListImage(Transform listObject, PropertySetting.PropertySettingBase propertySetting){

		// This snapshot is captured by the popup and purchase handlers below, so they see the
		// level as it was when the row was drawn.
		var propertyData = PropertySetting.GetRealPropertyData (propertySetting);

		//路線名

		if (propertyData.level == 0) {
			listObject.Find ("Name").GetComponent<UILabel> ().text = "[000000]" + propertySetting.propertyName;
		} else if (propertyData.level == propertyData.maxLevel) {
			listObject.Find ("Name").GetComponent<UILabel> ().text = "[3bacf4]" + propertySetting.propertyName;
		} else {
			listObject.Find ("Name").GetComponent<UILabel> ().text = "[ee4d7a]" + propertySetting.propertyName + " [9d002c]" + (propertyData.level + 1);
		}

		//アップデートの場合とそうでない場合
		if (propertyData.level == propertyData.maxLevel) {
			listObject.Find ("Medal").gameObject.SetActive (false);
			listObject.Find ("Baishu").gameObject.SetActive (true);
			listObject.Find ("ListBase_Blue").gameObject.SetActive (true);
			listObject.Find ("ListBase").gameObject.SetActive (false);
		} else {
			// The cost has thousands separators and the 枚 suffix.
			listObject.Find ("Medal/Count").GetComponent<UILabel> ().text = string.Format ("{0:#,0}", propertyData.levelUpCost) + "枚";
			listObject.Find ("Medal").gameObject.SetActive (true);
			listObject.Find ("Baishu").gameObject.SetActive (false);
			listObject.Find ("ListBase_Blue").gameObject.SetActive (false);
			listObject.Find ("ListBase").gameObject.SetActive (true);
		}


		//時給
		if (propertyData.level == 0) {
			//未購入の場合
			listObject.Find ("Gold").GetComponent<UILabel>().text = "[000000]" + string.Format ("{0:#,0}",Property.GetAddBonusGold(stationName , (long)(propertyData.nextLevelGoldAtOneDayMagnification * Layout_Farm.farmLevelSetting.trainBase), true)) + "G";
			// An unowned row shows gold for the next level, which is what buying would give, and
			// clears kaishimeFlag below. One unowned property is enough to hold back the bonus.
			// The magnification is multiplied by the farm's trainBase and truncated to long before
			// GetAddBonusGold.
			listObject.Find ("Bonus").GetComponent<UILabel>().text = "[000000]" + Prize.GetPrizeName(new Prize.PrizeSettingBase{type = propertySetting.bonusType, value = "" + propertySetting.bonusValue[0]},true);

			//上がり線を出さない
			kaishimeFlag = false;
		} else if (propertyData.level == propertyData.maxLevel) {
			//最大レベルの場合
			listObject.Find ("Gold").GetComponent<UILabel>().text = "[3bacf4]" + string.Format ("{0:#,0}",Property.GetAddBonusGold(stationName , (long)(propertyData.goldAtOneDayMagnification * Layout_Farm.farmLevelSetting.trainBase) , true)) + "G";
			// Max-level and mid-level rows both use the current goldAtOneDayMagnification and
			// differ only in color. All three cases take the bonus from bonusValue[0].
			listObject.Find ("Bonus").GetComponent<UILabel>().text =  "[3bacf4]" + Prize.GetPrizeName(new Prize.PrizeSettingBase{type = propertySetting.bonusType, value = "" + propertySetting.bonusValue[0]},true);

		} else {
			//そのほかの場合
			listObject.Find ("Gold").GetComponent<UILabel>().text = "[000000]" + string.Format ("{0:#,0}", Property.GetAddBonusGold(stationName , (long)(propertyData.goldAtOneDayMagnification * Layout_Farm.farmLevelSetting.trainBase)  , true)) + "G";
			listObject.Find ("Bonus").GetComponent<UILabel>().text = "[000000]" + Prize.GetPrizeName(new Prize.PrizeSettingBase{type = propertySetting.bonusType, value = "" + propertySetting.bonusValue[0]},true);
		}

		//付属アイテム
		listObject.Find ("ItemIcon").gameObject.SetActive (propertyData.itemId != 0);

		// The item is shown only when itemId is nonzero. Its sprite is looked up in
		// FallItemController.spriteCache as "Food_" + itemId.
		listObject.Find ("ItemImage").gameObject.SetActive (propertyData.itemId != 0);

		//付属アイテム
		if (propertyData.itemId != 0) {
			listObject.Find ("ItemImage").GetComponent<SpriteRenderer> ().sprite = FallItemController.spriteCache["Food_" + propertyData.itemId];
		}

		//Nobuyはメダル不足
		listObject.Find ("NoBuy").gameObject.SetActive (!UserData.IsMedalBuyable (propertyData.levelUpCost));

		//クリックできるかどうか
		listObject.Find ("ClickTarget").gameObject.SetActive (propertyData.enableLevelUp);

		// ClickTarget is active only when enableLevelUp is true, so other rows can't open the
		// popup. Each click refills the shared confirmation popup from this row's captured data.
		l2.ClickEvent.SetOnClickEvent(listObject.Find("ClickTarget"),delegate() {
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));
			PopupController popup = GetLayout("Popup_PropertyListConfirm").GetComponent<PopupController>();
			// The popup's labels and item image sit under this content root.
			Transform content = GetLayout("Popup_PropertyListConfirm").FindTransform("Alpha/Contents");

			//名前
			content.Find("Name").GetComponent<UILabel>().text = propertySetting.propertyName;

			//金額
			content.Find("Price").GetComponent<UILabel>().text = string.Format("{0:#,0}",propertyData.levelUpCost);
			
			//所有数
			content.Find("Now").GetComponent<UILabel>().text = "現在：" + string.Format("{0:#,0}",UserData.GetMedalCount()) + "枚";

			//時給
			content.Find("Gold").GetComponent<UILabel>().text = string.Format("{0:#,0}",Property.GetAddBonusGold(stationName , (long)(propertyData.nextLevelGoldAtOneDayMagnification * Layout_Farm.farmLevelSetting.trainBase)  , true)) + "G";
			// Like an unowned row, the popup shows the next level's gold.
			content.Find("Bonus").GetComponent<UILabel>().text = Prize.GetPrizeName(new Prize.PrizeSettingBase{type = propertySetting.bonusType, value = "" + propertySetting.bonusValue[0]},true);


			//付属アイテム
			content.Find ("ItemImage").gameObject.SetActive (propertyData.itemId != 0);

			if (propertyData.itemId != 0) {
				content.Find ("ItemImage").GetComponent<SpriteRenderer> ().sprite = FallItemController.spriteCache ["Food_" + propertyData.itemId];
			}

			// The first check returns when the stored level no longer matches the captured level,
			// for example on a second press after the level already rose. This stops the same
			// level from being bought twice.
			l2.ClickEvent.SetOnClickEvent(content.Find("PopupButton"),delegate(){

				//もし、すでに買っている場合はへんしん
				if (UserData.Farm_GetPropertyLevel (propertyData.id) != propertyData.level)
					return;

				// With too few medals, the popup closes and the shortage popup opens, and nothing
				// is spent.
				if(!UserData.IsMedalBuyable(propertyData.levelUpCost)){
					l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));
					popup.ClosePopup() ;
					GlobalLayoutController.ViewMedalTarinaiPopup();
					return;
				}

				//メダル使用
				UserData.UpMedalCount(0-propertyData.levelUpCost);

				//ランキング用メダルの使用を書く
				UserData.PropertyRank_AddUseMedalCount(stationName,propertyData.levelUpCost);

				//鉄道路線のレベルアップ　ついでにキャッシュも更新する
				UserData.Farm_SetPropertyLevel(propertyData.id,propertyData.level + 1);	

				//バイシュウサウンド
				l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_baisyu_fukatu",typeof(AudioClip)),0.7f);
				// By this point the medals are deducted, the spend is recorded under stationName
				// and the level is raised. The SetImage after closing redraws every row with fresh
				// data and handlers, and opens the bonus overlay if this purchase completed the
				// station.
				l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_baisyu_charlotte",typeof(AudioClip)),0.7f);
				l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));

				//完了したのでポップアップを閉じる
				popup.ClosePopup();

				//画像変更　アニメーションとかは作らない	
				SetImage();
			});

			//半透明にする画像を設定
			popup.alphaSpriteRenderers= new List<SpriteRenderer>();
			// The list is replaced on each open, so it holds only this popup's item image.
			popup.alphaSpriteRenderers.Add(content.Find("ItemImage").GetComponent<SpriteRenderer>());

			//開く
			popup.OpenPopup() ;
		});

	}

	/// <summary>
	/// Saves the music, resets the overlay to its start state and queues the step-one animation
	/// tasks.
	/// </summary>
	private void OpenKaishimeBonusWindow(){
		// The OK button uses these saved values to restore the music after the fanfare.
		beforBGM = l2.Sound.GetPlayingBGM ();
		beforBGMVolume = l2.Sound.GetPlayingBGMVolume ();
		l2.Sound.StopBGM ();
		l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_Fanfare",typeof(AudioClip)));
		// Clears all pending tasks before queuing the new ones.
		TaskAllClear ();

		//最初隠しておく
		Hide ("KaishimeBonus/Flash");
		// These parts stay hidden until KaishimeBonusStep2 reveals them.
		Hide ("KaishimeBonus/KaishimeBonus_Image4");
		Hide ("KaishimeBonus/KaishimeBonus_Image5");
		Hide ("KaishimeBonus/KaishimeBonus_ButtonOK");
		Hide ("KaishimeBonus/Count");
		Hide ("KaishimeBonus/Detail");
		Hide ("KaishimeBonus/Kirakira");

		//表示開始
		Show ("KaishimeBonus");
		Show ("KaishimeBonus/Image");
		Show ("KaishimeBonus/Image2");
		Show ("KaishimeBonus/Image3");
		Show ("KaishimeBonus/PaperStorm");

		//画像初期化
		FindUISprite ("KaishimeBonus/Alpha").alpha = 0;
		// Start values are set here before the animation callbacks begin writing alpha and scale.
		FindUISprite ("KaishimeBonus/Image").alpha = 0;
		FindTransform ("KaishimeBonus/Image").localScale = new Vector3(10,10,10);
		FindUISprite ("KaishimeBonus/Image2").alpha = 0;
		FindUISprite ("KaishimeBonus/Image3").alpha = 0;

		//アニメーション開始
		AddAnimationTask ("KaishimeBonusStep1Alpha", 1, 0.5f,0, 0, 0.3f, l2.Easing.Linear, null, null, delegate(float value){
			FindUISprite ("KaishimeBonus/Alpha").alpha = value;
		}, null);	
		// The callback value drives the title's uniform scale, using QuarticIn easing.
		AddAnimationTask ("KaishimeBonusStep1Title", 1, 0.5f, 0, 10, 1f, l2.Easing.QuarticIn, null, null, delegate(float value){
			FindTransform ("KaishimeBonus/Image").localScale = new Vector3(value,value,value);
		}, null);	
		System.Action finishFunction;

		//アニメーション開始
		finishFunction = delegate(){
			KaishimeBonusStep2();
		};			
		// Only this third task has a finish callback, and it chains into KaishimeBonusStep2.
		AddAnimationTask ("KaishimeBonusStep1TitleAlpha", 1, 0.5f,0, 0, 1f, l2.Easing.QuarticIn, null, null, delegate(float value){
			FindUISprite ("KaishimeBonus/Image").alpha = value;
			FindUISprite ("KaishimeBonus/Image2").alpha = value;
			FindUISprite ("KaishimeBonus/Image3").alpha = value;
		}, finishFunction);					
	}

	/// <summary>
	/// Queues four 0.5-second waits under one task name. Each wait reveals more: the detail, then
	/// the count and Image5, then Image4, then the OK button, sparkles and flash.
	/// </summary>
	private void KaishimeBonusStep2(){
		//詳細を表示する
		System.Action finishFunction;
		finishFunction = delegate(){
			Show ("KaishimeBonus/Detail");
		};						
		AddWaitTask("KaishimeBonusStep2", 0.5f,null, finishFunction);

		//数字を表示する
		finishFunction = delegate(){
			Show ("KaishimeBonus/Count");
			Show ("KaishimeBonus/KaishimeBonus_Image5");
		};			
		AddWaitTask("KaishimeBonusStep2", 0.5f,null, finishFunction);

		//何かが下から出てくる
		finishFunction = delegate(){
			Show ("KaishimeBonus/Count");
			Show ("KaishimeBonus/KaishimeBonus_Image4");
		};			
		AddWaitTask("KaishimeBonusStep2", 0.5f,null, finishFunction);

		//OKボタンとか出す
		finishFunction = delegate(){
			Show ("KaishimeBonus/Count");
			Show ("KaishimeBonus/KaishimeBonus_ButtonOK");
			Show ("KaishimeBonus/Kirakira");
			Show ("KaishimeBonus/Flash");
		};			
		// This last wait reveals the OK button, which is the overlay's only way out, and the Flash
		// that Loop spins.
		AddWaitTask("KaishimeBonusStep2", 0.5f,null, finishFunction);

	}
}
