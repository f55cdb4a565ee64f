/*
 * Animates one puff of smoke that rises, grows and fades, then destroys itself. SmokeStart must
 * run first, because Update does nothing while TF is null. Off-screen puffs update less often but
 * add up the elapsed time, so they still finish on schedule.
 */
using UnityEngine;

public class TrainSmokeAnimation : MonoBehaviour
{
	private Transform TF;

	private Vector3 startPosition;

	private SpriteRenderer smokeSprite;

	private float animationTime;

	private float z;

	private float selfDeltaTime;

	private int frameSkipCount;

	private int frameSkipCountCycle;

	private float newX;

	private float newY;

	private float scale;

	public void SmokeStart()
	{
		TF = base.transform;
		startPosition = TF.localPosition;
		smokeSprite = GetComponent<SpriteRenderer>();
		z = startPosition.z;
		animationTime = 1f;
		base.gameObject.SetActive(true);
		smokeSprite.sprite = (Resources.Load("Scenes/FarmScene/Image/Common/FarmCommonSprite_Prefab") as GameObject).GetComponent<SpriteManager>().GetSprite("smoke");
	}

	public void Update()
	{
		if (TF == null)
		{
			return;
		}
		selfDeltaTime += Time.deltaTime;
		Vector3 localPosition = TF.localPosition;
		if (FarmManager.IsInScreen(localPosition.x, TF.localPosition.y))
		{
			frameSkipCountCycle = 1;
		}
		else
		{
			frameSkipCountCycle = 20;
		}
		frameSkipCount++;
		// With a cycle of 1 the puff updates every 2nd frame, and with 20 it updates every 21st
		// frame. Skipped frames still add to selfDeltaTime.
		if (frameSkipCount <= frameSkipCountCycle)
		{
			return;
		}
		frameSkipCount = 0;
		// animationTime falls from 1 by a quarter of the elapsed seconds. Alpha reaches 0 after 4
		// s, and the puff is destroyed after 4.8 s, when the value goes below -0.2.
		animationTime -= selfDeltaTime * 0.25f;
		if (animationTime < -0.2f)
		{
			Object.Destroy(base.gameObject);
		}
		if (animationTime < 0f)
		{
			smokeSprite.color = new Color(1f, 1f, 1f, 0f);
		}
		else
		{
			smokeSprite.color = new Color(1f, 1f, 1f, animationTime);
		}
		newX = startPosition.x;
		// At animationTime 1 the puff sits at its start at scale 200. At 0 it is 300 higher at
		// scale 400.
		newY = startPosition.y + 300f * (1f - animationTime);
		TF.localPosition = new Vector3(newX, newY, z);
		scale = (2f - animationTime) * 200f;
		TF.localScale = new Vector3(scale, scale, scale);
		selfDeltaTime = 0f;
	}
}
