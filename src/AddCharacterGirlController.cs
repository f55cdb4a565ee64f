/*
 * Plays a looping idle animation for one character on this object's SpriteRenderer. Initialize
 * loads every sprite from the character's texture and caches them by frame name for each animation
 * in the static frame table. SetAnimation then shows the first idle frame and queues timed frame
 * changes on the animator. Update advances that animator with the current time every frame.
 * Initialize has to run first, because SR and realGirlData are only set there.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class AddCharacterGirlController : L2_MonoBehaviour
{
	/// <summary>
	/// Keys have the form imageFileName + "_" + animation name + a four-digit frame number, e.g.
	/// "x_wait0007".
	/// </summary>
	public Dictionary<string, Sprite> spriteCache;
	SpriteRenderer SR;
	
	GirlSetting.RealGirlData realGirlData;

	//アニメーションフレーム数(各自で保持)
	static Dictionary<string, int> animationFrameCountStatic = new Dictionary<string, int>(){
		{"wait",32},
		{"attack01",8},
		{"attack02_f6",5},
		{"attack03",8}
	};

		
	public void Update()
	{
		animator.Update(Time.time);
	}
	
	Animator animator = new Animator();

	public void Initialize(GirlSetting.RealGirlData setRealGirlData)
	{
		// Clears queued steps from an earlier Initialize, so a second call does not stack another
		// idle cycle on top of the first.
		animator.AllClear();
		SR = GetComponent<SpriteRenderer>();
		realGirlData = setRealGirlData;
		spriteCache = new Dictionary<string, Sprite>();
		
	 	int frameCount = 0;
	 	Sprite[] spriteArray = Asset.LoadAllSprite(realGirlData.imageTextureName);
		foreach(KeyValuePair<string,int> KV in animationFrameCountStatic)
		{
			if(KV.Key != "attack02_f6"){
				frameCount = KV.Value;
			}else{
				// This animation's length comes from the character data, and a value of 0 falls
				// back to 5 frames.
				frameCount = realGirlData.attackAnimationFrameCount == 0 ? 5 : realGirlData.attackAnimationFrameCount;
			}

	 		// The loop is inclusive, so each animation caches frameCount + 1 frames; "wait" with
	 		// 32 stores 0000 through 0032. A name that is absent from spriteArray is stored as
	 		// null, because Array.Find returns the default value.
	 		for(int i=0;i<=frameCount;i++)
				spriteCache[realGirlData.imageFileName + "_" + KV.Key + string.Format("{0:D4}",i)] = System.Array.Find(spriteArray, delegate(Sprite sprite) { return sprite.name.Equals(realGirlData.imageFileName + "_" + KV.Key + string.Format("{0:D4}",i)); });
				
		}
		
		SetAnimation();
	}

	void SetAnimation()
	{
		SR.sprite = spriteCache[realGirlData.imageFileName + "_wait" + string.Format("{0:D4}",0)];

		
		// This queues 15 steps of 0.066 s that show the even idle frames 2, 4, …, 30. Together
		// with frame 0 shown first, one cycle lasts about 16 × 0.066 ≈ 1.06 s.
		for(int i=2;i<=30;i+=2)
		{
			// Lambdas capture the single for-loop variable, so without this copy every step would
			// read its final value, 32.
			int i_copy = i;
			animator.Add(
					"Animation",0.066f,0,0,0,
					Animator.Animation.Empty,null,null,null,
					delegate(){
						SR.sprite = spriteCache[realGirlData.imageFileName + "_wait" + string.Format("{0:D4}",i_copy)];
					});
		}
			// The last step calls SetAnimation again, which returns to frame 0 and queues the next
			// cycle.
			animator.Add(
					"Animation",0.066f,0,0,0,
					Animator.Animation.Empty,null,null,null,
					delegate(){
						SetAnimation();
					});
	}
}
