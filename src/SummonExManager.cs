/*
 * Runs a timed summon event for ex characters whose level is still 0. SummonStart clones one
 * SummonExController per eligible character, lays them out by count and plays an intro effect. The
 * effect's last rotation calls AnimeStep2, which after a 1 s wait calls Summon to start each
 * character, set the countdown and set isEnable. While isEnable is true and
 * BattleManager.enableBattleProgress holds, Update counts down to SummonEnd, and TapAttack
 * forwards taps. isEnable, the controller list and both banner objects are static and shared by
 * all instances. The banners must be assigned before Summon runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;

public class SummonExManager : L2_MonoBehaviour {

	/// <summary>
	/// Length in seconds of each summon; Summon copies it into timeLimit.
	/// </summary>
	public static float timeLimitSetting = 30.0f;

	private Transform TF;
	private float timeLimit;
	/// <summary>
	/// True only from Summon to SummonEnd, not during the intro effect. It gates SummonStart,
	/// Update and TapAttack.
	/// </summary>
	private static bool isEnable;

	private GameObject baseObject;
	private Transform parentTF;
	private static List<SummonExController> summonExController;

	private GameObject effectGO;
	private Transform effectAlpfaTF, effectImage1TF, effectImage2_1TF, effectImage2_2TF, effectImage3TF;
	private SpriteRenderer effectAlpfaSR, effectImage1SR, effectImage2_1SR, effectImage2_2SR, effectImage3SR;

	public static GameObject BonusChanceGO, MiniBannerGO;

	private GameObject RestTimeGO;
	private ImageNumber2 RestTimeNumber;
	private SpriteRenderer RestTimeWhiteSR;


	/// <summary>
	/// Layout keyed first by how many characters were summoned, then by 1-based list order. Rows
	/// sit at x −510, 70 units apart. For three characters y is 75, 5 and −65. Only counts 1 to 6
	/// exist.
	/// </summary>
	private static Dictionary<int, Dictionary<int, Vector3>> exPosition = new Dictionary<int, Dictionary<int, Vector3>>()
	{
		{ 
			6, 
			new Dictionary<int, Vector3>()
			{
				{ 1, new Vector3(-510.0f,  170.0f,  -5.0f) },
				{ 2, new Vector3(-510.0f,  100.0f, -15.0f) },
				{ 3, new Vector3(-510.0f,   30.0f, -25.0f) },
				{ 4, new Vector3(-510.0f,  -40.0f, -35.0f) },
				{ 5, new Vector3(-510.0f, -110.0f, -55.0f) },
				{ 6, new Vector3(-510.0f, -180.0f, -80.0f) }
			}
		},
		{
			5,
			new Dictionary<int, Vector3>()
			{
				{ 1, new Vector3(-510.0f,  145.0f, -15.0f) },
				{ 2, new Vector3(-510.0f,   75.0f, -25.0f) },
				{ 3, new Vector3(-510.0f,    5.0f, -35.0f) },
				{ 4, new Vector3(-510.0f,  -65.0f, -55.0f) },
				{ 5, new Vector3(-510.0f, -135.0f, -60.0f) }
			}
		},
		{
			4,
			new Dictionary<int, Vector3>()
			{
				{ 1, new Vector3(-510.0f,  100.0f, -15.0f) },
				{ 2, new Vector3(-510.0f,   30.0f, -25.0f) },
				{ 3, new Vector3(-510.0f,  -40.0f, -35.0f) },
				{ 4, new Vector3(-510.0f, -110.0f, -55.0f) }
			}
		},
		{
			3,
			new Dictionary<int, Vector3>()
			{
				{ 1, new Vector3(-510.0f,   75.0f, -25.0f) },
				{ 2, new Vector3(-510.0f,    5.0f, -35.0f) },
				{ 3, new Vector3(-510.0f,  -65.0f, -55.0f) }
			}
		},
		{
			2,
			new Dictionary<int, Vector3>()
			{
				{ 1, new Vector3(-510.0f,   30.0f, -25.0f) },
				{ 2, new Vector3(-510.0f,  -40.0f, -35.0f) }
			}
		},
		{
			1,
			new Dictionary<int, Vector3>()
			{
				{ 1, new Vector3(-510.0f,    5.0f, -35.0f) }
			}
		},
	};

	void Awake()
	{
		isEnable = false;
		TF = transform;
		baseObject = TF.Find("GirlBase").gameObject;
		parentTF = TF.Find( "GirlParent");
		// GirlBase is a template. Hiding it makes the clones made by SummonStart start inactive as
		// well.
		baseObject.SetActive( false);

		effectGO = TF.Find("Effect").gameObject;
		effectGO.SetActive( false);
		effectAlpfaTF = TF.Find("Effect/Alpha");
		effectImage1TF = TF.Find("Effect/Image1");
		effectImage2_1TF = TF.Find("Effect/Image2_1");
		effectImage2_2TF = TF.Find("Effect/Image2_2");
		effectImage3TF = TF.Find("Effect/Image3");
		effectAlpfaSR = effectAlpfaTF.GetComponent<SpriteRenderer>();
		effectImage1SR = effectImage1TF.GetComponent<SpriteRenderer>();
		effectImage2_1SR = effectImage2_1TF.GetComponent<SpriteRenderer>();
		effectImage2_2SR = effectImage2_2TF.GetComponent<SpriteRenderer>();
		effectImage3SR = effectImage3TF.GetComponent<SpriteRenderer>();

		RestTimeNumber = TF.Find("RestTime/Count").GetComponent<ImageNumber2>();
		RestTimeWhiteSR = TF.Find("RestTime/White").GetComponent<SpriteRenderer>();
		RestTimeWhiteSR.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		// The counter's Awake is called directly here, before RestTime is deactivated below.
		RestTimeNumber.Awake();
		RestTimeGO = TF.Find("RestTime").gameObject;
		RestTimeGO.SetActive(false);
	}


	public void SummonStart()
	{

		// isEnable is still false while the intro effect plays.
		if (isEnable) return; //全員出現中

		StartAnimation();

		// Each call replaces the list held from the previous call.
		summonExController = new List<SummonExController>();
		string[] exCharacterList = GirlSetting.GetExCharacterIdList();

		foreach (string id in exCharacterList)
		{
			if( UserData.GetExCharacterLevel( id) != 0) continue; //既に出現済の場合

			GameObject ex = Instantiate(baseObject) as GameObject;
			ex.transform.parent = parentTF;
			// Assigning parent keeps world scale, so the template's local scale is copied back.
			ex.transform.localScale = baseObject.transform.localScale;

			SummonExController script = ex.GetComponent<SummonExController>();
			script.Initialize(id);
			summonExController.Add(script);
		}

		// Positions depend on the final count, so this runs after the loop.
		SetPosition();

	}

	private void Summon()
	{
		int i = 0;
		foreach (SummonExController mob in summonExController)
		{
			i++;
			// n and mobData are per-iteration copies, so each delayed lambda starts its own
			// character. "wait_" + n gives each wait task a distinct name.
			int n = i;
			SummonExController mobData = mob;

			Action bdy9 = () =>
			{
				mobData.SetStart();
			};
			// Each character starts after a random 0–0.2 s delay.
			AddWaitTask("wait_" + n, UnityEngine.Random.Range(0.0f, 0.2f), null, bdy9);
		}
		
		timeLimit = timeLimitSetting;

		//使用可能になるのはここ
		isEnable = true;
		BonusChanceGO.SetActive(false);
		MiniBannerGO.SetActive(false);
		RestTimeGO.SetActive(true);

		// Starts a self-repeating pulse of the white overlay behind the timer.
		RestTimeWhiteAnimation();
	}

	void Update()
	{
		if( ! isEnable) return;
		// The countdown pauses while battle progress is disabled.
		if( ! BattleManager.enableBattleProgress) return;

		timeLimit -= Time.deltaTime;

		// Shows the time rounded up. With 29.4 s left, (int) gives 29 and the display shows 30;
		// with 0.3 s it shows 1.
		RestTimeNumber.SetNumber((int)timeLimit+1);

		// Below zero the display is forced to 0, and SummonEnd clears isEnable, so Update stops
		// counting.
		if (timeLimit < 0)
		{
			RestTimeNumber.SetNumber(0);
			SummonEnd();
		}
	}

	private void SummonEnd()
	{
		foreach( SummonExController mob in summonExController)
		{
			mob.SetEnd();
		}
		isEnable = false;
		MiniBannerGO.SetActive(true);
		MiniBannerGO.GetComponent<MiniBannrtController>().ForceBanner(0);
		RestTimeGO.SetActive(false);
	}



	private void StartAnimation()
	{
		// Resets the effect before showing it: overlay and three images transparent, Image3 opaque
		// at x 860.
		effectAlpfaSR.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		effectImage1SR.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		effectImage2_1SR.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		effectImage2_2SR.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		effectImage3SR.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		effectImage3TF.localPosition = new Vector3(860.0f, 0.0f, -3.0f);

		effectGO.SetActive(true);

		{
			float v1 = 0;
			float v2 = 0.3f;

			// The overlay is tinted black, so raising its alpha from 0 to 0.3 darkens what lies
			// behind the effect.
			Action<float> ba = (r) =>
			{
				effectAlpfaSR.color = new Color(0.0f, 0.0f, 0.0f, r);
			};
			AddAnimationTask("effectAlpfaSR", 0.5f, 0, 0, v1, v2, Easing.Linear, null, null, ba, null);
		}
		{
			float v1 = 0;
			float v2 = 1.0f;

			Action<float> ba = (r) =>
			{
				effectImage1SR.color = new Color(1.0f, 1.0f, 1.0f, r);
				effectImage2_1SR.color = new Color(1.0f, 1.0f, 1.0f, r);
				effectImage2_2SR.color = new Color(1.0f, 1.0f, 1.0f, r);
			};
			AddAnimationTask("effectImage1SR", 1.5f, 0, 0, v1, v2, Easing.QuadraticIn, null, null, ba, null);
		}
		{
			{
				float v1 = 0;
				float v2 = 90;

				// Image1 turns by r while both Image2 sprites turn the other way, 180 degrees
				// apart. At r = 90, Image1 is at 90, Image2_1 at −315 and Image2_2 at −135.
				Action<float> ba = (r) =>
				{
					effectImage1TF.eulerAngles = new Vector3(0, 0, r);
					effectImage2_1TF.eulerAngles = new Vector3(0, 0, -225.0f - r);
					effectImage2_2TF.eulerAngles = new Vector3(0, 0, -45.0f - r);
				};
				AddAnimationTask("effectImage1Rotate", 0.6f, 0, 0, v1, v2, Easing.QuadraticIn, null, null, ba, null);
			}
			{

				float v1 = 90;
				float v2 = 315;

				Action<float> ba = (r) =>
				{
					effectImage1TF.eulerAngles = new Vector3(0, 0, r);
					effectImage2_1TF.eulerAngles = new Vector3(0, 0, -225.0f - r);
					effectImage2_2TF.eulerAngles = new Vector3(0, 0, -45.0f - r);
				};

				Action bdy = () =>
				{
					AnimeStep2();
				};

				// Continues from 90, where the first rotation ends, to 315. Its completion
				// callback starts AnimeStep2.
				AddAnimationTask("effectImage1Rotate", 2.0f, 0, 0, v1, v2, Easing.QuarticOut, null, null, ba, bdy);
			}
		}

		{
			{
				float v1 = 0.5f;
				float v2 = 860;
				float v3 = 0;

				Action<float> ba = (r) =>
				{
					effectImage3TF.localPosition = new Vector3(r, 0, -3);
				};
				// Image3 slides from x 860 to 0 and later from 0 to −860, with 0.5 and 1.8 passed
				// as the third argument.
				AddAnimationTask("effectImage3TF", 0.6f, v1, 0, v2, v3, Easing.QuinticIn, null, null, ba, null);
			}
			{
				float v1 = 1.8f;
				float v2 = 0;
				float v3 = -860;

				Action<float> ba = (r) =>
				{
					effectImage3TF.localPosition = new Vector3(r, 0, -3);
				};

				AddAnimationTask("effectImage3TF", 0.6f, v1, 0, v2, v3, Easing.QuinticIn, null, null, ba, null);
			}
		}
	}

	private void AnimeStep2()
	{
		Action bdy1 = () =>
		{
			Summon();
		};

		AddWaitTask("Summon_wait", 1f, null, bdy1);


		{
			float v1 = 0.8f;
			float v2 = 0.3f;
			float v3 = 0.0f;

			Action<float> ba = (r) =>
			{
				effectAlpfaSR.color = new Color(0.0f, 0.0f, 0.0f, r);
			};
			// Fades the overlay from 0.3 to 0 and the images from 1 to 0, with 0.8 and 0 as the
			// third argument.
			AddAnimationTask("effectAlpfaSR", 0.5f, v1, 0, v2, v3, Easing.Linear, null, null, ba, null);
		}

		{
			float v1 = 0;
			float v2 = 1.0f;
			float v3 = 0.0f;

			Action<float> ba = (r) =>
			{
				effectImage1SR.color = new Color(1.0f, 1.0f, 1.0f, r);
				effectImage2_1SR.color = new Color(1.0f, 1.0f, 1.0f, r);
				effectImage2_2SR.color = new Color(1.0f, 1.0f, 1.0f, r);
			};
			AddAnimationTask("effectImage1SR", 1.3f, v1, 0, v2, v3, Easing.QuadraticIn, null, null, ba, null);
		}
		{
			{
				float v1 = 0;
				float v2 = 315;
				float v3 = 405;

				Action<float> ba = (r) =>
				{
					effectImage1TF.eulerAngles = new Vector3(0, 0, r);
					effectImage2_1TF.eulerAngles = new Vector3(0, 0, -225.0f - r);
					effectImage2_2TF.eulerAngles = new Vector3(0, 0, -45.0f - r);
				};

				// Rotation picks up at 315, where StartAnimation stopped, and runs to 405 and then
				// 625.
				AddAnimationTask("effectImage1Rotate", 0.6f, v1, 0, v2, v3, Easing.QuadraticIn, null, null, ba, null);
			}
			{

				float v1 = 2.0f;
				float v2 = 405;
				float v3 = 625;

				Action<float> ba = (r) =>
				{
					effectImage1TF.eulerAngles = new Vector3(0, 0, r);
					effectImage2_1TF.eulerAngles = new Vector3(0, 0, -225.0f - r);
					effectImage2_2TF.eulerAngles = new Vector3(0, 0, -45.0f - r);
				};

				Action bdy = () =>
				{

				};

				AddAnimationTask("effectImage1Rotate", v1, 0, 0, v2, v3, Easing.QuarticOut, null, null, ba, bdy);
			}
		}
	}

	private void RestTimeWhiteAnimation()
	{
		{
			float v1 = 0;
			float v2 = 1;

			Action<float> ba = (r) =>
			{
				RestTimeWhiteSR.color = new Color(1, 1, 1, r);
			};
			Action bdy = () =>
			{
				RestTimeWhiteAnimation();
			};
			// The completion callback calls this method again, so the 0-to-1 alpha pulse repeats
			// every 2 s.
			AddAnimationTask("RestTimeWhiteAnimation", 2.0f, 0, 0, v1, v2, Easing.QuinticJump, null, null, ba, bdy);
		}
	}
	public static void TapAttack()
	{
		// Returns before touching the list while disabled, including before any SummonStart has
		// created it.
		if( ! isEnable) return;

		foreach( SummonExController mob in summonExController)
		{
			mob.TapAttack();
		}
	}

	private void SetPosition()
	{
		int id = 0;
		foreach( SummonExController mob in summonExController)
		{
			id++;
			// Count is the number summoned and id the 1-based position. With no characters the
			// loop does not run. More than six has no layout entry and throws
			// KeyNotFoundException.
			mob.TF.localPosition = exPosition[summonExController.Count][id];
		}
	}

}
