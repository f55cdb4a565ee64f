/*
 * Shows a looping three-frame crowd animation while WalkCatManager reports at least four in the
 * main shop. Update polls that count every three seconds through GayaCheck. While the animation is
 * on, GayaGayaLoop advances one frame per second.
 */
using UnityEngine;

public class GayaGayaController : MonoBehaviour
{
	private GameObject[] gayagayaImageGO;
	private bool isGayaGaya;
	private bool beforGayaGayaFlag;
	private int gayagayaStep;
	private float gayagayaStepWait;
	/// <summary>
	/// The first count check happens three seconds after start.
	/// </summary>
	private float gayaCheckWait = 3f;
	
    public void Awake()
    {
		this.gayagayaImageGO = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			this.gayagayaImageGO[i] = base.transform.Find("Gaya_" + i).gameObject;
			this.gayagayaImageGO[i].SetActive(false);
		}
	}

    public void Update()
    {
		if (this.isGayaGaya)
		{
			this.GayaGayaLoop();
		}
		this.gayaCheckWait -= Time.deltaTime;
		if (this.gayaCheckWait > 0f)
		{
			return;
		}
		this.gayaCheckWait = 3f;
		this.GayaCheck();
	}

	private void GayaCheck()
	{
		// Keeping the previous flag lets the frames reset only on the off-to-on change, while a
		// busy state that continues leaves the loop running.
		this.beforGayaGayaFlag = this.isGayaGaya;
		this.isGayaGaya = ((WalkCatManager.InMainShopCount() >= 4) ? true : false);
		if (this.isGayaGaya && !this.beforGayaGayaFlag)
		{
			this.gayagayaImageGO[0].SetActive(true);
			this.gayagayaImageGO[1].SetActive(false);
			this.gayagayaImageGO[2].SetActive(false);
			this.gayagayaStep = 1;
			this.gayagayaStepWait = 1f;
		}
		else if (!this.isGayaGaya)
		{
			for (int i = 0; i < 3; i++)
			{
				this.gayagayaImageGO[i].SetActive(false);
			}
		}
	}

	private void GayaGayaLoop()
	{
		this.gayagayaStepWait -= Time.deltaTime;
		if (this.gayagayaStepWait > 0f)
		{
			return;
		}
		this.gayagayaStepWait = 1f;
		this.gayagayaStep++;
		// The step cycles 1, 2, 3, which maps to Gaya_0, Gaya_1 and Gaya_2.
		if (this.gayagayaStep > 3)
		{
			this.gayagayaStep = 1;
		}
		this.gayagayaImageGO[0].SetActive(this.gayagayaStep == 1);
		this.gayagayaImageGO[1].SetActive(this.gayagayaStep == 2);
		this.gayagayaImageGO[2].SetActive(this.gayagayaStep == 3);
	}
}
