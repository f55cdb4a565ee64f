/*
 * Moves two attendant sprites, identified by selfId "A" or "B", along fixed routes. A start method
 * (SetStart, DirectField or HalfStart) must run before Leave. Each start method fills the shared
 * sprite cache, places the object and activates it. Each route step clears the animator, then
 * queues an x track and a y track; the y track's finish callback calls the next step, so a route
 * is a chain of callbacks. Update drives the animator with Time.time and, while enabled, steps the
 * walk-cycle sprite as "station_{walkDirection}_{nowFrame}".
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

public class AttendantCatController : MonoBehaviour
{
	/// <summary>
	/// Seconds each walk frame is shown; with 8 frames a full walk loop takes 0.2 × 8 = 1.6 s.
	/// </summary>
	private const float frameAnimationCycle = 0.2f;

	/// <summary>
	/// Only "A" and "B" select a position and route; any other value gets no position, route or
	/// leave path.
	/// </summary>
	public string selfId;

	private GameObject GO;
	private Transform TF;
	private SpriteRenderer SR;
	/// <summary>
	/// Static, so every instance shares one cache keyed by sprite name; a name missing from
	/// "AttendantSprite" throws KeyNotFoundException on lookup.
	/// </summary>
	private static Dictionary<string,Sprite> spriteCache;

	private Animator animator = new Animator();

	private bool isEnable;
	private bool enableFrameAnimation;
	/// <summary>
	/// First number in the sprite key, e.g. 1 with frame 3 gives "station_1_3".
	/// </summary>
	private int walkDirection;
	private int nowFrame = 1;
	private float frameAnimationWait = frameAnimationCycle;

	//------------- public method -------------

	//Awake.
	private void Awake()
	{
		// Components are cached once. The object starts hidden, so Unity does not call Update
		// until a start method activates it.
		GO = base.gameObject;
		TF = base.transform;
		SR = base.GetComponent<SpriteRenderer>();

		GO.SetActive(false);
	}

	//Set Start.
	public void SetStart()
	{
		// The first start call on any instance loads the sheet; later calls reuse it. Duplicate
		// sprite names keep the last one loaded.
		if(spriteCache == null)
		{
			spriteCache = new Dictionary<string,Sprite>();
			Sprite[] sprites = Asset.LoadAllSprite( "AttendantSprite" );
			foreach( Sprite s in sprites )
			{
				spriteCache[s.name] = s;
			}
		}

		isEnable = true;
		enableFrameAnimation = true;
		// Each route overwrites this at its first turn; set here so the first frame-animation tick
		// has a valid key.
		walkDirection = 4;

		SR.sprite = spriteCache[ "station_4_1" ];

		if(selfId == "A")
		{
			TF.localPosition = new Vector3( 1850f, 1217f, 116f );
			Step_A1();
		}
		else if(selfId == "B")
		{
			TF.localPosition = new Vector3( 1870f, 1240f, 131f );
			Step_B1();
		}

		GO.SetActive(true);
	}

	//Direct Field.
	public void DirectField()
	{
		if(spriteCache == null)
		{
			spriteCache = new Dictionary<string,Sprite>();
			Sprite[] sprites = Asset.LoadAllSprite( "AttendantSprite" );
			foreach( Sprite s in sprites )
			{
				spriteCache[s.name] = s;
			}
		}

		// Clears any running route so the cat stays where this method puts it. The positions and
		// sprites match where Step_A3 and Step_B3 leave each cat.
		animator.AllClear();
		isEnable = true;
		enableFrameAnimation = false;

		if(selfId == "A")
		{
			TF.localPosition = new Vector3( 652f, 1217f, 116f );
			SR.sprite = spriteCache[ "station_6_1" ];
		}
		else if(selfId == "B")
		{
			TF.localPosition = new Vector3( 1286f, 1572f, 131f );
			SR.sprite = spriteCache[ "station_5_1" ];
		}

		GO.SetActive(true);
	}

	//Half Start.
	public void HalfStart()
	{
		// Cleared before any tween is queued, so a route from an earlier start cannot keep moving
		// the cat.
		animator.AllClear();
		if(spriteCache == null)
		{
			spriteCache = new Dictionary<string,Sprite>();
			Sprite[] sprites = Asset.LoadAllSprite( "AttendantSprite" );
			foreach( Sprite s in sprites )
			{
				spriteCache[s.name] = s;
			}
		}

		isEnable = true;
		enableFrameAnimation = true;
		walkDirection = 4;

		SR.sprite = spriteCache[ "station_4_1" ];

		if(selfId == "A")
		{
			// A starts near one third of Step_A2's path: at 3 s of 9, x = 1408 − 756 × 3/9 = 1156
			// and y ≈ 1046. The remaining 6 s then covers the rest at about the same pace.
			TF.localPosition = new Vector3( 1152f, 1047f, 116f );
			walkDirection = 1;
			ResetAnimation();
			animator.Add( "Step_A2_x", 6f, 0f, 1152f, 652f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
			{
				TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
			}, ()=>{} );
			animator.Add( "Step_A2_y", 6f, 0f, 1047f, 1217f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
			{
				TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
			}, ()=>{ Step_A3(); } );
		}
		else if(selfId == "B")
		{
			// This is where Step_B2 ends, so B picks up its route at Step_B2_2.
			TF.localPosition = new Vector3( 1215f, 1371f, 131f );
			Step_B2_2();
		}

		GO.SetActive(true);
	}

	//Leave.
	public void Leave()
	{
		// Walks the route in reverse after a wait; the object deactivates when the last step
		// finishes.
		if(this.selfId == "A")
		{
			Leave_Step_A1();
		}
		else if(this.selfId == "B")
		{
			Leave_Step_B1();
		}
	}

	//Update.
	public void Update()
	{
		if(isEnable == false)
		{
			return;
		}

		// The animator is given absolute time, not a delta.
		animator.Update( Time.time );
		FrameAnimation();
	}

	//------------- private method -------------

	//Frame Animation.
	private void FrameAnimation()
	{
		if(enableFrameAnimation == false)
		{
			return;
		}

		// Counts down by frame time, so frame timing does not depend on frame rate.
		frameAnimationWait -= Time.deltaTime;
		if(frameAnimationWait>0f)
		{
			return;
		}

		frameAnimationWait = frameAnimationCycle;
		++nowFrame;
		// Wraps after frame 8, e.g. nowFrame 8 becomes 9 and resets to 1.
		if(nowFrame>8)
		{
			nowFrame = 1;
		}

		SR.sprite = spriteCache[ "station_"+walkDirection+"_"+nowFrame ];
	}

	//Reset Animation.
	private void ResetAnimation()
	{
		// Called after every walkDirection change, so the new direction starts at frame 1 with a
		// full 0.2 s wait and does not keep the old frame count.
		nowFrame = 1;
		frameAnimationWait = frameAnimationCycle;
		SR.sprite = spriteCache[ "station_"+walkDirection+"_"+nowFrame ];
	}

	//Step A1.
	private void Step_A1()
	{
		animator.AllClear();
		// Both tracks use the same duration, so x and y change together. Only the y track's finish
		// callback moves on, which is why the x track's callback is empty.
		animator.Add( "Step_A1_x", 7f, 0f, 1850f, 1408f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_A1_y", 7f, 0f, 1217f, 960f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Step_A2(); } );
	}

	//Step A2.
	private void Step_A2()
	{
		animator.AllClear();
		walkDirection = 1;
		ResetAnimation();
		animator.Add( "Step_A2_x", 9f, 0f, 1408f, 652f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_A2_y", 9f, 0f, 960f, 1217f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Step_A3(); } );
	}

	//Step A3.
	private void Step_A3()
	{
		animator.AllClear();
		// Stops the walk cycle so the fixed sprite set below is not overwritten by FrameAnimation.
		enableFrameAnimation = false;
		SR.sprite = spriteCache[ "station_4_4" ];
		// With no update callback and a 0 to 0 range, this track acts only as a 2 s timer before
		// the final sprite is set.
		animator.Add( "Step_A3", 2f, 0f, 0f, 0f, Animator.Animation.Linear, ()=>{}, ()=>{}, null, ()=>
		{
			SR.sprite = spriteCache[ "station_6_1" ];
		} );
	}

	//Step B1.
	private void Step_B1()
	{
		animator.AllClear();
		animator.Add( "Step_A1_x", 3.5f, 0f, 1870f, 1666f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_A1_y", 3.5f, 0f, 1240f, 1129f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Step_B2(); } );
	}

	//Step B2.
	private void Step_B2()
	{
		animator.AllClear();
		walkDirection = 1;
		ResetAnimation();
		animator.Add( "Step_B2_x", 6.5f, 0f, 1666f, 1215f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_B2_y", 6.5f, 0f, 1129f, 1371f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Step_B2_2(); } );
	}

	//Step B2_2.
	private void Step_B2_2()
	{
		animator.AllClear();
		walkDirection = 2;
		ResetAnimation();
		animator.Add( "Step_B2_2_x", 3f, 0f, 1215f, 1286f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_B2_2_y", 3f, 0f, 1371f, 1572f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Step_B3(); } );
	}

	//Step B3.
	private void Step_B3()
	{
		animator.AllClear();
		enableFrameAnimation = false;
		// B holds this pose for 5 s, then switches to its resting sprite.
		SR.sprite = spriteCache[ "station_2_3" ];
		animator.Add( "Step_B3", 5f, 0f, 0f, 0f, Animator.Animation.Linear, ()=>{}, ()=>{}, null, ()=>
		{
			SR.sprite = spriteCache[ "station_5_1" ];
		} );
	}

	//Step A1.
	private void Leave_Step_A1()
	{
		// Adds the 8 s wait without clearing, so any tracks still queued keep running beside it;
		// Leave_Step_A2 clears them when the wait ends.
		animator.Add( "Step_A1_Wait", 8f, 0f, 0f, 0f, Animator.Animation.Linear, null, null, null, ()=>{ Leave_Step_A2(); } );
	}

	//Step A2.
	private void Leave_Step_A2()
	{
		animator.AllClear();
		// The arrival steps turned the walk cycle off, so leaving turns it back on.
		enableFrameAnimation = true;
		walkDirection = 3;
		ResetAnimation();
		animator.Add( "Step_A2_x", 9f, 0f, 652f, 1408f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_A2_y", 9f, 0f, 1217f, 960f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Leave_Step_A3(); } );
	}

	//Step A3.
	private void Leave_Step_A3()
	{
		animator.AllClear();
		walkDirection = 2;
		ResetAnimation();
		animator.Add( "Step_A3_x", 7f, 0f, 1408f, 1850f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_A3_y", 7f, 0f, 960f, 1217f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			// A retraces Step_A2 and Step_A1 in reverse and ends at the SetStart position, then
			// hides itself.
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ GO.SetActive(false); } );
	}

	//Step B1.
	private void Leave_Step_B1()
	{
		// Random.Range with floats includes both ends, so B waits between 7 and 9 s. This lets the
		// two cats set off at different times.
		animator.Add( "Step_B1_Wait", 8f+UnityEngine.Random.Range(-1f,1f), 0f, 0f, 0f, Animator.Animation.Linear, null, null, null, ()=>{ Leave_Step_B2(); } );
	}

	//Step B2.
	private void Leave_Step_B2()
	{
		animator.AllClear();
		walkDirection = 4;
		ResetAnimation();
		// Set after ResetAnimation, which sets the sprite directly whether or not the walk cycle
		// is on.
		enableFrameAnimation = true;
		animator.Add( "Leave_Step_B2_x", 3f, 0f, 1286f, 1215f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Leave_Step_B2_y", 3f, 0f, 1572f, 1371f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Leave_Step_B3(); } );
	}

	//Step B3.
	private void Leave_Step_B3()
	{
		animator.AllClear();
		walkDirection = 3;
		ResetAnimation();
		animator.Add( "Leave_Step_B3_x", 6.5f, 0f, 1215f, 1666f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Leave_Step_B3_y", 6.5f, 0f, 1371f, 1129f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ Leave_Step_B4(); } );
	}

	//Step B4.
	private void Leave_Step_B4()
	{
		animator.AllClear();
		walkDirection = 2;
		ResetAnimation();
		animator.Add( "Step_A1_x", 3.5f, 0f, 1666f, 1870f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			TF.localPosition = new Vector3( r, TF.localPosition.y, TF.localPosition.z );
		}, ()=>{} );
		animator.Add( "Step_A1_y", 3.5f, 0f, 1129f, 1240f, Animator.Animation.Linear, ()=>{}, ()=>{}, (float r)=>
		{
			// Ends at B's SetStart position (1870, 1240) and hides the object. Update stops there
			// until a start method activates it again.
			TF.localPosition = new Vector3( TF.localPosition.x, r, TF.localPosition.z );
		}, ()=>{ GO.SetActive(false); } );
	}
}
