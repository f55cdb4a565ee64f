/*
 * Shows the player's food items with non-zero count as a five-column grid of icon, stock and
 * price, sorted by price multiplier or by stock. The header buttons set the static sortTarget and
 * call SetImage. Because the field is static, the chosen order persists across visits. SetImage
 * collects the items, orders them, then positions reused or cloned rows, and SetListImage fills
 * each row.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;
using static com.dornetro.unityLibraries.L2;

public class Layout_ItemList : L2_LayoutController
{
	/// <summary>
	/// Either "Price" or "Stock". Any value other than "Stock" falls back to price order.
	/// </summary>
	public static string sortTarget = "Price";
	
	private Dictionary<int, ItemSetting.ItemSettingBase> beforSort;

	public override void Initialize()
	{
		GameObject obj;
		
		//戻るボタン
		obj = (GameObject)this.Find("Scroll/Header/ItemList_ButtonBack");
		ClickEvent.SetOnClickEvent(obj, delegate {
			Control.ChangeLayout("Layout_Farm");
		});
		
		//価格順
		ClickEvent.SetOnClickEvent(this.Find("Scroll/Header/ItemList_ButtonPrice"), delegate {
			sortTarget = "Price";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
		
		//在庫順
		ClickEvent.SetOnClickEvent(this.Find("Scroll/Header/ItemList_ButtonStock"), delegate {
			sortTarget = "Stock";
			this.SetImage();
		}, UIButtonMessage.Trigger.OnClick);
	}

	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive(false);
		GlobalLayoutController.SetBottomButtonActive(false);

		this.SetImage();
	}

	private void SetImage()
	{
		this.Find("Scroll").transform.localPosition = new Vector3(0f, 0f, 0f);
		this.Find("Scroll").GetComponent<UIPanel>().clipOffset = new Vector3(0f, 0f, 0f);

		int maxNumber = ItemSetting.MaxItemCount;
		// Rebuilt on every redraw, keyed by item id from 1 to MaxItemCount. Items whose owned
		// count is 0 are left out.
		this.beforSort = new Dictionary<int, ItemSetting.ItemSettingBase>();
		
		for (int i = 1; i <= maxNumber; i++)
		{
			// 食材アイテムマスタは持ってる数が0なら出さない
			if (UserData.GetFoodItemCount(i) == 0)
			{
				continue;
			}

			ItemSetting.ItemSettingBase realItemData = ItemSetting.GetRealItemData(i);

			// ソートを効かせたいのでとっておく
			this.beforSort[i] = realItemData;
		}

		// 価格順
		IOrderedEnumerable<KeyValuePair<int, ItemSetting.ItemSettingBase>> sortData;
		// Price order is the default. It is replaced only when stock order is selected, and both
		// orders are descending.
		sortData = this.beforSort.OrderByDescending(n => n.Value.priceMagnification);			

		if( Layout_ItemList.sortTarget == "Stock" )
		{
			// 在庫順
			sortData = this.beforSort.OrderByDescending(n => n.Value.stock);
		}

		GameObject listBaseObj = this.Find("Scroll/ListBase");
		listBaseObj.SetActive(false);
		Transform parentObj = this.FindTransform("Scroll/ListParent");
		// Hides the template and all existing rows. Only rows positioned below are reactivated, so
		// a shorter list leaves no leftovers.
		Control.SetChildrenActive(parentObj.gameObject, false);

		float yFirstPosition = listBaseObj.transform.localPosition.y;
		int colmnCount = 5;
		float widthMargin = 1000f;
		float heightMargin = 300f;

		int number = 0;
		
		foreach (KeyValuePair<int, ItemSetting.ItemSettingBase> pair in sortData)
		{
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

			// 座標を決定する
			float xPosition = 0f - (widthMargin / colmnCount * (colmnCount / 2)) + ((widthMargin / colmnCount) * ((number - 1) % colmnCount));
			// Integer division picks the grid row. Items 1 to 5 sit at yFirstPosition, and items 6
			// to 10 sit 300 lower.
			float yPosition = yFirstPosition - (((number - 1) / colmnCount) * heightMargin);

			listObject.localPosition = new Vector3(xPosition, yPosition, 0f);
			listObject.gameObject.SetActive(true);

			this.SetListImage(number, listObject, pair.Value);
		}
	}

	private void SetListImage(int listNumber, Transform listObject, ItemSetting.ItemSettingBase realItemData)
	{
		// Background and shelf are shown only on the first cell of each grid row (numbers 1, 6,
		// 11, …), which matches the five-column layout.
		listObject.Find("ItemList_Background").gameObject.SetActive(listNumber % 5 == 1);
		listObject.Find("ItemList_ListTana").gameObject.SetActive(listNumber % 5 == 1);

		// アイコン
		listObject.Find("Image").GetComponent<SpriteRenderer>().sprite = FallItemController.spriteCache[realItemData.imageFileName];

		// 在庫
		listObject.Find("Stock").GetComponent<UILabel>().text = string.Format("{0:#,0}", realItemData.stock);

		// 価格
		listObject.Find("Price").GetComponent<UILabel>().text = string.Format("{0:#,0}", (int)(Layout_Farm.farmLevelSetting.mainShopGoldBase * realItemData.priceMagnification));
	}
}
