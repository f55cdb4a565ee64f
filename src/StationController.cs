/*
 * Drives looping sprite-frame animations for the station picture, chosen by the station level
 * stored in user data. Initialize reads the level, loads that level's SpriteManager prefab, maps
 * the needed child SpriteRenderers by name into the sprite dictionary and calls the matching
 * Set…Animation methods. Each of those adds a run of entries under one name to the shared
 * animator, and their callbacks swap a renderer's sprite to a numbered frame. The last callback of
 * most runs calls the same method again, so the run is added anew. Update hands Time.time to the
 * animator every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class StationController : MonoBehaviour {
	/// <summary>
	/// All parts add their entries to this single animator, each part under its own name string.
	/// </summary>
	private Animator animator = new Animator();

	public Transform stationImageTF;
	/// <summary>
	/// Static, so the most recent Initialize sets it for every instance; 0 means nothing is
	/// animated.
	/// </summary>
	public static int stationLevel;

	private SpriteManager	spriteManager;
	/// <summary>
	/// Keys are the child names looked up for the current level: level 1 uses names with
	/// underscores (Cat1_Head) and levels 2 and 3 without (Cat1Tail). Each Set method therefore
	/// works only at the level that filled its key, and its callbacks would throw
	/// KeyNotFoundException at any other level.
	/// </summary>
	private Dictionary<string, SpriteRenderer> sprite;

	public void Initialize(Transform setStationImageTF) {
		stationImageTF     = setStationImageTF;
		stationLevel       = UserData.Farm_GetStationLevel();
		// Level 0 leaves spriteManager and sprite null and adds no entries, so Update advances an
		// empty animator.
		if(stationLevel == 0) {
			return;
		}
		// The prefab name is built from the level, e.g. level 2 loads "Station2Sprite_Prefab". A
		// level above 3 still loads here but matches no branch below, so nothing is animated.
		spriteManager = (Asset.Load("Station" + stationLevel + "Sprite_Prefab", typeof(GameObject)) as GameObject).GetComponent<SpriteManager> ();
		
		sprite = new Dictionary<string, SpriteRenderer>();
		if(stationLevel == 1) {
			// Each Find must hit an existing child; a missing one returns null and GetComponent
			// then throws NullReferenceException.
			sprite["Cat1_Head"] = stationImageTF.Find ("Cat1_Head").GetComponent<SpriteRenderer> ();
			sprite["Cat1_Tail"] = stationImageTF.Find ("Cat1_Tail").GetComponent<SpriteRenderer> ();
			sprite["Cat2_Tail"] = stationImageTF.Find ("Cat2_Tail").GetComponent<SpriteRenderer> ();
			SetCat1_HeadAnimation1 ();
			SetCat1_TailAnimation1 ();
			SetCat2_TailAnimation1 ();
		}else
		if(stationLevel == 2) {
			sprite["Cat1Tail"] = stationImageTF.Find ("Cat1Tail").GetComponent<SpriteRenderer> ();
			sprite["Cat2Tail"] = stationImageTF.Find ("Cat2Tail").GetComponent<SpriteRenderer> ();
			sprite["Heart"]    = stationImageTF.Find ("Heart").GetComponent<SpriteRenderer> ();
			SetCat1_TailAnimation2 ();
			SetCat2_TailAnimation2 ();
			// The heart is started once here and again by the Cat1 tail run each time it reaches
			// frame 5.
			SetCat2_HeartAnimation ();
		}else
		if(stationLevel == 3) {
			sprite["Cat1Head"]    = stationImageTF.Find ("Cat1Head").GetComponent<SpriteRenderer> ();
			sprite["Cat1Tail"]    = stationImageTF.Find ("Cat1Tail").GetComponent<SpriteRenderer> ();
			sprite["Cat2Head"]    = stationImageTF.Find ("Cat2Head").GetComponent<SpriteRenderer> ();
			sprite["Cat2Tail"]    = stationImageTF.Find ("Cat2Tail").GetComponent<SpriteRenderer> ();
			sprite["BabyCat1Head"] = stationImageTF.Find ("BabyCat1Head").GetComponent<SpriteRenderer> ();
			sprite["BabyCat1Tail"] = stationImageTF.Find ("BabyCat1Tail").GetComponent<SpriteRenderer> ();
			sprite["BabyCat2Tail"] = stationImageTF.Find ("BabyCat2Tail").GetComponent<SpriteRenderer> ();
			sprite["BabyCat3Tail"] = stationImageTF.Find ("BabyCat3Tail").GetComponent<SpriteRenderer> ();
			SetCat1_HeadAnimation3 ();
			SetCat1_TailAnimation3 ();
			SetCat2_HeadAnimation3 ();
			SetCat2_TailAnimation3 ();
			SetBabyCat1_HeadAnimation3 ();
			SetBabyCat1_TailAnimation3 ();
			SetBabyCat2_TailAnimation3 ();
			SetBabyCat3_TailAnimation3 ();
		}
	}

	public void Update() {
		// Unity's Time.time (seconds since the game started) is passed each frame; nothing else in
		// this class advances the animator.
		animator.Update(Time.time);
	}

	private void SetCat1_HeadAnimation1() {
		// Lead entry of 3 s with an empty callback, ahead of the frame entries. The durations here
		// add up to 3.0 + 5×0.2 + 1.5 + 0.2 = 5.7 s per cycle.
		animator.Add("Cat1_HeadAnim", 3.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		float springTime = 1.0f;
		for(int i=1; i<=6; i++) {
			// Frame 6 is held longest: 1.5 s against 0.2 s for frames 1 to 5.
			if(i == 6) {
				springTime = 1.5f;
			}else{
				springTime = 0.2f;
			}
			// The copy is needed because a C# for loop shares one variable i across iterations;
			// without it every callback would read its final value, 7, instead of its own frame
			// number.
			int i_copy = i;
			animator.Add("Cat1_HeadAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Cat1_Head"].sprite = spriteManager.GetSprite ("Cat1_Head_"+i_copy);
			});
		}
		animator.Add("Cat1_HeadAnim", 0.2f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat1_Head"].sprite = spriteManager.GetSprite ("Cat1_Head_1");
			// Restores frame 1, then calls this method again, adding a fresh copy of the whole
			// run, so the head keeps cycling.
			SetCat1_HeadAnimation1 ();
		});
	}

	private void SetCat1_TailAnimation1() {
		animator.Add("Cat1_TailAnim", 3.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		// The outer loop only repeats the inner run: frames 1 to 3 are added twice, giving six 0.1
		// s entries. With the 3.0 s lead and the 0.1 s reset, one cycle adds up to 3.7 s.
		for(int wParam=1; wParam<=2; wParam++) {
			for(int i=1; i<=3; i++) {
				int i_copy = i;
				animator.Add("Cat1_TailAnim", 0.1f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
					sprite["Cat1_Tail"].sprite = spriteManager.GetSprite ("Cat1_Tail_"+i_copy);
				});
			}
		}
		animator.Add("Cat1_TailAnim", 0.1f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat1_Tail"].sprite = spriteManager.GetSprite ("Cat1_Tail_1");
			SetCat1_TailAnimation1 ();
		});
	}

	private void SetCat2_TailAnimation1() {
		// Same shape as the Cat1 tail, but frames 1 to 6 twice after a 4.5 s lead: 4.5 + 12×0.1 +
		// 0.1 = 5.8 s per cycle.
		animator.Add("Cat2_TailAnim", 4.5f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});

		for(int wParam=1; wParam<=2; wParam++) {
			for(int i=1; i<=6; i++) {
				int i_copy = i;
				animator.Add("Cat2_TailAnim", 0.1f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
					sprite["Cat2_Tail"].sprite = spriteManager.GetSprite ("Cat2_Tail_"+i_copy);
				});
			}
		}
		animator.Add("Cat2_TailAnim", 0.1f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat2_Tail"].sprite = spriteManager.GetSprite ("Cat2_Tail_1");
			SetCat2_TailAnimation1 ();
		});
	}

	private void SetCat1_TailAnimation2() {
		animator.Add("Cat1_TailAnim", 2.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});

		float springTime = 1.0f;
		for(int i=1; i<=8; i++) {
			// Frame 6 gets 0.7 s and the other seven frames 0.15 s: 2.0 + 7×0.15 + 0.7 + 0.15 =
			// 3.9 s per cycle.
			if(i == 6) {
				springTime = 0.7f;
			}else{
				springTime = 0.15f;
			}
			int i_copy = i;
			animator.Add("Cat1_TailAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				// Reaching frame 5 restarts the heart, so the heart plays once per Cat1 tail cycle
				// on top of its first run from Initialize.
				if(i_copy == 5) {
					SetCat2_HeartAnimation();
				}
				sprite["Cat1Tail"].sprite = spriteManager.GetSprite ("Cat1Tail_" + i_copy);
			});
		}
		animator.Add("Cat1_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat1Tail"].sprite = spriteManager.GetSprite ("Cat1Tail_1");
			SetCat1_TailAnimation2 ();
		});
	}
	
	private void SetCat2_TailAnimation2() {
		// Same timings as SetCat1_TailAnimation2 (3.9 s per cycle), under its own name and without
		// the heart trigger.
		animator.Add("Cat2_TailAnim", 2.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		float springTime = 1.0f;
		for(int i=1; i<=8; i++) {
			if(i == 6) {
				springTime = 0.7f;
			}else{
				springTime = 0.15f;
			}
			int i_copy = i;
			animator.Add("Cat2_TailAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Cat2Tail"].sprite = spriteManager.GetSprite ("Cat2Tail_" + i_copy);
			});
		}
		animator.Add("Cat2_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat2Tail"].sprite = spriteManager.GetSprite ("Cat2Tail_1");
			SetCat2_TailAnimation2 ();
		});
	}

	private void SetCat2_HeartAnimation() {
		// Shows frame 1 at once, then adds frames 2 to 4 and a hiding entry, 0.2 s each. No
		// callback here calls this method again, so the heart does not repeat by itself.
		sprite["Heart"].sprite = spriteManager.GetSprite ("Heart_1");
		sprite["Heart"].gameObject.SetActive (true);

		float springTime = 0.2f;
		for(int i=2; i<=4; i++) {
			int i_copy = i;
			animator.Add("SetCat2_HeartAnimation", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Heart"].sprite = spriteManager.GetSprite ("Heart_" + i_copy);
			});
		}
		animator.Add("SetCat2_HeartAnimation", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Heart"].gameObject.SetActive (false);
		});
	}

	private void SetCat1_HeadAnimation3() {
		// Level 3 timing: a 10 s lead, frame 5 held 0.5 s and the others 0.15 s, so 10.0 + 5×0.15
		// + 0.5 + 0.15 = 11.4 s per cycle.
		animator.Add("Cat1_HeadAnim", 10.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		float springTime = 1.0f;
		for(int i=1; i<=6; i++) {
			if(i == 5) {
				springTime = 0.5f;
			}else{
				springTime = 0.15f;
			}
			int i_copy = i;
			animator.Add("Cat1_HeadAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Cat1Head"].sprite = spriteManager.GetSprite ("Cat1Head_"+i_copy);
			});
		}
		animator.Add("Cat1_HeadAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat1Head"].sprite = spriteManager.GetSprite ("Cat1Head_1");
			SetCat1_HeadAnimation3 ();
		});
	}
	
	private void SetCat1_TailAnimation3() {
		// Same 11.4 s cycle as the level 3 Cat1 head, under the tail's own name and renderer.
		animator.Add("Cat1_TailAnim", 10.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});

		float springTime = 1.0f;
		for(int i=1; i<=6; i++) {
			if(i == 5) {
				springTime = 0.5f;
			}else{
				springTime = 0.15f;
			}
			int i_copy = i;
			animator.Add("Cat1_TailAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Cat1Tail"].sprite = spriteManager.GetSprite ("Cat1Tail_"+i_copy);
			});
		}
		animator.Add("Cat1_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat1Tail"].sprite = spriteManager.GetSprite ("Cat1Tail_1");
			SetCat1_TailAnimation3 ();
		});
	}

	private void SetCat2_HeadAnimation3() {
		// Same 11.4 s cycle again, for the second cat's head.
		animator.Add("Cat2_HeadAnim", 10.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		float springTime = 1.0f;
		for(int i=1; i<=6; i++) {
			if(i == 5) {
				springTime = 0.5f;
			}else{
				springTime = 0.15f;
			}
			int i_copy = i;
			animator.Add("Cat2_HeadAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Cat2Head"].sprite = spriteManager.GetSprite ("Cat2Head_"+i_copy);
			});
		}
		animator.Add("Cat2_HeadAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat2Head"].sprite = spriteManager.GetSprite ("Cat2Head_1");
			SetCat2_HeadAnimation3 ();
		});
	}
	
	private void SetCat2_TailAnimation3() {
		// Same 11.4 s cycle, for the second cat's tail.
		animator.Add("Cat2_TailAnim", 10.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		float springTime = 1.0f;
		for(int i=1; i<=6; i++) {
			if(i == 5) {
				springTime = 0.5f;
			}else{
				springTime = 0.15f;
			}
			int i_copy = i;
			animator.Add("Cat2_TailAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["Cat2Tail"].sprite = spriteManager.GetSprite ("Cat2Tail_"+i_copy);
			});
		}
		animator.Add("Cat2_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["Cat2Tail"].sprite = spriteManager.GetSprite ("Cat2Tail_1");
			SetCat2_TailAnimation3 ();
		});
	}

	private void SetBabyCat1_HeadAnimation3() {
		// Nine frames, frame 6 held 0.5 s and the rest 0.2 s: 6.0 + 8×0.2 + 0.5 + 0.2 = 8.3 s per
		// cycle.
		animator.Add("BabyCat1_HeadAnim", 6.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		float springTime = 1.0f;
		for(int i=1; i<=9; i++) {
			if(i == 6) {
				springTime = 0.5f;
			}else{
				springTime = 0.2f;
			}
			int i_copy = i;
			animator.Add("BabyCat1_HeadAnim", springTime, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["BabyCat1Head"].sprite = spriteManager.GetSprite ("BabyCat1Head_"+i_copy);
			});
		}
		animator.Add("BabyCat1_HeadAnim", 0.2f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["BabyCat1Head"].sprite = spriteManager.GetSprite ("BabyCat1Head_1");
			SetBabyCat1_HeadAnimation3 ();
		});
	}

	private void SetBabyCat1_TailAnimation3() {
		// Every frame gets 0.15 s and the reset 0.2 s: 3.0 + 6×0.15 + 0.2 = 4.1 s per cycle.
		animator.Add("BabyCat1_TailAnim", 3.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		for(int i=1; i<=6; i++) {
			int i_copy = i;
			animator.Add("BabyCat1_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["BabyCat1Tail"].sprite = spriteManager.GetSprite ("BabyCat1Tail_"+i_copy);
			});
		}
		animator.Add("BabyCat1_TailAnim", 0.2f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["BabyCat1Tail"].sprite = spriteManager.GetSprite ("BabyCat1Tail_1");
			SetBabyCat1_TailAnimation3 ();
		});
	}

	private void SetBabyCat2_TailAnimation3() {
		animator.Add("BabyCat2_TailAnim", 3.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		// Frames 1 to 6 are added twice at 0.1 s each: 3.0 + 12×0.1 + 0.1 = 4.3 s per cycle.
		for(int wParam=1; wParam<=2; wParam++) {
			for(int i=1; i<=6; i++) {
				int i_copy = i;
				animator.Add("BabyCat2_TailAnim", 0.1f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
					sprite["BabyCat2Tail"].sprite = spriteManager.GetSprite ("BabyCat2Tail_"+i_copy);
				});
			}
		}
		animator.Add("BabyCat2_TailAnim", 0.1f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["BabyCat2Tail"].sprite = spriteManager.GetSprite ("BabyCat2Tail_1");
			SetBabyCat2_TailAnimation3 ();
		});
	}
	
	private void SetBabyCat3_TailAnimation3() {
		// A 4 s lead with six 0.15 s frames and a 0.15 s reset: 4.0 + 0.9 + 0.15 = 5.05 s per
		// cycle.
		animator.Add("BabyCat3_TailAnim", 4.0f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {});
		
		for(int i=1; i<=6; i++) {
			int i_copy = i;
			animator.Add("BabyCat3_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
				sprite["BabyCat3Tail"].sprite = spriteManager.GetSprite ("BabyCat3Tail_"+i_copy);
			});
		}
		animator.Add("BabyCat3_TailAnim", 0.15f, 0.0f, 1.0f, 0.0f, Animator.Animation.Empty, null, null, null, delegate() {
			sprite["BabyCat3Tail"].sprite = spriteManager.GetSprite ("BabyCat3Tail_1");
			SetBabyCat3_TailAnimation3 ();
		});
	}
}
