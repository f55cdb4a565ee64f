/*
 * Cycles three period objects: every 0.5 seconds Loop advances a step that shows one more period,
 * and the step after the third hides them all and starts again from none.
 */
using UnityEngine;

public class Layout_Init : L2_LayoutController
{
	private GameObject[] periodObject;

	private int animationStep;

	private float animationWait;

	private float animationCycle = 0.5f;

	public Layout_Init()
	{
	}

	public override void Initialize()
	{
		this.periodObject = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			this.periodObject[i] = Find("Init_Period_" + (i + 1));
			this.periodObject[i].SetActive(false);
		}
		this.animationStep = 0;
		this.animationWait = this.animationCycle;
	}

	public override void Loop()
	{
		this.animationWait -= Time.deltaTime;
		if (this.animationWait > 0f)
		{
			return;
		}
		// Any overshoot past zero is dropped rather than carried into the next wait.
		this.animationWait = this.animationCycle;
		this.animationStep++;
		if (this.animationStep <= 3)
		{
			for (int i = 0; i < this.animationStep; i++)
			{
				this.periodObject[i].SetActive(true);
			}
			return;
		}
		for (int j = 0; j < 3; j++)
		{
			this.periodObject[j].SetActive(false);
		}
		this.animationStep = 0;
	}
}
