/*
 * Shows the stage clear bonus popup for one of three bonus kinds: gold, girl or itemEnable.
 * Initialize must run first, because it stores this instance, its object and transform in statics,
 * prepares the gold digits and hides the popup. SetReady records the bonus and raises
 * viewClearBonusFlag. StaticStart later forwards the stored values to SetStart, which plays a
 * fanfare, fills in and shows the matching panel and clears the flag. Clicking the Alpha target
 * then advances to the next stage text and hides the popup.
 */
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

public class ClearBonusController : MonoBehaviour {
	static GameObject GO;
	static Transform TF;
	static ClearBonusController clearBonusController;
	
	public static bool viewClearBonusFlag;
	static string viewClearBonusType;
	static string viewClearBonusValue;
	
	Transform FlashTF;
	ImageNumber goldNumberImage;
	
	AudioClip beforBGM;
	float beforBGMVolume;
	
	/// <summary>
	/// Set to 1 in SetStart and lowered each frame by the frame time, so clicks are ignored while
	/// it is above 0.
	/// </summary>
	float antiClickWait;
	
	public static void SetReady (string bonusType, string bonusValue) {
		viewClearBonusFlag = true;
		viewClearBonusType = bonusType;
		viewClearBonusValue = bonusValue;
	}
	
	public static void StaticStart () {
		clearBonusController.SetStart (viewClearBonusType, viewClearBonusValue);
	}
	
	public void Initialize () {
		GO = gameObject;
		TF = transform;
		clearBonusController = this;
		
		FlashTF = TF.Find ("Flash");
		goldNumberImage = TF.Find ("gold/Count").GetComponent<ImageNumber> ();
		goldNumberImage.Initialize (Resources.LoadAll<Sprite> ("Scenes/BattleScene/Image/BattleUITexture2"));
		
		GO.SetActive (false);
	}
	
	public void Update () {
		antiClickWait -= Time.deltaTime;
		FlashTF.Rotate (0, 0, -30*Time.deltaTime);
	}
	
	public void SetStart (string bonusType, string bonusValue) {
		com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel (Asset.Load ("SE_Fanfare", typeof(AudioClip)) as AudioClip, 1.0f);
		antiClickWait = 1.0f;
		TF.Find ("Alpha").GetComponent<ClickTargetController>().onClickAction = delegate () {
			// For example, 0.4 seconds after opening the wait is 0.6, so the click is ignored.
			if (antiClickWait > 0)
				return;
			BattleManager.NextStageText ();
			GO.SetActive (false);
		};
		
		switch (bonusType) {
		case "gold":
			// The value must be a plain integer string, or int.Parse throws before the popup is
			// shown.
			goldNumberImage.SetNumber (int.Parse (bonusValue));
			break;
			
		case "girl":
			GirlSetting.RealGirlData realGirlData = GirlSetting.GetRealGirlData (bonusValue, 0, 1, false);
			UISprite girlSprite = TF.Find ("girl/Layer26/GirlImage").GetComponent<UISprite> ();
			girlSprite.atlas = (Asset.Load ("UIGirlTexture_" + realGirlData.imageFileName + "_Prefab", typeof(GameObject)) as GameObject).GetComponent<UIAtlas> ();
			girlSprite.spriteName = realGirlData.imageFileName + "_wait0000";
			girlSprite.MakePixelPerfect ();
            girlSprite.transform.localScale = new Vector3 (1.25f, 1.25f, 1.25f);
			Transform TFGirlImageAndButton = TF.Find ("girl/Layer26/Button");
			ClickEvent.SetOnClickEvent (TFGirlImageAndButton, delegate {
				Control.ChangeScene("PowerUpScene", "Layout_MemberEdit", false);
			});
			break;
			
		case "itemEnable":
			TF.Find ("itemEnable/ItemImage").GetComponent<SpriteRenderer> ().sprite = FallItemController.spriteCache["Food_" + bonusValue];
			break;
		}
		// Exactly one panel stays visible, and an unrecognised type hides all three while the
		// popup still opens.
		TF.Find ("gold").gameObject.SetActive (bonusType == "gold");
		TF.Find ("girl").gameObject.SetActive (bonusType == "girl");
		TF.Find ("itemEnable").gameObject.SetActive (bonusType == "itemEnable");
		
		// Cleared here so the popup appears again only after another SetReady.
		viewClearBonusFlag = false;
		GO.SetActive (true);
	}
}
