/*
 * Builds and plays the farm level-up popup. SetPopup loads the prefab under the layout root,
 * prepares its PopupController and calls OpenPopup. OpenPopup clones a hidden item template once
 * for each train, station, big crop, shop, plant and cat that the current farm level unlocks, then
 * queues a reveal on the shared L2.Animator. Update advances that animator, the popup loop and a
 * spinning flash every frame. Closing restarts the farm BGM. OnDisable shows any level-up bonus
 * window, queues the tutorial or story for the level and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

public class Popup_FarmLevelUpController : com.dornetro.unityLibraries.L2_MonoBehaviour {

	/// <summary>
	/// Root for every later child lookup ("Alpha/Contents"), so all Find paths in this class are
	/// relative to it.
	/// </summary>
	private Transform popupTF;
	private PopupController popup;
	private Transform titleImageTF;
	private UISprite titleImage;
	private Transform FlashTF;

	/// <summary>
	/// Cloned item slots in creation order. Their count picks the layout case, and each one gets
	/// its own step in the staggered reveal.
	/// </summary>
	private List<Transform> newItemList;

	/// <summary>
	/// Random cat variant from 1 to 4, used to build sprite names such as "Cat3_2".
	/// </summary>
	private int cat1ImageNumber;
	private int cat2ImageNumber;
	private Transform cat1TF;
	private Transform cat2TF;
	private UISprite cat1Sprite;
	private UISprite cat2Sprite;


	/// <summary>
	/// Start and Initialize are called by hand so the PopupController is prepared before OpenPopup
	/// calls popup.OpenPopup in the same frame.
	/// </summary>
	public static void SetPopup(){
		GameObject o=GameObject.Instantiate(Resources.Load("Scenes/FarmScene/Prefab/Popup_FarmLevelUp/Popup_FarmLevelUp",typeof(GameObject)) )as GameObject;
		o.transform.parent=L2_LayoutRoot.lyaoutRootObject.transform;
		o.transform.localScale=new Vector3(1f,1f,1f);
		o.transform.localPosition=new Vector3(0f,0f,0f);
		o.GetComponent<PopupController>().Start();
		o.GetComponent<PopupController>().Initialize();
		o.GetComponent<Popup_FarmLevelUpController>().OpenPopup();
	}

	/// <summary>
	/// Shared by the reveal sequence and the looping cat jumps, and driven from Update with
	/// Time.time.
	/// </summary>
	L2.Animator animator=new L2.Animator();

	public void OpenPopup(){
		// At farm level 7 the server call is made with an empty callback, before any UI is built.
		if(UserData.Farm_GetFarmLevel()==7){
			Prize.EnableLoginBonusToServer(()=>{});
		}

		popup=GetComponent<PopupController>();
		popupTF=transform.Find("Alpha/Contents");
		titleImageTF=popupTF.Find("Popup_FarmLevelUp_Title");
		titleImage=titleImageTF.GetComponent<UISprite>();


		// The template stays inactive so it is never shown itself. Each clone is switched on
		// explicitly once it is filled in.
		GameObject newItemBase=popupTF.Find("NewItemBase").gameObject;
		newItemBase.SetActive(false);

		newItemList=new List<Transform>();

		FlashTF = popupTF.Find ("Flash");



		// Key 1 is always skipped, and the break keeps at most one train slot. If keys 2 and 3
		// both map to the current level, only the first one enumerated appears.
		if(FarmSetting.trainBuyableFarmLevel.ContainsValue (UserData.Farm_GetFarmLevel ())){
			foreach (KeyValuePair<int,int> pair in FarmSetting.trainBuyableFarmLevel) {
				if (pair.Key == 1) {
					continue;
				}
				if (pair.Value != UserData.Farm_GetFarmLevel ()) {
					continue;
				}

				GameObject obj = GameObject.Instantiate (newItemBase)as GameObject;
				Transform tran = obj.transform;
				tran.parent = popupTF.Find ("NewItemParent");
				tran.localScale = new Vector3 (1f, 1f, 1f);
				tran.Find ("Label").gameObject.SetActive (false);
				tran.Find ("Icon").GetComponent<UISprite> ().spriteName = "Train" + pair.Key;
				tran.Find ("WalkCatBase").gameObject.SetActive (false);
				tran.gameObject.SetActive (true);
				newItemList.Add (tran);
				break;
			}
		}

		if(FarmSetting.stationBuyableFarmLevel.ContainsValue (UserData.Farm_GetFarmLevel ())){
			foreach (KeyValuePair<int,int> pair in FarmSetting.stationBuyableFarmLevel) {
				if (pair.Key == 1) {
					continue;
				}
				if (pair.Value != UserData.Farm_GetFarmLevel ()) {
					continue;
				}

				GameObject obj = GameObject.Instantiate (newItemBase)as GameObject;
				Transform tran = obj.transform;
				tran.parent = popupTF.Find ("NewItemParent");
				tran.localScale = new Vector3 (1f, 1f, 1f);
				tran.Find ("Label").gameObject.SetActive (false);
				tran.Find ("Icon").GetComponent<UISprite> ().spriteName = "Station" + pair.Key;
				tran.Find ("WalkCatBase").gameObject.SetActive (false);
				tran.gameObject.SetActive (true);
				newItemList.Add (tran);
				break;
			}
		}

		// Unlike trains and stations, there is no break and no skip of key 1, so every matching
		// key gets a slot. A key other than 1 or 2 keeps the template's icon sprite.
		if (BigMashroomSetting.buyableFarmLevel.ContainsValue (UserData.Farm_GetFarmLevel ())) {
			foreach (KeyValuePair<int,int> pair in BigMashroomSetting.buyableFarmLevel) {
				if (pair.Value != UserData.Farm_GetFarmLevel ()) {
					continue;
				}
				
				GameObject obj = GameObject.Instantiate (newItemBase)as GameObject;
				Transform tran = obj.transform;
				tran.parent = popupTF.Find ("NewItemParent");
				tran.localScale = new Vector3 (1f, 1f, 1f);
				tran.Find ("Label").gameObject.SetActive (false);
				if (pair.Key == 1) {
					tran.Find ("Icon").GetComponent<UISprite> ().spriteName = "BigMushroom";
				} else if(pair.Key == 2){
					tran.Find ("Icon").GetComponent<UISprite> ().spriteName = "BigBambooShoot";
				}
				tran.Find ("WalkCatBase").gameObject.SetActive (false);
				tran.gameObject.SetActive (true);
				newItemList.Add (tran);
			}
		}

		// Each shop name is used directly as the icon sprite name.
		string[] newShopArray=FarmSetting.GetNewShopAtFarmLevel (UserData.Farm_GetFarmLevel ());

		for(int i=0;i<newShopArray.Length;i++){
			string name=newShopArray[i];

			GameObject obj = GameObject.Instantiate (newItemBase)as GameObject;
			Transform tran = obj.transform;
			tran.parent = popupTF.Find ("NewItemParent");
			tran.localScale = new Vector3 (1f, 1f, 1f);
			tran.Find ("Label").gameObject.SetActive (false);
			tran.Find ("Icon").GetComponent<UISprite> ().spriteName = name;
			tran.Find ("WalkCatBase").gameObject.SetActive (false);
			tran.gameObject.SetActive (true);
			newItemList.Add (tran);
		}


		// Plant slots keep their Label and show the count: a value of 3 shows "×3".
		Dictionary<string,int> plantDic=FarmSetting.GetNewPlantAtFarmLevel (UserData.Farm_GetFarmLevel());
		foreach(KeyValuePair<string,int> pair in plantDic){
			GameObject obj = GameObject.Instantiate (newItemBase)as GameObject;
			Transform tran = obj.transform;
			tran.parent = popupTF.Find ("NewItemParent");
			tran.localScale = new Vector3 (1f, 1f, 1f);
			tran.Find ("Label").GetComponent<UILabel> ().text = "×"+pair.Value;
			tran.Find ("Icon").GetComponent<UISprite> ().spriteName = pair.Key;
			tran.Find ("WalkCatBase").gameObject.SetActive (false);
			tran.gameObject.SetActive (true);
			newItemList.Add (tran);
		}


		// For each new cat, the popup's main label text is replaced and the icon is hidden.
		// WalkCatBase is put into ShopMode with the cat's data instead.
		string[] newCatArray=WalkCatSetting.GetNewCatAtFarmLevel_ByFarmLevel (UserData.Farm_GetFarmLevel ());

		for(int i=0;i<newCatArray.Length;i++){
			string name=newCatArray[i];

			popupTF.Find("Label").GetComponent<UILabel> ().text = "新しいねこさんが村にやってきました。";

			GameObject obj = GameObject.Instantiate (newItemBase)as GameObject;
			Transform tran = obj.transform;
			tran.parent = popupTF.Find ("NewItemParent");
			tran.localScale = new Vector3 (1f, 1f, 1f);
			tran.Find ("Label").gameObject.SetActive (false);
			tran.Find ("Icon").gameObject.SetActive (false);
			tran.Find ("WalkCatBase").GetComponent<WalkCatController> ().ShopMode(WalkCatSetting.GetRealWalkCatData(name));
			tran.Find ("WalkCatBase").gameObject.SetActive (true);
			tran.gameObject.SetActive (true);
			newItemList.Add (tran);
		}




		// Fixed local positions for the title, OK button, image and label, set before the slots
		// are laid out.
		popupTF.Find ("Popup_FarmLevelUp_Title").localPosition = new Vector3 (0f, 187f, 0f);
		popupTF.Find ("Popup_FarmLevelUp_ButtonOK").localPosition = new Vector3 (-10f, 26f, 0f);
		popupTF.Find ("Popup_FarmLevelUp_Image1").localPosition = new Vector3 (0f, -62f, 0f);
		popupTF.Find ("Label").localPosition = new Vector3 (0f, 107f, 0f);

		// With one item it is centred at x 0. With two they sit at x -120 and 120. For any other
		// count, no position is set here.
		switch (newItemList.Count) {
		case 1:
			newItemList [0].localPosition = new Vector3 (0f, -20f, 0f);
			break;
		case 2:
			newItemList [0].localPosition = new Vector3 (-120f, -20f, 0f);
			newItemList [1].localPosition = new Vector3 (120f, -20f, 0f);
			break;
		}

		// The tap sound plays before ClosePopup. Teardown happens later, in OnDisable.
		L2.ClickEvent.SetOnClickEvent (popupTF.Find ("Popup_FarmLevelUp_ButtonOK"), () => {
			L2.Sound.PlaySEAutoChannel (L2.Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip,1f);
			ClosePopup (); 
		});

		// The BGM stops so the fanfare plays alone. ClosePopup starts the farm BGM again.
		L2.Sound.StopBGM ();
		L2.Sound.PlaySEAutoChannel (L2.Asset.Load("SE_Fanfare", typeof(AudioClip)) as AudioClip,1f);

		// SetViewAnimation hides the elements before popup.OpenPopup shows the popup.
		SetViewAnimation ();
		popup.OpenPopup ();
	}




	public void Update(){
		animator.Update (Time.time);
		popup.Loop ();

		// Turns -30 degrees per second about z, so 3 seconds gives -90 degrees. The turn is
		// applied even while the flash is still inactive.
		FlashTF.Rotate (0f, 0f, -30f * Time.deltaTime);
	}

	public void ClosePopup(){
		Sound.PlayBGM_Farm ();
		popup.ClosePopup ();
	}

	/// <summary>
	/// storySet reads the farm level when it runs. At levels 4 and 5 it starts the tutorial
	/// directly, and again in the story callback if a story exists for that level.
	/// </summary>
	public void OnDisable(){
		System.Action storySet=()=>{
			if(UserData.Farm_GetFarmLevel()==4){
				TutorialManager.SetTutorialStart("FarmLV4");
			}

			if(UserData.Farm_GetFarmLevel()==5){
				TutorialManager.SetTutorialStart("FarmLV5");
			}

			if(StoryController.storyData.ContainsKey("FarmLV_"+UserData.Farm_GetFarmLevel())){
				StoryController.SetStoryReady("FarmLV_"+UserData.Farm_GetFarmLevel(),()=>{

					if(UserData.Farm_GetFarmLevel()==2){
						TutorialManager.SetTutorialStart("PowerUpOpen");
					}else if(UserData.Farm_GetFarmLevel()==3){
						TutorialManager.SetTutorialStart("AddCharacter");
					}else if(UserData.Farm_GetFarmLevel()==4){
						TutorialManager.SetTutorialStart("FarmLV4");
					}else if(UserData.Farm_GetFarmLevel()==5){
						TutorialManager.SetTutorialStart("FarmLV5");
					}else if(UserData.Farm_GetFarmLevel()==6){
						TutorialManager.SetTutorialStart("FarmLV6");
					}else if(UserData.Farm_GetFarmLevel()==7){
						TutorialManager.SetTutorialStart("FarmLV7");
					}else if(UserData.Farm_GetFarmLevel()==8){
						KamishibaiController.SetKamishibai (3, ()=>{});
					}
				});
			}
		};


		// With no levelUpBonus the story step runs at once. Otherwise it runs when the bonus
		// window's callback fires. Destroy follows straight away without waiting, and storySet
		// uses only static members.
		FarmSetting.FarmLevelDataBase data=FarmSetting.GetRealFarmLevelData (UserData.Farm_GetFarmLevel());
		if(data.levelUpBonus==null){
			storySet.Invoke();
		}else{
			FarmLevelUpBonusSpriteController.SetWindow (data.levelUpBonus,()=>{
				storySet.Invoke();
			});
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Every element is hidden first. Entries named "SetViewAnimation" are then added in display
	/// order: title (1), label (0.5), an empty pause (0.5), one 0.1 step per item, then a 0.5 step
	/// that shows the button and starts the cats.
	/// </summary>
	private void SetViewAnimation(){
		popupTF.Find ("Kirakira").gameObject.SetActive (false);
		popupTF.Find ("Popup_FarmLevelUp_ButtonOK").gameObject.SetActive (false);
		popupTF.Find ("Popup_FarmLevelUp_Image1").gameObject.SetActive (false);
		popupTF.Find ("Label").gameObject.SetActive (false);
		FlashTF.gameObject.SetActive (false);
		foreach(Transform _tran in newItemList){
			_tran.gameObject.SetActive (false);
		}

		// The title starts at scale 10 and fully transparent. As r goes from 0 to 1, the scale
		// goes from 10 to 1.5 (at r 0.5 it is 5.75) and alpha goes from 0 to 1.
		titleImageTF.localScale=new Vector3(10f,10f,10f);
		titleImage.alpha=0f;
		animator.Add ("SetViewAnimation", 1, 0, 0f, 1f, L2.Animator.Animation.QuarticIn,
			() => {
			},
			() => {
			},
			(r) => {
				titleImageTF.localScale=new Vector3(10f-r*8.5f,10f-r*8.5f,10f-r*8.5f);
				titleImage.alpha = r;
			},
			() => {
			});

		animator.Add ("SetViewAnimation", 0.5f, 0, 0f, 1f, L2.Animator.Animation.QuarticIn,
			() => {
			},
			() => {
			},
			(r) => {
			},
			() => {
				popupTF.Find ("Label").gameObject.SetActive (true);
			});


		// Has no callbacks and only adds a gap before the items appear.
		animator.Add ("SetViewAnimation", 0.5f, 0, 0f, 1f, L2.Animator.Animation.QuarticIn,
			() => {
			},
			() => {
			},
			(r) => {
			},
			() => {
			});

		foreach(Transform _tran in newItemList){
			// A per-iteration copy, so each callback reveals its own slot whatever foreach capture
			// rule the compiler uses.
			Transform tran=_tran;
			animator.Add ("SetViewAnimation", 0.1f, 0, 0f, 1f, L2.Animator.Animation.QuarticIn,
				() => {
				},
				() => {
				},
				(r) => {
				},
				() => {
					tran.gameObject.SetActive (true);
				});
		}

		animator.Add ("SetViewAnimation", 0.5f, 0, 0f, 1f, L2.Animator.Animation.QuarticIn,
			() => {
			},
			() => {
			},
			(r) => {
			},
			() => {
				FlashTF.gameObject.SetActive (true);
				popupTF.Find ("Kirakira").gameObject.SetActive (true);
				popupTF.Find ("Popup_FarmLevelUp_ButtonOK").gameObject.SetActive (true);

				// CatJump and both frame animations reschedule themselves, so the cats keep moving
				// until the object is destroyed.
				CatJump ();
				Cat1FrameAnimation ();
				Cat2FrameAnimation ();
			});
	}

	private void CatJump(){
		// The integer Random.Range excludes its maximum, so each variant is between 1 and 4.
		cat1ImageNumber = Random.Range (1, 5);
		cat2ImageNumber = Random.Range (1, 5);
		cat1TF = popupTF.Find ("Cat/Cat1");
		cat2TF = popupTF.Find ("Cat/Cat2");
		cat1Sprite=popupTF.Find ("Cat/Cat1").GetComponent<UISprite> ();
		cat2Sprite=popupTF.Find ("Cat/Cat2").GetComponent<UISprite> ();
		cat1Sprite.spriteName="Cat"+cat1ImageNumber+"_1";
		cat2Sprite.spriteName="Cat"+cat2ImageNumber+"_1";
		cat1Sprite.MakePixelPerfect ();
		cat2Sprite.MakePixelPerfect ();

		// Random.Range(0, 2) gives 0 or 1, so each cat faces at 0 or 180 degrees of yaw, which
		// mirrors it.
		cat1TF.eulerAngles = new Vector3 (0f, 180 * Random.Range (0, 2), 0f);
		cat2TF.eulerAngles = new Vector3 (0f, 180 * Random.Range (0, 2), 0f);

		// r runs from -500 to -60 with a jump curve and is used as the y position of both cats.
		// When the jump finishes, CatJump runs again and picks new variants and facings.
		animator.Add ("Animation1", 3, 0, -500, -60f, L2.Animator.Animation.QuinticJump,
			() => {
			},
			() => {
			},
			(r) => {
				cat1TF.localPosition = new Vector3 (	cat1TF.localPosition.x, r, 0f);
				cat2TF.localPosition = new Vector3 (	cat2TF.localPosition.x, r, 0f);
			},
			() => {
				CatJump ();
			});

		// Cat1 drifts linearly between x -300 and -200 over 3, in a randomly chosen direction.
		if(Random.Range(0,2)==0){
			animator.Add ("Animation1_x1", 3, 0, -300, -200f, L2.Animator.Animation.Linear,null,null,
				(r) => {
					cat1TF.localPosition = new Vector3 (	r, cat1TF.localPosition.y, 0f);
				},null);
		}else{
			animator.Add ("Animation1_x1", 3, 0, -200, -300f, L2.Animator.Animation.Linear,null,null,
				(r) => {
					cat1TF.localPosition = new Vector3 (	r, cat1TF.localPosition.y, 0f);
				},null);
		}
		if(Random.Range(0,2)==0){
			animator.Add ("Animation1_x2", 3, 0, 300, 200f, L2.Animator.Animation.Linear,null,null,
				(r) => {
					// Cat2 takes its y from cat1. The jump sets the same y for both cats.
					cat2TF.localPosition = new Vector3 (	r, cat1TF.localPosition.y, 0f);
				},null);
		}else{
			animator.Add ("Animation1_x2", 3, 0, 200, 300f, L2.Animator.Animation.Linear,null,null,
				(r) => {
					cat2TF.localPosition = new Vector3 (	r, cat1TF.localPosition.y, 0f);
				},null);
		}
	}

	/// <summary>
	/// Shows frame 1 at once, then queues frames 2 and 3, a repeated 3 (not for variants 3 and 4),
	/// frame 2 and a restart, each with a wait of speed. Variant 1 gives the order 1,2,3,3,2 and
	/// repeats; variant 4 gives 1,2,3,2 with 0.1 waits.
	/// </summary>
	private void Cat1FrameAnimation(){
		cat1Sprite.spriteName="Cat"+cat1ImageNumber+"_1";

		float speed=0.2f;
		if(cat1ImageNumber==4){
			speed=0.1f;
		}

		for(int i=2;i<=3;i++){
			// The for loop shares one variable i. Without this copy, both frame actions would read
			// i after the loop ends (4) and ask for "_4".
			int i_copy = i;
			System.Action action=()=>{
				cat1Sprite.spriteName="Cat"+cat1ImageNumber+"_"+i_copy;
			};
			AddWaitTask ("Cat1FrameAnimation", speed, null, action);
		}
		if(cat1ImageNumber!=4 && cat1ImageNumber!=3){
			System.Action action=()=>{
				cat1Sprite.spriteName="Cat"+cat1ImageNumber+"_"+3;
			};
			AddWaitTask ("Cat1FrameAnimation", speed, null, action);
		}
		{
			System.Action action=()=>{
				cat1Sprite.spriteName="Cat"+cat1ImageNumber+"_"+2;
			};
			AddWaitTask ("Cat1FrameAnimation", speed, null, action);
		}
		{
			System.Action action=()=>{
				Cat1FrameAnimation();
			};
			AddWaitTask ("Cat1FrameAnimation", speed, null, action);
		}
	}

	/// <summary>
	/// Does the same as Cat1FrameAnimation for the second cat, with its own variant and task name.
	/// </summary>
	private void Cat2FrameAnimation(){
		cat2Sprite.spriteName="Cat"+cat2ImageNumber+"_1";

		float speed=0.2f;
		if(cat2ImageNumber==4){
			speed=0.1f;
		}

		for(int i=2;i<=3;i++){
			int i_copy = i;
			System.Action action=()=>{
				cat2Sprite.spriteName="Cat"+cat2ImageNumber+"_"+i_copy;
			};
			AddWaitTask ("Cat2FrameAnimation", speed, null, action);
		}
		if(cat2ImageNumber!=4 && cat2ImageNumber!=3){
			System.Action action=()=>{
				cat2Sprite.spriteName="Cat"+cat2ImageNumber+"_"+3;
			};
			AddWaitTask ("Cat2FrameAnimation", speed, null, action);
		}
		{
			System.Action action=()=>{
				cat2Sprite.spriteName="Cat"+cat2ImageNumber+"_"+2;
			};
			AddWaitTask ("Cat2FrameAnimation", speed, null, action);
		}
		{
			System.Action action=()=>{
				Cat2FrameAnimation();
			};
			AddWaitTask ("Cat2FrameAnimation", speed, null, action);
		}
	}

}
