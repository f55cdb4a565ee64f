/*
 * Builds a scrollable list of the bonuses the player has collected, with totals and five filter
 * tabs. Initialize wires the back, help and tab buttons; each tab stores a filter string in
 * viewTarget and calls SetImage. OnActiveLayout resets the filter to "All" before the first
 * redraw. SetImage rebuilds the list top-down in four sections (items, properties, Kaishime
 * groups, station and train), sharing one row counter so the sections stack in a single column.
 * Rows are reused by name, and are cloned from a hidden template only when missing.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

public class Layout_GotBonusList : L2_LayoutController
{
	/// <summary>
	/// Active filter: "All", "Item", "Property", "Kaishime" or "Station". SetImage compares against
	/// these exact strings, so any other value shows the Item section and nothing else.
	/// </summary>
	private string viewTarget;
	/// <summary>
	/// When empty, the back button returns to the Layout_Farm layout. A caller can set this and
	/// backLayoutName beforehand to return to another scene instead.
	/// </summary>
	public static string backSceneName = string.Empty;
	public static string backLayoutName = string.Empty;

	public override void Initialize()
	{
		GameObject obj;
		
		//戻るボタン
		obj = (GameObject)this.Find("Button_Back");
		ClickEvent.SetOnClickEvent(obj, delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			
			// On the non-empty path both statics are cleared after the scene change, so the next
			// visit defaults back to the farm unless a caller sets them again.
			if (Layout_GotBonusList.backSceneName == string.Empty)
			{
				Control.ChangeLayout("Layout_Farm");
			}
			else
			{
				Control.ChangeScene(Layout_GotBonusList.backSceneName,Layout_GotBonusList.backLayoutName,false);
				Layout_GotBonusList.backSceneName = string.Empty;
				Layout_GotBonusList.backLayoutName = string.Empty;
			}
		});
		
		// 疑問符1　押下
		obj = (GameObject)this.Find("GotBonusList_Hatena_1");
		ClickEvent.SetOnClickEvent(obj, delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			
			((Component)L2_LayoutController.GetLayout("Popup_GotBonusList_Hatena_1")).GetComponent<PopupController>().OpenPopup();
		});
		
		// 疑問符2　押下
		obj = (GameObject)this.Find("GotBonusList_Hatena_2");
		ClickEvent.SetOnClickEvent(obj, delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			
			((Component)L2_LayoutController.GetLayout("Popup_GotBonusList_Hatena_2")).GetComponent<PopupController>().OpenPopup();
		});
		
		//ボタン
		ClickEvent.SetOnClickEvent(this.Find("Button/GotBonusList_ButtonAll"), delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			this.viewTarget = "All";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
	
		//ボタン
		ClickEvent.SetOnClickEvent(this.Find("Button/GotBonusList_ButtonItem"), delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			this.viewTarget = "Item";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
		
		//ボタン
		ClickEvent.SetOnClickEvent(this.Find("Button/GotBonusList_ButtonProperty"), delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			this.viewTarget = "Property";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
		
		//ボタン
		ClickEvent.SetOnClickEvent(this.Find("Button/GotBonusList_ButtonKaishime"), delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			this.viewTarget = "Kaishime";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
		
		//ボタン
		ClickEvent.SetOnClickEvent(this.Find("Button/GotBonusList_ButtonStation"), delegate {
			Sound.PlaySEAutoChannel((AudioClip)Asset.Load("SE_ButtonTap", typeof(AudioClip)));
			this.viewTarget = "Station";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
	}

	/// <summary>
	/// Runs on each activation, so the list always reopens on the "All" tab rather than the tab
	/// used last time.
	/// </summary>
	public override void OnActiveLayout()
	{
		// 基本グローバルヘッダーをActiveにしたいので
		GlobalLayoutController.SetHeaderActive(true);

		GlobalLayoutController.SetBottomButtonActive(false);
		this.viewTarget = "All";
		this.SetImage();
	}

	private void SetImage()
	{
		// Resets the scroll panel's position and clip offset so a redraw or tab change starts at
		// the top of the list.
		this.Find("Scroll").transform.localPosition = new Vector3(0f, -165f, 0f);
		this.Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(0f, 0f, 0f);

		// These totals come straight from the bonus values and ignore the filter, so they stay the
		// same on every tab.
		this.FindUILabel("Total/LeaderAttack").text = string.Empty + UserData.GetBonusValue("leaderAttackUp");
		this.FindUILabel("Total/Attack").text = string.Empty + UserData.GetBonusValue("attackUp");
		this.FindUILabel("Total/Farm").text = string.Empty + UserData.GetBonusValue("farmSaleUp");

		//タブ切替
		this.Find("Button/GotBonusList_ButtonAll").SetActive(this.viewTarget != "All");
		this.Find("Button/GotBonusList_ButtonAll_g").SetActive(this.viewTarget == "All");
		
		this.Find("Button/GotBonusList_ButtonItem").SetActive(this.viewTarget != "Item");
		this.Find("Button/GotBonusList_ButtonItem_g").SetActive(this.viewTarget == "Item");

		this.Find("Button/GotBonusList_ButtonProperty").SetActive(this.viewTarget != "Property");
		this.Find("Button/GotBonusList_ButtonProperty_g").SetActive(this.viewTarget == "Property");

		this.Find("Button/GotBonusList_ButtonKaishime").SetActive(this.viewTarget != "Kaishime");
		this.Find("Button/GotBonusList_ButtonKaishime_g").SetActive(this.viewTarget == "Kaishime");

		this.Find("Button/GotBonusList_ButtonStation").SetActive(this.viewTarget != "Station");
		this.Find("Button/GotBonusList_ButtonStation_g").SetActive(this.viewTarget == "Station");

		// The template stays hidden, and every existing row is deactivated first. Rows not reached
		// by this redraw stay hidden, so switching to a shorter tab leaves no stale entries.
		GameObject listBaseObj = this.Find("Scroll/ListBase");
		listBaseObj.SetActive(false);
		Transform parentObj = this.FindTransform("Scroll/ListParent");
		Control.SetChildrenActive(parentObj.gameObject, false);
		
		float yFirstPosition = listBaseObj.transform.localPosition.y;
		// Row spacing. A row's y is yFirstPosition - (number - 1) * 47, so the third row sits 94
		// below the first.
		float heightMargin = 47f;
		
		// Shared across all sections: the last row of one section is followed directly by the
		// first row of the next.
		int number = 0;
		
		// アイテム
		for (int m = 0; m <= ItemSetting.MaxItemCount; m++)
		{
			// Checked inside the loop, so when this section is filtered out it breaks on the first
			// pass and adds no rows.
			if (this.viewTarget != "All" && this.viewTarget != "Item")
			{
				break;
			}

			ItemSetting.ItemSettingBase realItemData = ItemSetting.GetRealItemData(m);
			foreach (KeyValuePair<int, Prize.PrizeSettingBase> bonusData in realItemData.bonusData)
			{
				// A bonus is listed only if its type has a non-zero total and this item's bonus
				// has been collected.
				if (UserData.GetBonusValue(bonusData.Value.type) == 0f)
				{
					continue;
				}
				// The collected check uses id plus key times 10000. For example, item id 12 with
				// bonus key 3 checks 30012.
				if (!UserData.IsFoodBonusGot(realItemData.id + bonusData.Key * 10000))
				{
					continue;
				}

				// オブジェクトを作成する
				number++;

				// Rows are named List_1, List_2, and so on, by their running number. An existing
				// row with that name is reused, otherwise the template is cloned under the parent
				// with unit scale.
				Transform listObject = null;
				if (parentObj.Find("List_" + number))
				{
					listObject = parentObj.Find("List_" + number);
				}
				else
				{
					listObject = ((GameObject)UnityEngine.Object.Instantiate(listBaseObj)).transform;
					listObject.name = "List_" + number;
					listObject.parent = parentObj;
					listObject.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
				}
				
				float yPosition = yFirstPosition - ((number - 1) * heightMargin);
				
				listObject.localPosition = new Vector3(0f, yPosition, 0f);
				listObject.gameObject.SetActive(true);
				
				listObject.Find("ListIcon").GetComponent<UISprite>().spriteName = "GotBonusList_ListIcon_Item";
				
				listObject.Find("Title").GetComponent<UILabel>().text = realItemData.name;
				
				UILabel label = listObject.Find("Detail").GetComponent<UILabel>();
				
				// Copies only type and value into a fresh setting, and passes false to
				// GetPrizeName, to build the detail text.
				Prize.PrizeSettingBase prizeSetting = new Prize.PrizeSettingBase();
				prizeSetting.type = bonusData.Value.type;
				prizeSetting.value = bonusData.Value.value;
				label.text = Prize.GetPrizeName(prizeSetting, false);
			}
		}

		// 物件
		foreach (string area in PropertySetting.areaList)
		{
			if (this.viewTarget != "All" && this.viewTarget != "Property")
			{
				break;
			}
			
			Dictionary<string, PropertySetting.PropertySettingBase[]> list = PropertySetting.PropertyListByArea(area);
			foreach (KeyValuePair<string, PropertySetting.PropertySettingBase[]> pair in list)
			{
				foreach (PropertySetting.PropertySettingBase prop in pair.Value)
				{
					// Properties at level 0 are not owned and are skipped.
					if (UserData.Farm_GetPropertyLevel(prop.id) == 0)
					{
						continue;
					}
					
					// オブジェクトを作成する
					number++;
					
					Transform listObject = null;
					if (parentObj.Find("List_" + number))
					{
						listObject = parentObj.Find("List_" + number);
					}
					else
					{
						listObject = ((GameObject)UnityEngine.Object.Instantiate(listBaseObj)).transform;
						listObject.name = "List_" + number;
						listObject.parent = parentObj;
						listObject.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
					}
					
					float yPosition = yFirstPosition - ((number - 1) * heightMargin);
					
					listObject.localPosition = new Vector3(0f, yPosition, 0f);
					listObject.gameObject.SetActive(true);
					
					listObject.Find("ListIcon").GetComponent<UISprite>().spriteName = "GotBonusList_ListIcon_Property";
					
					listObject.Find("Title").GetComponent<UILabel>().text = prop.propertyName;
					
					UILabel label = listObject.Find("Detail").GetComponent<UILabel>();
					
					Prize.PrizeSettingBase prizeSetting = new Prize.PrizeSettingBase();
					prizeSetting.type = prop.bonusType;
					// Bonus values are indexed by level minus one, so a level 3 property shows
					// bonusValue[2], converted to a string.
					prizeSetting.value = string.Empty + prop.bonusValue[UserData.Farm_GetPropertyLevel(prop.id) - 1];
					label.text = Prize.GetPrizeName(prizeSetting, false);
				}
			}
		}
		
		// 買い占め
		foreach (string area in PropertySetting.areaList)
		{
			if (this.viewTarget != "All" && this.viewTarget != "Kaishime")
			{
				break;
			}
			
			Dictionary<string, PropertySetting.PropertySettingBase[]> list = PropertySetting.PropertyListByArea(area);
			foreach (KeyValuePair<string, PropertySetting.PropertySettingBase[]> pair in list)
			{
				// Each group key returned for an area is listed once if it is Kaishime. The key is
				// both the title and the lookup into kaishimeBonus.
				if (!Property.IsKaishime(pair.Key))
				{
					continue;
				}
				
				// オブジェクトを作成する
				number++;
				
				Transform listObject = null;
				if (parentObj.Find("List_" + number))
				{
					listObject = parentObj.Find("List_" + number);
				}
				else
				{
					listObject = ((GameObject)UnityEngine.Object.Instantiate(listBaseObj)).transform;
					listObject.name = "List_" + number;
					listObject.parent = parentObj;
					listObject.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
				}
				
				float yPosition = yFirstPosition - ((number - 1) * heightMargin);

				listObject.localPosition = new Vector3(0f, yPosition, 0f);
				listObject.gameObject.SetActive(true);

				listObject.Find("ListIcon").GetComponent<UISprite>().spriteName = "GotBonusList_ListIcon_Kaishime";

				listObject.Find("Title").GetComponent<UILabel>().text = pair.Key;

				listObject.Find("Detail").GetComponent<UILabel>().text = Prize.GetPrizeName(PropertySetting.kaishimeBonus[pair.Key], false);
			}
		}

		//駅・汽車
		if (this.viewTarget == "All" || this.viewTarget == "Station")
		{
			// 駅
			int stationLevel = UserData.Farm_GetStationLevel();
			// The station row appears only from level 2. Its farmSaleUp detail value is read from
			// FarmSetting.trainBonus indexed by the station level.
			if (stationLevel >= 2)
			{
				number++;
				
				Transform listObject = null;
				if (parentObj.Find("List_" + number))
				{
					listObject = parentObj.Find("List_" + number);
				}
				else
				{
					listObject = ((GameObject)UnityEngine.Object.Instantiate(listBaseObj)).transform;
					listObject.name = "List_" + number;
					listObject.parent = parentObj;
					listObject.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
				}
				
				float yPosition = yFirstPosition - ((number - 1) * heightMargin);
				
				listObject.localPosition = new Vector3(0f, yPosition, 0f);
				listObject.gameObject.SetActive(true);
				
				listObject.Find("ListIcon").GetComponent<UISprite>().spriteName = "GotBonusList_ListIcon_Station";
				
				listObject.Find("Title").GetComponent<UILabel>().text = "駅レベル" + stationLevel;
				
				UILabel label = listObject.Find("Detail").GetComponent<UILabel>();
				
				Prize.PrizeSettingBase prizeSetting = new Prize.PrizeSettingBase();
				prizeSetting.type = "farmSaleUp";
				prizeSetting.value = string.Empty + FarmSetting.trainBonus[stationLevel];
				label.text = Prize.GetPrizeName(prizeSetting, false);
			}
			
			// 汽車
			int trainLevel = UserData.Farm_GetTrainLevel();
			// Train row, same rule: shown from level 2, with its value from trainBonus indexed by
			// the train level.
			if (trainLevel >= 2)
			{
				number++;
				
				Transform listObject = null;
				if (parentObj.Find("List_" + number))
				{
					listObject = parentObj.Find("List_" + number);
				}
				else
				{
					listObject = ((GameObject)UnityEngine.Object.Instantiate(listBaseObj)).transform;
					listObject.name = "List_" + number;
					listObject.parent = parentObj;
					listObject.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
				}
				
				float yPosition = yFirstPosition - ((number - 1) * heightMargin);
				
				listObject.localPosition = new Vector3(0f, yPosition, 0f);
				listObject.gameObject.SetActive(true);
				
				listObject.Find("ListIcon").GetComponent<UISprite>().spriteName = "GotBonusList_ListIcon_Train";
				
				listObject.Find("Title").GetComponent<UILabel>().text = "汽車レベル" + trainLevel;
				
				UILabel label = listObject.Find("Detail").GetComponent<UILabel>();
				
				Prize.PrizeSettingBase prizeSetting = new Prize.PrizeSettingBase();
				prizeSetting.type = "farmSaleUp";
				prizeSetting.value = string.Empty + FarmSetting.trainBonus[trainLevel];
				label.text = Prize.GetPrizeName(prizeSetting, false);
			}
		}
	}
}
