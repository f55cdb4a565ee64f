/*
 * Keeps the farm's shops, plants and larger plants in static dictionaries, then runs the farm
 * scene's periodic behavior from them: it initializes and resets every registered controller,
 * restores the train and wild bill state from saved user data, and keeps switching objects on or
 * off depending on whether they lie near the visible area. ShopAwaker and PlantAwaker create the
 * shop and plant dictionaries, which the Set methods then fill, so both must run before
 * FarmManager.Initialize walks them. Initialize builds the tree, wild bill, park and rail lookups
 * that Reset and its loops read, so it must come before Reset. The recurring checks reschedule
 * themselves through named wait tasks. The remaining classes are small sprite animations.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using LGS = com.dornetro.unityLibraries.L2.LGS;

public class FarmManager : L2_MonoBehaviour {

	/// <summary>
	/// Minimum gap in seconds between wild bill falls, compared in WildBillCheck against the saved
	/// last fall time.
	/// </summary>
	public const int wildBillFallCycleSecond = 1800;

	/// <summary>
	/// Keyed by shop id. ShopAwaker.Initialize creates it, so SetShopContoller throws on a null
	/// dictionary if it is called earlier.
	/// </summary>
	public static Dictionary <string, ShopContoller> shopContoller;
	/// <summary>
	/// Keyed by plantId plus "_" plus plant number. For example, plantId "A" with number 2 is
	/// stored under "A_2". PlantAwaker.Initialize recreates this dictionary.
	/// </summary>
	public static Dictionary <string, PlantController> plantController;
	/// <summary>
	/// Keyed by the plant number turned into a string. It is created once with the class and never
	/// recreated here, so earlier entries stay unless they are overwritten.
	/// </summary>
	private static Dictionary <string, BigPlantController> bigPlantController = new Dictionary <string, BigPlantController> ();
	private static Dictionary <string, SuperBigPlantController> superBigPlantController = new Dictionary <string, SuperBigPlantController> ();

	/// <summary>
	/// Shops grouped by road number. Initialize creates only keys 0 to 8, so a roadNumber outside
	/// that range makes the lookup throw KeyNotFoundException.
	/// </summary>
	private static Dictionary <int, List <ShopContoller>> shopListOnRoad ;
	/// <summary>
	/// Maps plantId, then harvest group, to the plants in that group. Plants with harvest group 0
	/// are never added.
	/// </summary>
	private static Dictionary <string, Dictionary <int, List <PlantController>>> plantHarvestGrounpList;

	private bool _enableTimeProgress;
	private Dictionary <int, WildBillContorller> wildBillContorller;
	private Dictionary <string, GameObject> treeObject;
	
	private static PropertySetting.RealPropertyData realPropertyData_temp;
	private List <int> WildBillFall_temp;
	private static PlantController[] harvestTarget;
	private static Vector3 screenPosition;
	private static float asobiByScale;
	private Vector2 PositionActive_Tree_temp;

	/// <summary>
	/// The park and rail arrays are parallel: the same index holds a child's Transform and its
	/// GameObject.
	/// </summary>
	private Transform [] positionActiveParkTF;
	private GameObject [] positionActiveParkGO;
	private Transform [] positionActiveRailTF;
	private GameObject [] positionActiveRailGO;

	/// <summary>
	/// Assigning by index replaces any controller already stored under the same id, without
	/// throwing.
	/// </summary>
	public static void SetShopContoller (string shopId, ShopContoller setShopContoller) {
		shopContoller[shopId] = setShopContoller;
	}
	public static void SetPlantContoller (string plantId, int plantNumber, PlantController setPlantContoller) {
		plantController[plantId + "_" + plantNumber] = setPlantContoller;
	}
	public static void SetBigPlantContoller (int plantNumber, BigPlantController setBigPlantContoller) {
		bigPlantController[string.Empty + plantNumber] = setBigPlantContoller;
	}
	public static void SetSuperBigPlantContoller (int plantNumber, SuperBigPlantController setSuperBigPlantContoller) {
		superBigPlantController[string.Empty + plantNumber] = setSuperBigPlantContoller;
	}

	/// <summary>
	/// Returns a fresh array built from the road's list. It throws if called before Initialize or
	/// with a roadId outside 0 to 8.
	/// </summary>
	public static ShopContoller[] GetShopContollerListByRoadId (int roadId) {
		return shopListOnRoad[roadId].ToArray ();
	}

	/// <summary>
	/// Throws if the plantId or the group was never indexed, and that includes every group 0.
	/// </summary>
	private static PlantController[] GetPlantHarvestGrounpList (string plantId , int harvestGroupId)  {
		return plantHarvestGrounpList[plantId][harvestGroupId].ToArray ();
	}

	/// <summary>
	/// Within this class only Reset writes the backing field, and it sets it to true.
	/// </summary>
	public bool enableTimeProgress {
		get {
			return _enableTimeProgress;
		}
	}

	public void Initialize () {

		shopListOnRoad = new Dictionary <int, List <ShopContoller>> {
			{0, new List <ShopContoller> {}},
			{1, new List <ShopContoller> {}},
			{2, new List <ShopContoller> {}},
			{3, new List <ShopContoller> {}},
			{4, new List <ShopContoller> {}},
			{5, new List <ShopContoller> {}},
			{6, new List <ShopContoller> {}},
			{7, new List <ShopContoller> {}},
			{8, new List <ShopContoller> {}}
		};
		// Each shop's Initialize runs before its realShopData.roadNumber is read to pick the road
		// list.
		foreach (KeyValuePair<string, ShopContoller> iterator in shopContoller) {
			iterator.Value.Initialize ();
			shopListOnRoad[iterator.Value.realShopData.roadNumber].Add (iterator.Value);
		}

		plantHarvestGrounpList = new Dictionary <string, Dictionary <int, List <PlantController>>> ();
		foreach (KeyValuePair<string, PlantController> iterator in plantController) {
			// Harvest group 0 means the plant is left out of the group index, but it is still
			// initialized below. Plants read realPlantData before their own Initialize, the
			// reverse of the shop order above.
			if (iterator.Value.realPlantData.harvestGroup != 0) {
				if (!plantHarvestGrounpList.ContainsKey(iterator.Value.plantId)) {
					plantHarvestGrounpList[iterator.Value.plantId] = new Dictionary <int, List <PlantController>> ();
				}
				if (!plantHarvestGrounpList[iterator.Value.plantId].ContainsKey(iterator.Value.realPlantData.harvestGroup)) {
					plantHarvestGrounpList[iterator.Value.plantId][iterator.Value.realPlantData.harvestGroup] = new List <PlantController> ();
				}
				plantHarvestGrounpList[iterator.Value.plantId][iterator.Value.realPlantData.harvestGroup].Add (iterator.Value);
			}
			iterator.Value.Initialize ();
		}
		
		foreach (KeyValuePair<string, BigPlantController> iterator in bigPlantController) {
			iterator.Value.Initialize ();
		}
		foreach (KeyValuePair<string, SuperBigPlantController> iterator in superBigPlantController) {
			iterator.Value.Initialize ();
		}

		treeObject = new Dictionary <string, GameObject> ();
		// Trees are keyed by child name. PositionActive_Tree looks up "1", "2", "6", "7", "9",
		// "10", "11" and "12", and each lookup throws if the child is missing.
		Transform treeTF = transform.parent.Find("Scroll/Sizer/Ground/Tree");
		for (int i = 0; i < treeTF.childCount; i ++) {
			Transform child = treeTF.GetChild (i);
			treeObject[child.name] = child.gameObject;
		}

		wildBillContorller = new Dictionary <int, WildBillContorller> ();
		Transform wildBillTF = transform.parent.Find("Scroll/Sizer/WildBills");
		// Expects exactly children WildBill_1 to WildBill_12. Transform.Find returns null for a
		// missing name, so GetComponent would then throw.
		for (int i = 1; i <= 12; i ++) {
			wildBillContorller[i] = wildBillTF.Find ("WildBill_" + i).GetComponent <WildBillContorller> ();
			wildBillContorller[i].selfNumber = i;
		}
		int positionActiveParkTF_length = transform.parent.Find("Scroll/Sizer/Ground/Park").childCount;
		positionActiveParkTF = new Transform [positionActiveParkTF_length];
		positionActiveParkGO = new GameObject [positionActiveParkTF_length];
		for (int i = 0; i < positionActiveParkTF_length; i ++) {
			positionActiveParkTF[i] = transform.parent.Find("Scroll/Sizer/Ground/Park").GetChild (i);
			positionActiveParkGO[i] = positionActiveParkTF[i].gameObject;
		}
		int positionActiveRailTF_length = transform.parent.Find("Scroll/Sizer/Ground/Rail").childCount;
		positionActiveRailTF = new Transform [positionActiveRailTF_length];
		positionActiveRailGO = new GameObject [positionActiveRailTF_length];
		for (int i = 0; i < positionActiveRailTF_length; i ++) {
			positionActiveRailTF[i] = transform.parent.Find("Scroll/Sizer/Ground/Rail").GetChild (i);
			positionActiveRailGO[i] = positionActiveRailTF[i].gameObject;
		}
	}
	/// <summary>
	/// Clears pending wait tasks first. Each call below schedules its repeat again, so this reset
	/// starts a fresh set of loops.
	/// </summary>
	public void Reset () {

		TaskAllClear ();
		_enableTimeProgress = true;

		foreach (KeyValuePair<string, ShopContoller> iterator in shopContoller) {
			iterator.Value.Reset ();
		}
		foreach (KeyValuePair<string, PlantController> iterator in plantController) {
			iterator.Value.Reset ();
		}
		foreach (KeyValuePair<string, BigPlantController> iterator in bigPlantController) {
			iterator.Value.Reset ();
		}
		foreach (KeyValuePair<string, SuperBigPlantController> iterator in superBigPlantController) {
			iterator.Value.Reset ();
		}

		// With station level 0 the train is left alone. Otherwise a train already in the field is
		// placed back. If the restart time plus 300 seconds has passed, the train starts partway
		// in; for example, restart 1000 and now 1300 starts it.
		if (UserData.Farm_GetStationLevel () != 0) {
			if (UserData.Farm_IsTrainInField ()) {
				Layout_Farm.trainController.TrainInField ();
			} else if (LGS.Time.GetUnixTime () >= UserData.Farm_GetTrainRestartTime () + 300) {
				Layout_Farm.trainController.TrainComeHalfStart ();
			}
		}
		// Status 0 is an empty slot, since WildBillFall treats 0 as free. Any other value shows
		// the bill with that status.
		for (int i = 1; i <= 12; i ++) {
			wildBillContorller[i].SetOnField (UserData.Farm_GetWildBillStatus (i));
		}

		// Each call does its work once right away and schedules its own repeat.
		PositionActive_Shop ();
		PositionActive_Plant ();
		PositionActive_WildBill ();
		PositionActive_Tree ();
		PositionActive_Park ();
		PositionActive_Rail ();
		TrainCheck ();
		WildBillCheck ();
	}
	/// <summary>
	/// Returns before scheduling when the station level is 0, so train polling stops until the next
	/// Reset. Otherwise the 5-second repeat is queued before the remaining early return, so polling
	/// goes on while a train is present.
	/// </summary>
	private void TrainCheck () {
		if (StationController.stationLevel == 0) {
			return;
		}
		AddWaitTask ("TrainCheck_wait", 5, delegate() {}, delegate (){
			TrainCheck ();
		});
		if (Layout_Farm.trainController.moveStatus != TrainController.MoveStatus.Absence) {
			return;
		}
		// Uses the same 300-second delay after the restart time as Reset.
		if (LGS.Time.GetUnixTime () >= UserData.Farm_GetTrainRestartTime () + 300) {
			Layout_Farm.trainController.TrainCome ();
		}
	}
	/// <summary>
	/// Polls every 5 seconds. For example, a last fall at 10000 allows the next fall from 11800 on.
	/// The timestamp is updated even when WildBillFall finds no free slot, so the next try waits a
	/// full cycle.
	/// </summary>
	private void WildBillCheck () {
		AddWaitTask ("WildBillCheck_wait", 5, delegate() {}, delegate (){
			WildBillCheck ();
		});
		if (LGS.Time.GetUnixTime () < UserData.Farm_GetLastBillFallUnixTime () + wildBillFallCycleSecond) {
			return;
		}
		WildBillFall ();
		UserData.Farm_SetLastBillFallUnixTime (LGS.Time.GetUnixTime ());
	}
	/// <summary>
	/// Picks one free slot uniformly from the twelve and gives it a status by weighted chance.
	/// </summary>
	public void WildBillFall () {
		WildBillFall_temp = new List <int> ();
		for (int i = 1; i <= 12; i ++) {
			if (UserData.Farm_GetWildBillStatus (i) == 0) {
				WildBillFall_temp.Add (i);
			}
		}
		// When all twelve slots are occupied, nothing falls.
		if (WildBillFall_temp.Count == 0) {
			return;
		}
		int wildBillNumber = WildBillFall_temp[Random.Range (0, WildBillFall_temp.Count)];
		// The integer Random.Range excludes its maximum, so rnd is 0 to 398 (399 values). Values 0
		// to 2 give status 3 (3/399), 3 to 242 give status 2 (240/399), and 243 to 398 give status
		// 1 (156/399).
		int rnd = Random.Range (0, 399);
		if (rnd < 3) {
			wildBillContorller[wildBillNumber].SetOnField (3);
			UserData.Farm_SetWildBillStatus (wildBillNumber, 3);
		}else if (rnd < 243) {
			wildBillContorller[wildBillNumber].SetOnField (2);
			UserData.Farm_SetWildBillStatus (wildBillNumber, 2);
		}else {
			wildBillContorller[wildBillNumber].SetOnField (1);
			UserData.Farm_SetWildBillStatus (wildBillNumber, 1);
		}
	}
	
	/// <summary>
	/// Harvests every plant in the group from an array copy of its list. It throws for unindexed
	/// ids or groups, including group 0.
	/// </summary>
	public static void HarvestPlantByHarverstGroup (string plantId, int harvestGroup) {
		harvestTarget = plantHarvestGrounpList[plantId][harvestGroup].ToArray ();
		foreach (PlantController controller in harvestTarget) {
			controller.Harvest ();
		}
	}
	/// <summary>
	/// Ties z to y, so z grows by 0.1 per unit of y plus zGap. For example, y 500 gives z 50.
	/// </summary>
	public static Vector3 GetRealPosition (float x, float y, float zGap = 0F) {
		return new Vector3 (x, y, y * 0.1F + zGap);
	}
	/// <summary>
	/// Converts sizer-local coordinates into scroll-parent space by scaling, then offsetting. For
	/// example, x 100 at scale 0.5 with scroll x -30 gives 20.
	/// </summary>
	public static Vector3 GetScreenPosition (float x, float y) {
		x *= Layout_Farm.sizerTF.localScale.x;
		y *= Layout_Farm.sizerTF.localScale.y;
		x += Layout_Farm.scrollTF.localPosition.x;
		y += Layout_Farm.scrollTF.localPosition.y;
		return new Vector3 (x, y, 0F);
	}
	/// <summary>
	/// The visible box is ±700 in x and ±500 in y, widened on every side by targetScale × 200. For
	/// example, scale 1 gives ±900 and ±700. A point exactly on the edge counts as inside.
	/// </summary>
	public static bool IsInScreen (float x, float y, float targetScale = 0F) {
		screenPosition = GetScreenPosition (x, y);
		asobiByScale = targetScale * 200;
		if (screenPosition.x > 700 + asobiByScale || screenPosition.x < -700 - asobiByScale) {
			return false;
		}
		if (screenPosition.y > 500 + asobiByScale || screenPosition.y < -500 - asobiByScale) {
			return false;
		}
		return true;
	}

	/// <summary>
	/// Shops with viewEnable false are skipped and keep whatever active state they had. The repeat
	/// interval is drawn again from 0.2 to 0.25 seconds on every pass.
	/// </summary>
	private void PositionActive_Shop () {
		foreach (KeyValuePair<string, ShopContoller> iterator in shopContoller) {
			if (!iterator.Value.viewEnable) {
				continue;
			}
			iterator.Value.GO.SetActive (IsInScreen (iterator.Value.TF.localPosition.x, iterator.Value.TF.localPosition.y, 1));
		}
		AddWaitTask ("PositionActive_Shop_wait", Random.Range (0.2F, 0.25F), delegate() {}, delegate (){
			PositionActive_Shop ();
		});
	}
	private void PositionActive_Plant () {
		foreach (KeyValuePair<string, PlantController> iterator in plantController) {
			if (!iterator.Value.viewEnable) {
				continue;
			}
			iterator.Value.GO.SetActive (IsInScreen (iterator.Value.TF.localPosition.x, iterator.Value.TF.localPosition.y, 0.5F));
		}
		AddWaitTask ("PositionActive_Plant_wait", Random.Range (0.2F, 0.25F), delegate() {}, delegate (){
			PositionActive_Plant ();
		});
	}
	/// <summary>
	/// Works like the shop pass, but bills whose isEnbable is false are skipped.
	/// </summary>
	private void PositionActive_WildBill () {
		foreach (KeyValuePair<int, WildBillContorller> iterator in wildBillContorller) {
			if (!iterator.Value.isEnbable) {
				continue;
			}
			iterator.Value.GO.SetActive (IsInScreen (iterator.Value.TF.localPosition.x, iterator.Value.TF.localPosition.y, 0.5F));
		}
		AddWaitTask ("PositionActive_WildBill_wait", Random.Range (0.2F, 0.25F), delegate() {}, delegate (){
			PositionActive_WildBill ();
		});
	}
	private void PositionActive_Tree () {
		// Reverses GetScreenPosition for the screen point (0, 0), giving the sizer-space point at
		// the view center. For example, scroll x -400 at scale 2 gives 200. Each tree below
		// switches on fixed thresholds of that center.
		PositionActive_Tree_temp = new Vector2 ((0 - Layout_Farm.scrollTF.localPosition.x) / Layout_Farm.sizerTF.localScale.x, (0 - Layout_Farm.scrollTF.localPosition.y) / Layout_Farm.sizerTF.localScale.y);
		if (PositionActive_Tree_temp.y > 800) {
			treeObject["1"].SetActive (true);
		}else {
			treeObject["1"].SetActive (false);
		}
		if (PositionActive_Tree_temp.x > 200 && PositionActive_Tree_temp.y > -100) {
			treeObject["2"].SetActive (true);
		}else {
			treeObject["2"].SetActive (false);
		}
		if (PositionActive_Tree_temp.x < 300 && PositionActive_Tree_temp.y > 400) {
			treeObject["6"].SetActive (true);
		}else {
			treeObject["6"].SetActive (false);
		}
		if (PositionActive_Tree_temp.x < 1100 && PositionActive_Tree_temp.y > -30) {
			treeObject["7"].SetActive (true);
		}else {
			treeObject["7"].SetActive (false);
		}
		if (PositionActive_Tree_temp.x < 600 && PositionActive_Tree_temp.y > -1400) {
			treeObject["10"].SetActive (true);
		}else {
			treeObject["10"].SetActive (false);
		}
		if (PositionActive_Tree_temp.x > -300) {
			treeObject["9"].SetActive (true);
		}else {
			treeObject["9"].SetActive (false);
		}
		if (PositionActive_Tree_temp.y < 1000) {
			treeObject["11"].SetActive (true);
		}else {
			treeObject["11"].SetActive (false);
		}
		if (PositionActive_Tree_temp.x > -700 && PositionActive_Tree_temp.y < -100) {
			treeObject["12"].SetActive (true);
		}else {
			treeObject["12"].SetActive (false);
		}
		AddWaitTask ("PositionActive_Tree_wait", Random.Range (0.2F, 0.25F), delegate() {}, delegate (){
			PositionActive_Tree ();
		});
	}
	private void PositionActive_Park () {
		// Walks every cached park child; unlike shops and plants, there is no flag check here.
		int plantActive_Tree_min = positionActiveParkTF.Length;
		for (int i = 0; i < plantActive_Tree_min; i ++) {
			positionActiveParkGO[i].SetActive (IsInScreen (positionActiveParkTF[i].localPosition.x, positionActiveParkTF[i].localPosition.y, 0.5F));
		}
		AddWaitTask ("PositionActive_Park_wait", Random.Range (0.2F, 0.25F), delegate() {}, delegate (){
			PositionActive_Park ();
		});
	}
	private void PositionActive_Rail () {
		int plantActive_Tree_min = positionActiveRailTF.Length;
		for (int i = 0; i < plantActive_Tree_min; i ++) {
			positionActiveRailGO[i].SetActive (IsInScreen (positionActiveRailTF[i].localPosition.x, positionActiveRailTF[i].localPosition.y, 1));
		}
		AddWaitTask ("PositionActive_Rail_wait", Random.Range (0.2F, 0.25F), delegate() {}, delegate (){
			PositionActive_Rail ();
		});
	}
}
/// <summary>
/// Recreates the plant dictionary. For each plant setting, it wakes the children named key_1 up to
/// key_n, where n is the length of buyableFarmLevel. A missing child gives null from Find and then
/// throws.
/// </summary>
public class PlantAwaker : MonoBehaviour {
	
	private Transform TF;
	
	public void Initialize () {
		FarmManager.plantController = new Dictionary <string, PlantController> ();
		TF = transform;
		Dictionary <string, FarmSetting.PlantSettingBase> plantSetting = FarmSetting.GetAllPlantSetting ();
		foreach ( KeyValuePair<string, FarmSetting.PlantSettingBase> iterator in plantSetting ) {
			for ( int i = 1; i <= iterator.Value.buyableFarmLevel.Length ; i ++ ) {
				TF.Find (iterator.Key + "/" + iterator.Key + "_" + i).GetComponent <PlantController> ().AwakeByAwaker ();
			}
		}
	}
}
/// <summary>
/// Destroys every existing child, then instantiates a prefab under this transform for each shop
/// whose saved level is not 0. The prefab is loaded by shop key and woken with that key.
/// </summary>
public class ShopAwaker : MonoBehaviour {
	
	private Transform TF;
	
	public void Initialize () {
		FarmManager.shopContoller = new Dictionary <string, ShopContoller> ();
		TF = transform;
		int childCount = TF.childCount;
		GameObject[] childGameObject = new GameObject [childCount];
		for (int i = 0; i < childCount; i ++) {
			childGameObject[i] = TF.GetChild (i).gameObject;
		}
		// Unity's Destroy takes effect at the end of the frame, so the old children still count
		// toward childCount during this call.
		foreach (GameObject child in childGameObject) {
			Destroy (child);
		}
		Dictionary <string, FarmSetting.ShopSettingBase> shopSetting = FarmSetting.GetAllShopSetting ();
		foreach ( KeyValuePair<string, FarmSetting.ShopSettingBase> iterator in shopSetting ) {
			if (UserData.Farm_GetShopLevel (iterator.Key) == 0) {
				continue;
			}
			GameObject _tmpPrefab = Asset.Load (iterator.Key, typeof (GameObject)) as GameObject;
            GameObject tmpObj = (GameObject)Instantiate (_tmpPrefab);
			Transform tmpTf = tmpObj.transform;
			// Setting parent this way keeps the world position, so localScale and localPosition
			// are set explicitly afterward, the position taken from the prefab.
			tmpTf.parent = TF;											
			tmpTf.localScale = new Vector3 (1, 1, 1);
			tmpTf.localPosition = _tmpPrefab.transform.localPosition;
			tmpObj.GetComponent <ShopContoller> ().AwakeByAwaker (iterator.Key);
		}
	}
}
/// <summary>
/// Enabling the object clears pending tasks and starts the cycle again. SetAnimation shows frame 1
/// right away. It then queues wait tasks for frames 2, 3, 4, 5, 4, 3, 2, 1, each with a 0.1-second
/// wait, and a last task with a random 0 to 2 second wait that calls SetAnimation again.
/// </summary>
public class MainShopTopCatAnimation : L2_MonoBehaviour {

	private SpriteRenderer catSR;
	public SpriteManager spriteManager;

	void OnEnable () {
		catSR = GetComponent <SpriteRenderer> ();
		TaskAllClear ();
		SetAnimation ();
	}
	void SetAnimation () {
		catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_1");
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_2");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_3");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_4");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_5");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_4");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_3");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_2");
		});
		AddWaitTask ("Animation",0.1F, null, delegate () {
			catSR.sprite = spriteManager.GetSprite ("MainShop1_Animation1_1");
		});
		AddWaitTask ("Animation",Random.Range (0F, 2F), null, delegate () {
			SetAnimation ();
		});
	}
}
/// <summary>
/// Runs a looping fade. animationTime falls by a quarter per second, so going from 1 to 0 takes 4
/// seconds. It then stays invisible down to -0.2 (0.8 seconds more) and wraps to 1. OnEnable starts
/// each instance at a random phase.
/// </summary>
public class SmokeAnimation : MonoBehaviour {

	private Transform TF;
	private Vector3 startPosition;
	private SpriteRenderer smokeSprite;
	private float animationTime;
	private float z, newX, newY, scale;

	public void Awake() {
		TF = transform;
		startPosition = TF.localPosition;
		smokeSprite = GetComponent <SpriteRenderer>();
		z = startPosition.z;
		smokeSprite.sprite = ((GameObject)Resources.Load ("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent <SpriteManager> ().GetSprite ("smoke");
	}
	public void OnEnable () {
		animationTime = Random.Range(0F, 1F);
	}
	public void Update () {
		animationTime -= Time.deltaTime / 4F;
		if(animationTime < -0.2F){
			animationTime = 1F;
		}
		if(animationTime < 0F){
			smokeSprite.color = new Color(1F, 1F, 1F, 0F);
		}else{
			smokeSprite.color = new Color(1F, 1F, 1F, animationTime);
		}
		
		// The offset grows as animationTime falls: at 0 it is 50 right and 200 up, and at -0.2 it
		// is 60 and 240 while invisible.
		newX = startPosition.x + (50F * (1F - animationTime));
		newY = startPosition.y + (200F * (1F - animationTime));
		TF.localPosition = new Vector3(newX, newY, z);
		
		// Scale runs from 100 at time 1 to 200 at 0 and 220 at -0.2.
		scale = (2.0F - animationTime) * 100F;
		TF.localScale = new Vector3 (scale, scale, scale);
	}
}
/// <summary>
/// Steps through frames TorchFire_1 to TorchFire_5 every 0.2 seconds and loops. The sprite cache is
/// static, so every instance refills the same entries in Start. Array.Find gives null for a name
/// that is absent.
/// </summary>
public class TorchFireAnimation : MonoBehaviour {
	private const float cycle = 0.2F;
	
	private SpriteRenderer fireSprite;
	
	
	private int step;
	private float wait;
	private static Dictionary <string, Sprite> spriteCache = new Dictionary <string, Sprite> ();
	
	private void Start () {
		fireSprite = GetComponent <SpriteRenderer> ();
		Sprite[] tmpList = Resources.LoadAll <Sprite> ("Scenes/FarmScene/Image/Ground/FarmBackgroundSprites");
		spriteCache["TorchFire_1"] = System.Array.Find (tmpList, delegate (Sprite sprite) { return sprite.name.Equals ("TorchFire_1"); });
		spriteCache["TorchFire_2"] = System.Array.Find (tmpList, delegate (Sprite sprite) { return sprite.name.Equals ("TorchFire_2"); });
		spriteCache["TorchFire_3"] = System.Array.Find (tmpList, delegate (Sprite sprite) { return sprite.name.Equals ("TorchFire_3"); });
		spriteCache["TorchFire_4"] = System.Array.Find (tmpList, delegate (Sprite sprite) { return sprite.name.Equals ("TorchFire_4"); });
		spriteCache["TorchFire_5"] = System.Array.Find (tmpList, delegate (Sprite sprite) { return sprite.name.Equals ("TorchFire_5"); });
		step = 1;
		wait = cycle;
	}
	private void Update () {
		wait -= Time.deltaTime;
		if (wait > 0F) {
			return;
		}
		// The wait goes back to a full cycle instead of carrying the overshoot, so the frame
		// advances by at most one step per Update.
		wait = cycle;
		step ++;
		if (step > 5) {
			step = 1;
		}
		fireSprite.sprite = spriteCache["TorchFire_" + step];
	}
}
