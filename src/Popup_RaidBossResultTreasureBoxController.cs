/*
 * Reveals one prize slot. SetAnimation resets the slot to a closed treasure box, squashes the box
 * and springs it back, then replaces it with a frame, an icon chosen by the prize type and a name
 * label while a small flash fades out. All three steps are queued on the slot's own animator,
 * which Update advances every frame.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class Popup_RaidBossResultTreasureBoxController : MonoBehaviour {
	private com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();

	private Transform TF;
	private GameObject WakuGO;
	private UISprite BigPlantSeedIconUS;
	private UISprite GirlIconUS;
	private UILabel Label;
	private UISprite IconUS;
	private UISprite FlashMiniUS;
	private Transform TreasureBoxTF;

	private void Awake() {
	}

	public void SetAnimation(Prize.PrizeSettingBase prizeData) {
		// A null prize returns before any lookup or activation, so the slot keeps whatever state
		// it already had.
		if (prizeData == null) {
			return;
		}

		// Children are looked up again on each call, and every element is reset to the closed-box
		// state, so a repeat call starts the reveal over.
		TF = transform;
		WakuGO = TF.Find("Waku").gameObject;
		BigPlantSeedIconUS = TF.Find("BigPlantSeedIcon").GetComponent<UISprite>();
		GirlIconUS = TF.Find("GirlIcon").GetComponent<UISprite>();
		Label = TF.Find("Label").GetComponent<UILabel>();
		IconUS = TF.Find("Icon").GetComponent<UISprite>();
		FlashMiniUS = TF.Find("FlashMini").GetComponent<UISprite>();
		TreasureBoxTF = TF.Find("TreasureBox");

		TreasureBoxTF.gameObject.SetActive(true);
		WakuGO.gameObject.SetActive(false);
		BigPlantSeedIconUS.gameObject.SetActive(false);
		GirlIconUS.gameObject.SetActive(false);
		IconUS.gameObject.SetActive(false);
		Label.gameObject.SetActive(false);
		FlashMiniUS.gameObject.SetActive(false);

		gameObject.SetActive(true);

		// The box scale Y eases from 1 down to 0.7 here and back to 1 in the next entry, giving a
		// squash before it opens.
		animator.Add(
			"Animation",
			0.5f, 1f, 1f, 0.7f,
			com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut,
			null,
			null,
			(float step) => {
				TreasureBoxTF.localScale = new Vector3(1f, step, 1f);
			},
			null);

		animator.Add(
			"Animation",
			0.1f, 0f, 0.7f, 1f,
			com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut,
			null,
			null,
			(float step) => {
				TreasureBoxTF.localScale = new Vector3(1f, step, 1f);
			},
			() => {
				// On opening, the box is swapped for the frame and the flash, and the prize type
				// string picks what to show.
				Sound.PlaySE((AudioClip)Asset.Load("SE_treasureBoxOpen", typeof(AudioClip)), 0);
				FlashMiniUS.gameObject.SetActive(true);
				TreasureBoxTF.gameObject.SetActive(false);
				WakuGO.gameObject.SetActive(true);
				// A type matching no case shows no icon, but the label is still activated with
				// whatever text it already held.
				switch (prizeData.type) {
					case "gentlemanStone":
						{
							IconUS.spriteName = "Icon_Dia";
							IconUS.gameObject.SetActive(true);
							Label.text = Prize.GetPrizeName(prizeData);
						}
						break;

					case "girl":
						{
							// The prize value is used as the girl's id. The icon uses the atlas
							// from the prefab named after imageFileName, with the sprite frame
							// imageFileName plus _wait0000.
							GirlSetting.RealGirlData girlData = GirlSetting.GetRealGirlData(prizeData.value, 0, 1);
							var obj = Asset.Load("UIGirlTexture_" + girlData.imageFileName + "_Prefab", typeof(GameObject)) as GameObject;
							GirlIconUS.atlas = obj.GetComponent<UIAtlas>();
							GirlIconUS.spriteName = girlData.imageFileName + "_wait0000";
							GirlIconUS.MakePixelPerfect();
							// The 1.2 scale is applied after MakePixelPerfect.
							GirlIconUS.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
							GirlIconUS.gameObject.SetActive(true);
							Label.text = "【キャラクター】\n" + girlData.name + string.Empty;
						}
						break;

					case "gold":
						{
							IconUS.spriteName = "Icon_Gold";
							IconUS.gameObject.SetActive(true);
							// Gold, medal and bigPlantSeed pass true to GetPrizeName;
							// gentlemanStone calls it without the flag.
							Label.text = Prize.GetPrizeName(prizeData, true);
						}
						break;

					case "medal":
						{
							IconUS.spriteName = "Icon_Medal";
							IconUS.gameObject.SetActive(true);
							Label.text = Prize.GetPrizeName(prizeData, true);
						}
						break;

					case "bigPlantSeed":
						{
							// For seeds, the prize value itself is the sprite name.
							BigPlantSeedIconUS.spriteName = prizeData.value;
							BigPlantSeedIconUS.gameObject.SetActive(true);
							Label.text = Prize.GetPrizeName(prizeData, true);
						}
						break;
				}
				Label.gameObject.SetActive(true);
			});

		// The flash fades its alpha from 1 to 0.
		animator.Add(
			"Animation",
			0.3f, 0f, 1f, 0f,
			com.dornetro.unityLibraries.L2.Animator.Animation.QuadraticOut,
			null,
			null,
			(float step) => {
				FlashMiniUS.alpha = step;
			},
			null);
	}

	public void Update() {
		// Runs every frame, with no check that SetAnimation has been called.
		animator.Update(Time.time);
	}
}
