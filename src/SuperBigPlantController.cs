/*
 * Manages one large farm plot, growing the planted seed's prefab through image stages by elapsed
 * real time and, on a click, showing the remaining time or harvesting for gold. Awake registers
 * the controller with FarmManager under the number at the end of its object name. Reset loads the
 * planted seed and must run before Update does anything. Update polls GrowUp every tenth frame.
 * Harvest pays out and runs a short fade and lift on the third stage image, after which either the
 * plot is cleared or the next GrowUp puts the plant back at its first stage.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class SuperBigPlantController : MonoBehaviour {
	private Animator animator = new Animator();

	private int selfNumber;
	private string seedId;
	private Transform prefabParentTF;
	private Transform prefabTF;
	public GameObject GO;
	public Transform TF;
	private RestTimeController restTimeController;
	private FarmSetting.BigPlantSettingBase bigPlantSetting;
	private bool isSeedPlanting;
	private SpriteRenderer[] plantImageSprite = new SpriteRenderer[4];
	private Transform plantImage3Transform;
	/// <summary>
	/// Frames between GrowUp calls; Update increments frameSkip before comparing, so with 10 GrowUp
	/// runs on every tenth frame.
	/// </summary>
	private int frameSkipCycle = 10;
	private bool isEnableHarvest;
	private bool harvestAnimating;
	/// <summary>
	/// Last stage applied to the images; GrowUp only touches the images when the computed stage
	/// differs from it.
	/// </summary>
	private int beforGrowStatus = -1;
	private int frameSkip;

	//	GrowStatus Method
	private int nowTime;
	private int growStartTime;
	private float timeGap;
	private int nowGrowStatus;

	//	Harvest Method
	private Vector3 screenPosition;

	public void Awake () {
		string[] nameSplit = gameObject.name.Split('_');
		// Takes the text after the last '_', e.g. "SuperBigPlant_3" gives 3; anything non-numeric
		// there makes int.Parse throw.
		selfNumber = int.Parse(nameSplit[nameSplit.Length-1]);
		GO = gameObject;
		TF = transform;
		prefabParentTF = TF.Find("PrefabParent");
		FarmManager.SetSuperBigPlantContoller (selfNumber, this);
		restTimeController      = TF.Find ("RestTime").GetComponent<RestTimeController>();
	}
	
	public void Initialize() {
		gameObject.AddComponent<UIDragScrollView> ().scrollView = Layout_Farm.uIDragScrollView.scrollView;
	}

	public void Reset () {
		seedId = UserData.Farm_GetSuperBigSoilSeedId (selfNumber);
		// An empty seed id means nothing is planted here, so no prefab is loaded and only the
		// rest-time view is hidden.
		if(seedId != string.Empty) {
			isSeedPlanting  = true;
			bigPlantSetting = FarmSetting.bigPlantSettings[seedId];

			// Children are gathered first and destroyed afterwards, removing any prefab left from
			// an earlier Reset before the new one is attached.
			List<GameObject> destroyChildList = new List<GameObject>();
			for(int i=0, length=prefabParentTF.childCount; i<length; i++) {
				destroyChildList.Add(prefabParentTF.GetChild(i).gameObject);
			}
			foreach(var child in destroyChildList) {
				Destroy(child);
			}


			GameObject prefab = (GameObject) Instantiate(Resources.Load("Scenes/FarmScene/Prefab/BigPlant/"+seedId)) as GameObject;
			prefabTF          = prefab.transform;
			prefabTF.parent   = prefabParentTF;
			prefabTF.localScale    = new Vector3(1f, 1f, 1f);
			prefabTF.localPosition = new Vector3(0f, 0f, 0f);
			plantImage3Transform  = prefabTF.Find ("GrowImage3");
			plantImageSprite[0] = prefabTF.Find ("GrowImage3/Image_1").GetComponent<SpriteRenderer> ();
			isEnableHarvest     = false;
			// Stage 0 counts as already shown, so the images stay as the prefab has them until the
			// computed stage reaches 1.
			beforGrowStatus     = 0;
			// Starts far above frameSkipCycle (10000 with the default 10), so the next Update
			// calls GrowUp at once instead of waiting ten frames.
			frameSkip = frameSkipCycle * 1000;
		}
		restTimeController.GO.SetActive (false);
	}

	public void Update() {
		if(isSeedPlanting == false) {
			return;
		}
		// The animator is advanced only during a harvest; the poll below still runs, but GrowUp
		// returns early while harvestAnimating is set.
		if(harvestAnimating) { animator.Update(Time.time); }
		frameSkip++;
		if(frameSkip < frameSkipCycle) {
			return;
		}
		frameSkip = 0;
		if(isEnableHarvest == false) {
			GrowUp ();
		}
	}

	public void OnClick() {
		if(isSeedPlanting == false) {
			return;
		}
		if(isEnableHarvest == false) {
			// The finish time is the stored grow start time plus growFinishTime, both in Unix
			// seconds.
			restTimeController.SetFinishTimeAndView((int)bigPlantSetting.growFinishTime + UserData.Farm_GetSuperBigSoilGrowStartTime(selfNumber), seedId);
		}else{
			Harvest();
		}
	}

	/// ******** Method
	private void GrowUp() {
		if(isEnableHarvest == true) {
			return;
		}
		if(harvestAnimating) {
			return;
		}
		
		nowTime        = LGS.Time.GetUnixTime();
		growStartTime  = UserData.Farm_GetSuperBigSoilGrowStartTime(selfNumber);
		// timeGap is a float, so the division below keeps its fraction until the int cast
		// truncates it.
		timeGap        = nowTime - growStartTime;

		if(timeGap >= bigPlantSetting.growFinishTime) {
			// Once the full time has passed, the stage is capped at growCount, which also enables
			// harvest below.
			nowGrowStatus = bigPlantSetting.growCount;
		}else{
			// For example, with growCount 3 and 300s to grow, 150s elapsed gives (int)(150/300*3) = 1.
			nowGrowStatus = (int)(timeGap / bigPlantSetting.growFinishTime * bigPlantSetting.growCount);
		}
		if(beforGrowStatus == nowGrowStatus) {
			return;
		}
		beforGrowStatus = nowGrowStatus;

		if(beforGrowStatus == bigPlantSetting.growCount) {
			isEnableHarvest = true;
		}
		// Stages 0 and 1 show GrowImage1; stage 2 shows GrowImage2 and stage 3 GrowImage3; any
		// higher stage hides all three.
		if(nowGrowStatus <= 1) {
			prefabTF.Find ("GrowImage1").gameObject.SetActive (true);
			prefabTF.Find ("GrowImage2").gameObject.SetActive (false);
			prefabTF.Find ("GrowImage3").gameObject.SetActive (false);
		}else{
			prefabTF.Find ("GrowImage1").gameObject.SetActive (false);
			prefabTF.Find ("GrowImage2").gameObject.SetActive (nowGrowStatus == 2);
			prefabTF.Find ("GrowImage3").gameObject.SetActive (nowGrowStatus == 3);
			// Undoes the fade, lift and scale that Harvest's animations leave on the third image.
			plantImageSprite[0].color = new Color(1f, 1f, 1f, 1f);
			plantImage3Transform.localPosition = new Vector3(0f, 0f, 0f);
			plantImage3Transform.localScale    = new Vector3(1f, 1f, 1f);
		}
	}

	public void Harvest() {
		if(isEnableHarvest == false) {
			return;
		}
		Sound.PlaySE_PlantHarvest ("SE_PlantHarvest");
		// Cleared first, so a second click during the animation does nothing.
		isEnableHarvest = false;
		
		// Restarting the grow clock makes the next GrowUp compute stage 0, which differs from
		// growCount and switches the images back to GrowImage1.
		UserData.Farm_SetSuperBigSoilGrowStartTime(selfNumber, LGS.Time.GetUnixTime ());
		
		screenPosition = FarmManager.GetScreenPosition (TF.localPosition.x, TF.localPosition.y);
		
		// Gold is bigPlantGoldBase times getGoldMagnification, truncated to long; e.g. 100 × 1.5
		// gives 150. The same amount is passed to the flying coins.
		UserData.UpGoldCount ((long)(Layout_Farm.farmLevelSetting.bigPlantGoldBase * bigPlantSetting.getGoldMagnification));
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(bigPlantSetting.flyingCoinCount, (long)(Layout_Farm.farmLevelSetting.bigPlantGoldBase * bigPlantSetting.getGoldMagnification), screenPosition, false);
		
		harvestAnimating = true;
		animator.Add("HarvestAlpha", 0.4f, 0.0f, 1.0f, 0.0f, Animator.Animation.Linear, null, null, delegate(float r) {
			plantImageSprite[0].color = new Color(1f, 1f, 1f, r);
		}, delegate() {
			harvestAnimating = false;
			// The plot is cleared only if more than deadTimeSecond has passed since the soil's set
			// time; otherwise the plant stays and regrows from stage 0.
			if(LGS.Time.GetUnixTime() > UserData.Farm_GetSuperBigSoilSetTime(selfNumber) + bigPlantSetting.deadTimeSecond) {
				UserData.Farm_SetSuperBigSoilSeedId(selfNumber, string.Empty);
				isSeedPlanting             = false;
				Destroy (prefabTF.gameObject);
			}
		});
		// Runs alongside the fade for 0.4 s, moving the third image up by r × 200 and scaling it
		// to 1 + r × 0.7 (1.7 at r = 1).
		animator.Add("Harvest", 0.4f, 0.0f, 0.0f, 1.0f, Animator.Animation.Linear, null, null, delegate(float r) {
			plantImage3Transform.localPosition = new Vector3(0f, r*200, 0f);
			plantImage3Transform.localScale    = new Vector3(1f+r*0.7f, 1f+r*0.7f, 1f+r*0.7f);
		}, null);
	}
}
