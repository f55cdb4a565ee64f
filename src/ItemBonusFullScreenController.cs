/*
 * Builds the full-screen window that lists the bonuses collected in ItemBonusCat.bonusItem.
 * SetWindow instantiates the prefab under the layout root and calls SetStart. SetStart triggers
 * the farm layout's present check, plays a fanfare, clears the user's bonus list, fills up to six
 * item slots and centres them. Taps on the background close the window only after a one-second
 * guard, while the button closes it at once and switches to the present box layout.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class ItemBonusFullScreenController : MonoBehaviour
{
	/// <summary>
	/// Static, but each instance's Awake reassigns it, so it points at the latest window.
	/// </summary>
	private static Transform TF;
	private Transform FlashTF;
	
	public SpriteManager spriteManager;

	/// <summary>
	/// Instantiate runs Awake first, so TF and FlashTF are ready when SetStart is called.
	/// </summary>
	public static void SetWindow()
	{
		GameObject obj = Instantiate(Resources.Load("Scenes/FarmScene/ItemBonusCat/ItemBonusFullScreen_prefab")) as GameObject;
		Transform tf = obj.transform;
		tf.parent = L2_LayoutRoot.lyaoutRootObject.transform;
		tf.localScale = new Vector3(1f, 1f, 1f);
		tf.localPosition = new Vector3(0f, 0f, 0f);
		var script = obj.GetComponent<ItemBonusFullScreenController>();
		script.SetStart();
	}
	
	public void Awake()
	{
		TF = transform;
		FlashTF = TF.Find("Flash");
	}
	
	public void Update()
	{
		// Counts down without a floor. Only its sign matters to the tap handlers.
		antiClickWait -= Time.deltaTime;
		FlashTF.Rotate(0, 0, -30f * Time.deltaTime);
	}
	
	private float antiClickWait;
	public void SetStart()
	{
		var controller = L2_LayoutController.GetLayout("Layout_Farm");
		controller.GetComponent<Layout_Farm>().PresentCheck();
		com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(com.dornetro.unityLibraries.L2.Asset.Load("SE_Fanfare", typeof(AudioClip)) as AudioClip, 1f);
		UserData.ClearBonusGotItemList();
		// Background taps are ignored for the first second, which stops an early tap from closing
		// the window.
		antiClickWait = 1f;
		// Alpha and Dummy1 to Dummy3 are close targets that share the same guarded handler.
		TF.Find("Alpha").GetComponent<ClickTargetController>().onClickAction = () => {
			if (antiClickWait > 0) {
				return;
			}  
			Destroy(gameObject);
		};
		TF.Find("Dummy1").GetComponent<ClickTargetController>().onClickAction = () => {
			if (antiClickWait > 0) {
				return;
			}  
			Destroy(gameObject);
		};
		TF.Find("Dummy2").GetComponent<ClickTargetController>().onClickAction = () => {
			if (antiClickWait > 0) {
				return;
			}  
			Destroy(gameObject);
		};
		TF.Find("Dummy3").GetComponent<ClickTargetController>().onClickAction = () => {
			if (antiClickWait > 0) {
				return;
			}  
			Destroy(gameObject);
		};
		// The button ignores antiClickWait and always navigates away.
		TF.Find("Button").GetComponent<ClickTargetController>().onClickAction = () => {
   			com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel(com.dornetro.unityLibraries.L2.Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1f);
			com.dornetro.unityLibraries.L2.Control.ChangeLayout("Layout_PresentBox");
			Destroy(gameObject);
		};
		var count = 0;
		// count doubles as the 1-based slot number, so only bonuses that pass the check take a
		// slot.
		foreach (ItemBonusCat.BonusData getBonusData in ItemBonusCat.bonusItem) {
			var itemDetail = ItemSetting.GetRealItemData(getBonusData.itemId);
			var bonusId = getBonusData.bonusNumber;
			// A bonus number the item does not define is skipped without using a slot.
			if (!itemDetail.bonusData.ContainsKey(bonusId)) {
				continue;
			}
			count++;
			// A 7th valid bonus clamps count back to 6 and stops, so at most six slots are filled.
			if (count > 6) {
				count = 6;
				break;
			}
			var name = "Item" + count.ToString();
			TF.Find(name + "/ItemImage").GetComponent<SpriteRenderer>().sprite = FallItemController.spriteCache["Food_" + getBonusData.itemId];
			switch (itemDetail.bonusData[bonusId].type) {
			case "gold":
				TF.Find(name + "/Label").GetComponent<UILabel>().text = "ゴールド";
				// The value string is parsed as an int and formatted with thousands separators, so
				// "12345" becomes "12,345G". A type not listed here leaves the slot's label, value
				// and icon as they are in the prefab.
				TF.Find(name + "/Label2").GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(itemDetail.bonusData[bonusId].value)) + "G";
				TF.Find(name + "/Icon").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("BonusIcon_gold");
				break;
			case "medal": 
				TF.Find(name + "/Label").GetComponent<UILabel>().text = "にゃんこメダル";
				TF.Find(name + "/Label2").GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(itemDetail.bonusData[bonusId].value)) + "枚";
				TF.Find(name + "/Icon").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("BonusIcon_medal");
				break;
			case "farmSaleUp":
				TF.Find(name + "/Label").GetComponent<UILabel>().text = "牧場収入UP";
				TF.Find(name + "/Label2").GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(itemDetail.bonusData[bonusId].value)) + "%UP";
				TF.Find(name + "/Icon").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("BonusIcon_farmSaleUp");
				break;
			case "attackUp":
				TF.Find(name + "/Label").GetComponent<UILabel>().text = "全員の攻撃力";
				TF.Find(name + "/Label2").GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(itemDetail.bonusData[bonusId].value)) + "%UP";
				TF.Find(name + "/Icon").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("BonusIcon_attackUp");
				break;
			case "leaderAttackUp":
				TF.Find(name + "/Label").GetComponent<UILabel>().text = "リーダーの攻撃力";
				TF.Find(name + "/Label2").GetComponent<UILabel>().text = string.Format("{0:#,0}", int.Parse(itemDetail.bonusData[bonusId].value)) + "%UP";
				TF.Find(name + "/Icon").GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite("BonusIcon_leaderAttackUp");
				break;
			}
		}
		// Slots after count are hidden; with count 0 every slot is hidden.
		for (var i = 1; i <= 6; i++) {
			var name = "Item" + i;
			TF.Find(name).gameObject.SetActive (i <= count);		
		}
		// An odd count puts Item1 at the centre and mirrors pairs 180 apart, so 3 items sit at
		// -180, 0 and 180. An even count straddles the centre, so 4 items sit at -270, -90, 90 and
		// 270. An odd count is at most 5, so Item6 never needs a position in that branch.
		if (count % 2 == 1) {
			TF.Find("Item1").localPosition = new Vector3(0, 1, 0);
			TF.Find("Item2").localPosition = new Vector3(-180, 1, 0);
			TF.Find("Item3").localPosition = new Vector3(180, 1, 0);
			TF.Find("Item4").localPosition = new Vector3(-360, 1, 0);
			TF.Find("Item5").localPosition = new Vector3(360, 1, 0);
		}
		else {
			TF.Find("Item1").localPosition = new Vector3(90, 1, 0);
			TF.Find("Item2").localPosition = new Vector3(-90, 1, 0);
			TF.Find("Item3").localPosition = new Vector3(270, 1, 0);
			TF.Find("Item4").localPosition = new Vector3(-270, 1, 0);
			TF.Find("Item5").localPosition = new Vector3(450, 1, 0);
			TF.Find("Item6").localPosition = new Vector3(-450, 1, 0);
		}
	}
}
