/*
 * Shows the property shop's region screen: two rows of region buttons around a grid of station
 * cards for the selected region. On activation it rebuilds a region → station cache of owned
 * properties, then SetImage lays out the cards for the static viewArea, and SetListImage fills
 * each card's owned count and meter from that cache. Region buttons change viewArea and redraw the
 * screen. A card click hands its station key and property array to Layout_PropertyList through
 * that class's static fields, then switches layout.
 */
using UnityEngine;
using System.Collections.Generic;
using l2 = com.dornetro.unityLibraries.L2;

public class Layout_PropertyArea : L2_LayoutController
{
	/// <summary>
	/// Static, so the chosen region is kept when this layout is left and shown again; it stays null
	/// until SetImage first falls back to "Hokkaido".
	/// </summary>
	public static string viewArea;
	/// <summary>
	/// Maps region to station key to the real data of properties whose stored level is nonzero.
	/// OnActiveLayout fills it and SetListImage reads it, so SetImage depends on an activation
	/// having run first.
	/// </summary>
	private Dictionary<string, Dictionary<string, List<PropertySetting.RealPropertyData>>> hasPropertyList;

	/// <summary>
	/// 初期化イベント
	/// </summary>
	public override void Initialize()
	{

		//戻るボタン
		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyShop_ButtonBack"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
			l2.Control.ChangeLayout("Layout_PropertyShop");
		},UIButtonMessage.Trigger.OnClick);

		foreach(var Value in PropertySetting.areaList){
			// Copied so each click handler keeps its own region string instead of sharing the loop
			// variable.
			string Value_copy = Value;

			l2.ClickEvent.SetOnClickEvent(Find("Scroll/Area/AreaButton_" + Value_copy), delegate(){
				l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
				viewArea = Value_copy;
				SetImage();
			},UIButtonMessage.Trigger.OnClick);

			// The duplicate button row under the grid does the same thing as the top row.
			l2.ClickEvent.SetOnClickEvent(Find("Scroll/AreaBottom/AreaButton_" + Value_copy), delegate(){
				l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
				viewArea = Value_copy;
				SetImage();
			},UIButtonMessage.Trigger.OnClick);
		}

		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyArea_ButtonHas"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
			Layout_TrainDetail.backSceneName = Application.loadedLevelName;
			Layout_TrainDetail.backLayoutName = name;
			l2.Control.ChangeScene("FarmScene","Layout_TrainDetail");
		},UIButtonMessage.Trigger.OnClick);

		l2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/PropertyArea_ButtonBonus"), delegate(){
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
			Layout_GotBonusList.backSceneName = Application.loadedLevelName;
			Layout_GotBonusList.backLayoutName = name;
			l2.Control.ChangeScene("FarmScene","Layout_GotBonusList");
		},UIButtonMessage.Trigger.OnClick);

	}

	public override void OnActiveLayout(){
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);

		//所有済みの物件リストを作る
		hasPropertyList = new Dictionary<string, Dictionary<string, List<PropertySetting.RealPropertyData>>>();
		// Rebuilt on every activation, so levels bought in Layout_PropertyList show up on the
		// return trip.
		foreach(var areaValue in PropertySetting.areaList){
			var propertyList = PropertySetting.PropertyListByArea(areaValue);

			hasPropertyList[areaValue] = new Dictionary<string, List<PropertySetting.RealPropertyData>>();
			foreach(var property in propertyList){
				// Every station gets a list, even when nothing is owned, so the [viewArea][Key]
				// lookup in SetListImage always finds an entry.
				hasPropertyList[areaValue][property.Key] = new List<PropertySetting.RealPropertyData>();

				var childList = property.Value;
				foreach(var child in childList){
					// Level 0 means not owned, and such properties are left out of the cache.
					if(UserData.Farm_GetPropertyLevel(child.id) == 0){
						continue;
					}

					hasPropertyList[areaValue][property.Key].Add(PropertySetting.GetRealPropertyData(child));
				}
			}
		}

		//画像更新
		SetImage();

	}

	/// <summary>
	/// Redraws the header, the region buttons and the card grid for viewArea, reusing cards it made
	/// on earlier calls.
	/// </summary>
	private void SetImage(){
		//地方名
		if(viewArea == null) viewArea = "Hokkaido";//北海道

		//リストを一番上に持って行く
		Find ("Scroll").GetComponent<UIScrollView> ().ResetPosition();

		//画像変更　	
		FindUISprite("Scroll/Header/AreaName").spriteName = "PropertyArea_AreaName_" + viewArea;

		//線を変える
		foreach(var areaValue in PropertySetting.areaList){
			// The selected region shows its "_g" variant and hides the plain button; every other
			// region does the reverse, in both rows.
			Find("Scroll/Area/AreaButton_" + areaValue).SetActive(viewArea != areaValue);
			Find("Scroll/Area/AreaButton_" + areaValue + "_g").SetActive(viewArea == areaValue);

			Find("Scroll/AreaBottom/AreaButton_" + areaValue).SetActive(viewArea != areaValue);
			Find("Scroll/AreaBottom/AreaButton_" + areaValue + "_g").SetActive(viewArea == areaValue);
		}
			

		//リストを持ってくる
		var list = PropertySetting.PropertyListByArea(viewArea);


		//リストベース持ってくる
		GameObject listBase = Find("Scroll/ListBase");
		// The template and all existing cards are hidden first, so when a region has fewer
		// stations the extra cards stay hidden.
		listBase.SetActive(false);
		Transform listParent = FindTransform("Scroll/ListParent");
		l2.Control.SetChildrenActive(listParent.gameObject,false);

		// The grid has three cards per row spread over 1030 units, with rows 140 apart starting at
		// the template's y.
		float basePosition = listBase.transform.localPosition.y;
		int maxInLine = 3;
		float baseX = 1030;
		float baseDistance = 140;

		int index = 0;

		foreach(var Value in list){//駅
			index ++;

			Transform listObject;
			// Cards are named by their 1-based position and reused. A new one is cloned from the
			// template only when that name doesn't exist yet.
			if(listParent.Find("List_" + index)){
				listObject = listParent.Find("List_" + index);
			}
			else {
				listObject = ((GameObject)Instantiate(listBase)).transform;
				listObject.name = "List_" + index;
				listObject.parent = listParent;
				listObject.localScale = new Vector3(1,1,1);
			}

			// maxInLine / 2 is integer 1 and 1030 / 3 ≈ 343.3, so indexes 1, 2 and 3 land at x ≈
			// -343.3, 0 and 343.3, and index 4 wraps back to -343.3.
			float x = - baseX / maxInLine * (maxInLine / 2) + baseX / maxInLine * ((index - 1) % maxInLine);
			// (index - 1) / maxInLine is integer division and gives the row. Index 4 is row 1, so
			// y = basePosition - 140.
			float y = basePosition - ((index - 1) / maxInLine * baseDistance);

			listObject.localPosition = new Vector3(x,y,0);
			listObject.gameObject.SetActive(true);
			SetListImage(listObject, Value.Key, Value.Value);
		}

		var bottom = FindTransform ("Scroll/AreaBottom");
		// The bottom button row moves down 140 for each row after the first. For example, 7
		// stations make 3 rows and put it at y = -280. With no stations, (0 - 1) / 3 truncates to
		// 0 and the row stays at 0.
		bottom.localPosition = new Vector3 (0, -((index - 1) / maxInLine * baseDistance), 0);

	}

	/// <summary>
	/// Fills one station card: its title sprite comes from the first property's id, and the owned
	/// count and meter come from the cache.
	/// </summary>
	private void SetListImage(Transform listObject, string Key, PropertySetting.PropertySettingBase[] Value){
		//駅名
		listObject.Find ("TitleImage").GetComponent<UISprite> ().spriteName = Value [0].id;

		// Counts the cached entries of this station whose level is nonzero.
		int hasCount = 0;
		foreach (var property in hasPropertyList [viewArea] [Key]) {
			if (property.level == 0)
				continue;

			hasCount++;
		}

		// For example, 2 owned out of 5 shows "2/5".
		listObject.Find ("Pacent").GetComponent<UILabel> ().text = "" + hasCount + "/" + Value.Length;
		// A fully owned station switches to the red meter. Otherwise Meter's x scale is the owned
		// fraction, so 2 / 5 gives 0.4.
		listObject.Find ("Meter").gameObject.SetActive(hasCount != Value.Length);
		listObject.Find ("Meter_Red").gameObject.SetActive(hasCount == Value.Length);
		listObject.Find ("Meter").localScale = new Vector3 ((float)hasCount / (float)Value.Length, 1, 1);


		// ボタン

		l2.ClickEvent.SetOnClickEvent(listObject.Find("PropertyArea_ListBaseTop"),delegate() {				
			l2.Sound.PlaySEAutoChannel((AudioClip)l2.Asset.Load("SE_ButtonTap",typeof(AudioClip)));			
			// Layout_PropertyList reads both statics in its SetImage when it activates.
			Layout_PropertyList.stationName = Key;
			Layout_PropertyList.propertyList = Value;
			l2.Control.ChangeLayout("Layout_PropertyList");
		});


	}

}
