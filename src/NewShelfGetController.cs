/*
 * Shows a one-off popup. SetWindow loads the prefab, parents it under the layout root at unit
 * scale and the origin, and then calls SetStart to arm the tap handler. Update spins the flash and
 * counts down a one-second guard. A tap only plays the sound and destroys the popup once that
 * guard has run out.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;

public class NewShelfGetController : MonoBehaviour
{
	/// <summary>
	/// This is static, so it points at the most recently awakened popup, and SetStart looks up
	/// Alpha through it.
	/// </summary>
	private static Transform TF;

	private Transform FlashTF;

	private System.Action disableAction;

	private float antiClickWait;

	public static void SetWindow()
	{
		GameObject gameObject = Object.Instantiate(Resources.Load("Scenes/FarmScene/Prefab/NewShelf/NewShelfGet")) as GameObject;
		Transform transform = gameObject.transform;
		transform.parent = L2_LayoutRoot.lyaoutRootObject.transform;
		transform.localScale = new Vector3(1f, 1f, 1f);
		transform.localPosition = new Vector3(0f, 0f, 0f);
		gameObject.GetComponent<NewShelfGetController>().SetStart();
	}

	public void Awake()
	{
		TF = base.transform;
		FlashTF = TF.Find("Flash");
	}

	public void Update()
	{
		antiClickWait -= Time.deltaTime;
		FlashTF.Rotate(0f, 0f, -30f * Time.deltaTime);
	}

	public void SetStart()
	{
		antiClickWait = 1f;
		TF.Find("Alpha").GetComponent<ClickTargetController>().onClickAction = delegate
		{
			// Written as !(x > 0), so a tap goes through once the wait is zero or below, which is
			// after about 1 s of Update subtracting deltaTime.
			if (!(antiClickWait > 0f))
			{
				Sound.PlaySEAutoChannel(Asset.Load("SE_ButtonTap", typeof(AudioClip)) as AudioClip);
				Object.Destroy(base.gameObject);
			}
		};
	}

	public void OnDisable()
	{
	}
}
