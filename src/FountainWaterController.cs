/*
 * Shows one of the three child sprites Water_1 to Water_3 at a time. It advances every 0.2 seconds
 * through an Invoke call that reschedules itself, started in Awake.
 */
using UnityEngine;

public class FountainWaterController : MonoBehaviour
{
	private GameObject[] WaterGO;
	private int animationStep;

	private void Awake()
	{
        WaterGO = new GameObject[3];
        WaterGO[0] = base.transform.Find("Water_1").gameObject;
        WaterGO[1] = base.transform.Find("Water_2").gameObject;
        WaterGO[2] = base.transform.Find("Water_3").gameObject;
		this.animationStep = 0;
        WaterGO[0].SetActive(true);
        WaterGO[1].SetActive(false);
        WaterGO[2].SetActive(false);
        Invoke("AnimationStepUp", 0.2f);
	}

    private void AnimationStepUp()
    {
        this.animationStep++;
        // The step wraps from 2 back to 0, so the frames cycle 1, 2, 3, 1.
        if (this.animationStep > 2) this.animationStep = 0;
        WaterGO[0].SetActive(this.animationStep == 0);
        WaterGO[1].SetActive(this.animationStep == 1);
        WaterGO[2].SetActive(this.animationStep == 2);
        Invoke("AnimationStepUp", 0.2f);
    }
}
