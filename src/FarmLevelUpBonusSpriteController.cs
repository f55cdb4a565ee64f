/*
 * Shows a level-up bonus window for one gold or medal prize. SetWindow instantiates the prefab
 * under the layout root and calls SetStart, which wires the tap handler and fills in the prize.
 * Update spins the flash and runs down a one-second guard. A tap after that plays a sound, runs
 * the caller's callback and destroys the window.
 */
using UnityEngine;
using System;
using static com.dornetro.unityLibraries.L2;

public class FarmLevelUpBonusSpriteController : MonoBehaviour {

	/// <summary>
	/// Static, so it holds the transform of the instance whose Awake ran last. SetStart reads it
	/// right after Instantiate has run Awake on the new window.
	/// </summary>
	static Transform TF;
	private Transform FlashTF;

	private Action disableAction;
	private float antiClickWait;


	public static void SetWindow(Prize.PrizeSettingBase prize, Action setDisableAction)
	{
		GameObject window = Instantiate(Resources.Load("Scenes/FarmScene/FarmLevelUpBonus/FarmLevelUpBonus")) as GameObject;
		Transform windowTF = window.transform;
		// Assigning parent keeps the world transform, so local scale and position are reset
		// afterwards.
		windowTF.parent = L2_LayoutRoot.lyaoutRootObject.transform;
		windowTF.localScale = new Vector3(1, 1, 1);
		windowTF.localPosition = new Vector3(0, 0, 0);
		FarmLevelUpBonusSpriteController script = window.GetComponent<FarmLevelUpBonusSpriteController>();
		script.SetStart(prize, setDisableAction);
	}

	public void Awake()
	{
		TF = transform;

		FlashTF = TF.Find("Flash");
	}
	public void Update()
	{
		antiClickWait -= Time.deltaTime;
		// 30 degrees per second, one full turn every 12 s.
		FlashTF.Rotate(0, 0, -30 * Time.deltaTime);
	}

	public void SetStart(Prize.PrizeSettingBase prize, Action setDisableAction)
	{
		disableAction = setDisableAction;
		ClickTargetController setClickTargetController = TF.Find("Alpha").GetComponent<ClickTargetController>();
		antiClickWait = 1.0f;
		setClickTargetController.onClickAction = () =>
		{
			// antiClickWait starts at 1.0 and drops by deltaTime, so taps in the first second are
			// ignored.
			if (antiClickWait > 0) return;
			Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip, 1);
			disableAction();
			Destroy(gameObject);
		};

		string prizeType = prize.type;
		switch (prizeType)
		{
			case "gold":
				TF.Find("Gold").gameObject.SetActive(true);
				TF.Find("Medal").gameObject.SetActive(false);
				// prize.value must parse as an int. A type other than "gold" or "medal" leaves
				// both groups as the prefab has them.
				TF.Find("Gold/GetGold").GetComponent<ImageNumber2>().SetNumber(int.Parse(prize.value));
				break;
			case "medal":
				TF.Find("Gold").gameObject.SetActive(false);
				TF.Find("Medal").gameObject.SetActive(true);
				TF.Find("Medal/GetMedal").GetComponent<ImageNumber2>().SetNumber(int.Parse(prize.value));
				break;
		}

	}
}
