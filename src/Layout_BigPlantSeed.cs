/*
 * Shows a scrollable list with one row per big-plant seed the player owns, and lets the player
 * plant a chosen seed through a confirmation popup. Each time the layout becomes active, SetImage
 * rebuilds the rows from FarmSetting.bigPlantSettings and UserData seed counts, and SetListImage
 * fills each row. A row's button loads the popup and binds its confirm button to PlantingMiddle or
 * PlantingSuperBig. These put the seed into the first empty farm slot and return to the farm
 * layout. Loop keeps only rows near the visible scroll area active.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

public class Layout_BigPlantSeed : L2_LayoutController
{
	private Transform scrollTF = null;
	private PopupController popup = null;
	private Transform popupTF = null;
	/// <summary>
	/// Number of rows built by the last SetImage; it bounds the visibility loop in
	/// ListPositionActive.
	/// </summary>
	private int listCount = 0;
	private Transform listPositionTarget = null;
	/// <summary>
	/// Countdown in seconds for ListPositionActive. It starts at 0.2 and is reset to 0.1 after each
	/// check.
	/// </summary>
	private float listPositionActiveCheckWait = 0.2f;

	public override void Initialize()
	{
		scrollTF = FindTransform("Scroll");
		popup = GetLayout("Popup_BigPlantConfirm").GetComponent<PopupController>();
		popupTF = GetLayout("Popup_BigPlantConfirm").FindTransform("Alpha/Contents");
		
		Find("Scroll/Header/ItemList_ButtonBack").SetOnClickEvent (delegate {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_Farm");
		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout ()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		
		// Rows are rebuilt on every activation, so seed counts spent on planting are reflected
		// when the player returns.
		SetImage();
	}

	public override void Loop ()
	{
		ListPositionActive();
	}

	private void SetImage()
	{
		// Seed ids repeat once per owned seed, so a seed with a count of 3 produces three
		// identical rows.
		List<string> listValues = new List<string>();
		foreach(KeyValuePair<string,FarmSetting.BigPlantSettingBase> item in FarmSetting.bigPlantSettings){
			int seed = UserData.GetSeedCount(item.Key);
			for(int i = 1; i <= seed; i++){
				listValues.Add(item.Key);
			}
		}
		
		GameObject listBase = Find("Scroll/ListBase");
		listBase.SetActive(false);
		Transform listParent = FindTransform("Scroll/ListParent");
		// Every existing row is hidden first, so rows left over from a longer earlier list stay
		// hidden.
		Control.SetChildrenActive(listParent.gameObject, false);
		
		float basePositionY = listBase.transform.localPosition.y;
		float intervalY = 150.0f;
		int listNum = 0;
		foreach(string item in listValues){
			listNum += 1;
			Transform listObject = null;
			// Rows are reused by their "List_N" name and cloned from the hidden template only when
			// missing.
			if(listParent.Find("List_"+listNum)){
				listObject = listParent.Find("List_"+listNum);
			}
			else{
				listObject = ((GameObject)Instantiate(listBase)).transform;
				listObject.name = "List_"+listNum;
				listObject.parent = listParent;
				listObject.localScale = new Vector3(1, 1, 1);
			}
			
			// Rows step down 150 units from the template, so the third row sits 300 below
			// basePositionY.
			float newPositionY = basePositionY - ((listNum-1) * intervalY);
			listObject.localPosition = new Vector3(0, newPositionY, 0);

			listObject.gameObject.SetActive(true);
			SetListImage(listObject, item);
		}
		listCount = listNum;
	}
	
	private void SetListImage(Transform listObject, string Value)
	{
		FarmSetting.BigPlantSettingBase plantData = FarmSetting.bigPlantSettings[Value];
		listObject.Find("Icon").GetComponent<UISprite>().spriteName = Value;
		listObject.Find("Name").GetComponent<UILabel>().text = plantData.name;
		
		// The largest unit whose threshold is reached is chosen: below 60 seconds, below 3600
		// minutes, below 86400 hours, otherwise days. For example, 7200 falls in the hours branch
		// and shows 2.
		if(plantData.growFinishTime < 60){
			listObject.Find("Cycle").GetComponent<UILabel>().text = plantData.growFinishTime+"秒で収穫可能";
		}
		else if(plantData.growFinishTime < 3600){
			listObject.Find("Cycle").GetComponent<UILabel>().text = (plantData.growFinishTime/60)+"分で収穫可能";
		}
		else if(plantData.growFinishTime < 86400){
			listObject.Find("Cycle").GetComponent<UILabel>().text = (plantData.growFinishTime/3600)+"時間で収穫可能";
		}
		else{
			listObject.Find("Cycle").GetComponent<UILabel>().text = (plantData.growFinishTime/86400)+"日で収穫可能";
		}
		listObject.Find("Gold").GetComponent<UILabel>().text = "[000000]ゴールド[fe7200]S";
		
		if( plantData.deadTimeSecond < 60){
			listObject.Find("Time").GetComponent<UILabel>().text = plantData.deadTimeSecond+"秒間実ります";
		}
		else if( plantData.deadTimeSecond < 3600){
			listObject.Find("Time").GetComponent<UILabel>().text = (plantData.deadTimeSecond/60)+"分間実ります";
		}
		else if(plantData.deadTimeSecond < 86400){
			listObject.Find("Time").GetComponent<UILabel>().text = (plantData.deadTimeSecond/3600)+"時間実ります";
		}
		else{
			listObject.Find("Time").GetComponent<UILabel>().text = (plantData.deadTimeSecond/86400)+"日間実ります";
		}
		
		// The closure captures this row's plantData, listObject and Value, so each row opens the
		// popup for its own seed.
		listObject.Find("BigPlantSeed_ListButton").SetOnClickEvent (delegate {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			
			popupTF.Find("Name").GetComponent<UILabel>().text = plantData.name;
			popupTF.Find("Cycle").GetComponent<UILabel>().text = listObject.Find("Cycle").GetComponent<UILabel>().text;
			popupTF.Find("Gold").GetComponent<UILabel>().text = listObject.Find("Gold").GetComponent<UILabel>().text;
			// The shared popup's confirm handler is bound again on every row tap, so it always
			// plants the seed of the row that opened it.
			popupTF.Find("BigPlantSeed_PopupButton").SetOnClickEvent(delegate(){
				if(plantData.isSuperBigPlant){
					PlantingSuperBig(Value);
				}
				else{
					PlantingMiddle(Value);
				}
			});
			popup.OpenPopup();
		});
	}
	
	private void PlantingMiddle(string seedId)
	{
		// Middle soil has slots 1 to 12, and an empty seed id marks a free slot. Only the first
		// free slot is used. If every slot is filled, nothing changes and the popup stays open.
		for (int i = 1; i <= 12; i++) {
			if(UserData.Farm_GetMiddleSoilSeedId(i) != string.Empty){
				continue;
			}
			
			UserData.UpSeedCount(seedId, -1);
			UserData.Farm_SetMiddleSoilSeedId(i, seedId);
			popup.ClosePopup();
			Control.ChangeLayout("Layout_Farm");
			break;
		}
	}
	
	private void PlantingSuperBig(string seedId)
	{
		// Same as PlantingMiddle, but over the 4 super-big soil slots.
		for (int i = 1; i <= 4; i++) {
			if(UserData.Farm_GetSuperBigSoilSeedId(i) != string.Empty){
				continue;
			}
			
			UserData.UpSeedCount(seedId, -1);
			UserData.Farm_SetSuperBigSoilSeedId(i, seedId);
			popup.ClosePopup();
			Control.ChangeLayout("Layout_Farm");
			break;
		}
	}
	
	private void ListPositionActive()
	{
		listPositionActiveCheckWait -= Time.deltaTime;
		// Throttles the visibility check so it runs at most about every 0.1 seconds, not every
		// frame.
		if(listPositionActiveCheckWait > 0){ return; }
		listPositionActiveCheckWait = 0.1f;
		
		for (int i = 0; i < listCount-1; i++) {
			listPositionTarget = FindTransform("Scroll/ListParent").GetChild(i);
			
			// A row stays active while its y plus the scroll offset lies between -1200 and 800.
			// For example, a row at -1000 with scroll at 300 gives -700 and stays active.
			if (listPositionTarget.localPosition.y+scrollTF.localPosition.y < 800
			    && listPositionTarget.localPosition.y+scrollTF.localPosition.y > -1200) {
				listPositionTarget.gameObject.SetActive(true);
			}
			else{
				listPositionTarget.gameObject.SetActive(false);
			}
		}
	}
}
