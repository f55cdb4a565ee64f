/*
 * Shows the ranking for one area in a popup, with one row per entry of Property.rankingList for
 * that area. OpenRankingPopup hides the list, sets the title, rebuilds the rows via SetImage and
 * then opens the popup.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Popup_PropertyRanking : PopupController
{
	private Transform contentsTF;

	public override void PopUpInitialize ()
	{
		this.contentsTF = FindTransform ("Alpha/Contents");
	}

	public void OpenRankingPopup (string areaName)
	{
		this.contentsTF.Find ("Scroll/ListBase").gameObject.SetActive (false);
		this.contentsTF.Find ("Scroll/ListParent").gameObject.SetActive (false);

		this.contentsTF.Find ("Scroll/PlaceName").GetComponent <UILabel> ().text = areaName;
		this.SetImage (areaName);

		this.OpenPopup ();
	}
	
	private void SetImage (string areaName)
	{
		GameObject baseParts = this.contentsTF.Find ("Scroll/ListBase").gameObject;
		baseParts.SetActive (false);

		Transform contents = this.contentsTF.Find ("Scroll/ListParent");
		// Every old row is deactivated first, so rows left from a longer earlier list stay hidden.
		// Rows are reused by the names List_1, List_2 and so on, and are cloned from the hidden
		// template only when missing.
		Control.SetChildrenActive (contents.gameObject, false);

		float firstPositionY = baseParts.transform.localPosition.y;
		float positionYInterval = 70f;

		int count = 0;
		foreach (RaidBoss.RankingDataBase rankingDataBase in Property.rankingList [areaName]) {
			count++;
			
			Transform obj;
			if (contents.Find ("List_" + count)) {
				obj = contents.Find ("List_" + count);
			} else {
				obj = (Instantiate (baseParts) as GameObject).transform;
				obj.name = "List_" + count;
				obj.parent = contents;
				obj.localScale = new Vector3 (1f, 1f, 1f);
			}
			
			// Rows step down 70 units from the template's y, so the third row sits at
			// firstPositionY - 140.
			float localPositionY = firstPositionY - (count - 1) * positionYInterval;
			obj.localPosition = new Vector3 (0, localPositionY, 0);
			obj.gameObject.SetActive (true);
			
			obj.Find ("Name").GetComponent <UILabel> ().text = rankingDataBase.name;

			// Ranks 1 to 3 use the sprite PropertyRanking_RankIcon_<rank>; other ranks show the
			// number followed by 位.
			if (rankingDataBase.rank <= 3) {
				obj.Find ("RankIcon").gameObject.SetActive (true);
				obj.Find ("RankLabel").gameObject.SetActive (false);
				obj.Find ("RankIcon").GetComponent <UISprite> ().spriteName = "PropertyRanking_RankIcon_" + rankingDataBase.rank;
			} else {
				obj.Find ("RankIcon").gameObject.SetActive (false);
				obj.Find ("RankLabel").gameObject.SetActive (true);
				obj.Find ("RankLabel").GetComponent <UILabel> ().text = rankingDataBase.rank + "位";
			}
		}

		this.contentsTF.Find ("Scroll/ListParent").gameObject.SetActive (true);
	}
}
