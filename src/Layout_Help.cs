/*
 * Builds the top help menu with one row per entry in HelpSetting.bigCategory, each row opening
 * Layout_HelpCategory for its key. Rows are cloned from a hidden template and found again by name
 * on later visits, so SetImage can run on every activation without duplicating objects.
 */
using UnityEngine;
using System.Collections.Generic;

using static com.dornetro.unityLibraries.L2;

public class Layout_Help : L2_LayoutController {
	// ====================================
	// Unity event
	
	public override void Initialize() {
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_Back"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Menu");
		});
		
	}

	public override void OnActiveLayout() {
		GlobalLayoutController.SetHeaderActive(true);
		GlobalLayoutController.SetBottomButtonActive(true);
		SetImage();
	}

	//--------------------------------
	
	public void SetImage() {
		GameObject baseObject = Find("Scroll/ListBase");
		baseObject.SetActive(false);
		Transform listParent = FindTransform("Scroll/ListParent");
		// All old rows are hidden first and only as many as there are categories are reactivated,
		// so extra rows from a longer earlier list stay hidden.
		Control.SetChildrenActive(listParent.gameObject, false);
		float baseY = baseObject.transform.localPosition.y;
		float distance = 115;
		int index = 0;
		foreach(KeyValuePair<int, string> kvp in HelpSetting.bigCategory) {
			index++;
			Transform newObject;
			if(listParent.Find("List_" + index)) {
				newObject = listParent.Find("List_" + index);
			} else {
				newObject = (Instantiate(baseObject) as GameObject).transform;
				newObject.name = "List_" + index;
				newObject.parent = listParent;
				newObject.localScale = new Vector3(1, 1, 1);
			}
			// Rows stack downward from the template's Y in steps of 115: row 1 sits at baseY, row
			// 3 at baseY - 230.
			float posY = baseY - (index - 1) * distance;
			newObject.localPosition = new Vector3(0, posY, 0);
			newObject.gameObject.SetActive(true);
			SetListImage(newObject, kvp.Key, kvp.Value);
		}
	}
	
	private void SetListImage(Transform listObject, int Key, string Value) {
		listObject.Find("Label").GetComponent<UILabel>().text = Value;
		ClickEvent.SetOnClickEvent(listObject.Find("ListBase"), () => {
			// The chosen key travels through a static field that Layout_HelpCategory reads when it
			// builds its list.
			Layout_HelpCategory.viewCategory = Key;
			Control.ChangeLayout("Layout_HelpCategory");
		});
	}
	
}
