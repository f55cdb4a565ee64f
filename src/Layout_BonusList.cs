/*
 * Lists every food item that has a pending sales bonus and lets the player lock onto one item.
 * Each activation scrolls back to the top and calls SetImage. SetImage picks items that were ever
 * held or sold and that have a next bonus, lays out reused rows, and fills each row through
 * SetListImage. The lock buttons write the locked item id to UserData and call SetImage again, so
 * every row's lock state is redrawn from the new value. Loop periodically hides rows far from the
 * visible scroll area.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

public class Layout_BonusList : L2_LayoutController
{
	private Transform scrollTF = null;
	/// <summary>
	/// Locked item id read at the start of SetImage. 0 means no item is locked.
	/// </summary>
	private int lockOnItemId = 0;
	/// <summary>
	/// Rows built by the last SetImage, in layout order. ListPositionActive walks this list.
	/// </summary>
	private List<Transform> listTFList = null;
	private Transform listPositionTarget = null;
	/// <summary>
	/// Countdown in seconds for ListPositionActive. It starts at 0.2 and is reset to 0.1 after each
	/// check.
	/// </summary>
	private float listPositionActiveCheckWait = 0.2f;

	public override void Initialize ()
	{
		scrollTF = FindTransform("Scroll");
		
		Find("Scroll/Header/ItemList_ButtonBack").SetOnClickEvent (delegate {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			Control.ChangeLayout("Layout_ItemSelect");
		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout ()
	{
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(false);
		
		// Resets both the panel transform and its clip offset, so the list reopens at the top.
		Find("Scroll").transform.localPosition = new Vector3(0, 0, 0);
		Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(0, 0, 0);
		
		SetImage();
	}
	
	public override void Loop ()
	{
		ListPositionActive();
	}

	private void SetImage()
	{
		lockOnItemId = UserData.Farm_GetLockOnItemId();
		
		int MaxItemCount = ItemSetting.MaxItemCount;
		Dictionary<int ,ItemSetting.ItemSettingBase> listValues = new Dictionary<int, ItemSetting.ItemSettingBase>();
		for (int i = 1; i <= MaxItemCount; i++) {
			ItemSetting.ItemSettingBase realItemData = ItemSetting.GetRealItemData(i);
			
			// Items the player has neither in stock nor ever sold are left out, along with items
			// that have no next bonus.
			if(UserData.GetFoodItemCount(i) == 0 && UserData.GetFoodTotalSellCount(i) == 0){continue;}
			if(realItemData.nextBonusNumber == 0){continue;}
			
			listValues[i] = realItemData;
		}
		
		listTFList = new List<Transform>();
		GameObject listBase = Find("Scroll/ListBase");
		listBase.SetActive(false);
		Transform listParent = FindTransform("Scroll/ListParent");
		Control.SetChildrenActive(listParent.gameObject, false);
		
		float basePositionY = listBase.transform.localPosition.y;
		float intervalY = 160.0f;
		int listNum = 0;
		foreach(KeyValuePair<int, ItemSetting.ItemSettingBase> item in listValues){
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
			
			listTFList.Add(listObject);
			
			// Rows step down 160 units, so the second row sits 160 below the template.
			float newPositionY = basePositionY - ((listNum-1) * intervalY);
			listObject.localPosition = new Vector3(0, newPositionY, 0);
			
			listObject.gameObject.SetActive(true);
			SetListImage(listObject, item.Value);
		}
	}
	
	private void SetListImage(Transform listObject, ItemSetting.ItemSettingBase realItemData)
	{
		listObject.Find("Image").GetComponent<SpriteRenderer>().sprite = FallItemController.spriteCache[realItemData.imageFileName];
		listObject.Find("Name").GetComponent<UILabel>().text = realItemData.name;
		// The format adds thousands separators, so 12345 shows as "12,345".
		listObject.Find("Stock").GetComponent<UILabel>().text = string.Format("{0:#,0}", realItemData.stock)+"コ";
		// Shows total sold against the sales needed for the next bonus.
		listObject.Find("Count").GetComponent<UILabel>().text = UserData.GetFoodTotalSellCount(realItemData.id)+"/"+realItemData.nextBonusSellCount+"個";
		
		listObject.Find("Bonus").GetComponent<UILabel>().text = Prize.GetPrizeName(realItemData.nextBonusDetail, false);
		
		listObject.Find("Sumi").gameObject.SetActive(realItemData.nextBonusNumber == 0);

		// Four lock objects are switched so that exactly one is visible: an unknown marker while
		// lock-on is disabled, otherwise the button matching the current lock state.
		if (! UserData.Farm_IsEnableLockOn()) {
			listObject.Find("LockHatena").gameObject.SetActive(true);
			listObject.Find("Lock").gameObject.SetActive(false);
			listObject.Find("Lock_g").gameObject.SetActive(false);
			listObject.Find("LockRelease").gameObject.SetActive(false);
		}
		else{
			listObject.Find("LockHatena").gameObject.SetActive(false);
			if(lockOnItemId == 0){
				//ノーファームロックオン時
				listObject.Find("Lock").gameObject.SetActive(true);
				listObject.Find("Lock_g").gameObject.SetActive(false);
				listObject.Find("LockRelease").gameObject.SetActive(false);
				listObject.Find("Lock").SetOnClickEvent(delegate(){
					Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
					UserData.Farm_SetLockOnItemId(realItemData.id);
					// Rebuilds the whole list, because every other row must switch to the blocked
					// lock button.
					SetImage();
				});
			}
			else if(lockOnItemId == realItemData.id){
				//固定中
				listObject.Find("Lock").gameObject.SetActive(false);
				listObject.Find("Lock_g").gameObject.SetActive(false);
				listObject.Find("LockRelease").gameObject.SetActive(true);
				listObject.Find("LockRelease").SetOnClickEvent(delegate(){
					Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
					UserData.Farm_SetLockOnItemId(0);
					// Clearing the lock with 0 and rebuilding gives every row its plain lock
					// button again.
					SetImage();
				});
			}
			else{
				//固定中のものがある
				listObject.Find("Lock").gameObject.SetActive(false);
				listObject.Find("Lock_g").gameObject.SetActive(true);
				listObject.Find("LockRelease").gameObject.SetActive(false);
				listObject.Find("Lock_g").SetOnClickEvent(delegate(){
					Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
					// Another item is already locked, so this button only opens an error popup and
					// does not change the lock.
					GetLayout("Popup_RockOnError").GetComponent<PopupController>().OpenPopup();
				});
			}
		}
	}
	
	private void ListPositionActive()
	{
		listPositionActiveCheckWait -= Time.deltaTime;
		// Throttles the visibility check so it runs at most about every 0.1 seconds, not every
		// frame.
		if(listPositionActiveCheckWait > 0){ return; }
		listPositionActiveCheckWait = 0.1f;
		
		int listNum = 0;
		foreach(Transform listPositionTarget in listTFList){
			listNum += 1;
			if(listNum == listTFList.Count){break;}
			
			// A row stays active while its y plus the scroll offset lies between -1400 and 800.
			if (listPositionTarget.localPosition.y+scrollTF.localPosition.y < 800
			    && listPositionTarget.localPosition.y+scrollTF.localPosition.y > -1400) {
				listPositionTarget.gameObject.SetActive(true);
			}
			else{
				listPositionTarget.gameObject.SetActive(false);
			}
		}
	}
}
