/*
 * Lists the subcategories of the help category stored in viewCategory, using the same
 * clone-and-reuse row building as the top help menu. Layout_Help sets viewCategory before
 * switching here, and tapping a row stores its text in Layout_HelpDetail.viewDetail and opens that
 * layout.
 */
using UnityEngine;
using System.Collections.Generic;

using static com.dornetro.unityLibraries.L2;

public class Layout_HelpCategory : L2_LayoutController {
	// ====================================
	// Unity event
	
	public static int viewCategory;
	
	public override void Initialize() {
		ClickEvent.SetOnClickEvent(Find("Scroll/Header/Button_Back"), () => {
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap") as AudioClip);
			Control.ChangeLayout("Layout_Help");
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
		Control.SetChildrenActive(listParent.gameObject, false);
		float baseY = baseObject.transform.localPosition.y;
		float distance = 115;
		int index = 0;
		// Rows are matched by position, not by category: List_1 left over from another category is
		// reused for this category's first entry.
		foreach(KeyValuePair<int, string> kvp in HelpSetting.subCategory[viewCategory]) {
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
			float posY = baseY - (index - 1) * distance;
			newObject.localPosition = new Vector3(0, posY, 0);
			newObject.gameObject.SetActive(true);
			SetListImage(newObject, kvp.Key, kvp.Value);
		}
	}
	
	private void SetListImage(Transform listObject, int Key, string Value) {
		listObject.Find("Label").GetComponent<UILabel>().text = Value;
		ClickEvent.SetOnClickEvent(listObject.Find("ListBase"), () => {
			// The row's display text, not its key, becomes the lookup key into
			// HelpSetting.helpDetail on the detail screen.
			Layout_HelpDetail.viewDetail = Value;
			Control.ChangeLayout("Layout_HelpDetail");
		});
	}
	
}
