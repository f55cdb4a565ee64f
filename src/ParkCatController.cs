/*
 * Loops two sprite-swap sequences for the cat on one shared animator: body plus heart under the
 * key "Animation", and tail under "TailAnimation". OnEnable clears the animator and queues both
 * sequences, and the last step of each calls its own setup method again so it repeats. Update only
 * advances the animator with the current time.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

/// <summary>
/// オフィスの「猫」
/// </summary>
/// <remarks>
/// アニメーションとかはちょっと手を抜いています。。
/// それっぽく見えたらもう良いかなとか。。
/// 
/// で、本番に持っていったら普通に微妙だったので、
/// 結局掴み取りの動きをしっかり作ろうとなりました。
/// </remarks>
public class ParkCatController : MonoBehaviour {
	//シーン親
	public SpriteManager	spriteManager;	
	private SpriteRenderer		catImage;
	private SpriteRenderer		tailImage;
	private SpriteRenderer		heartImage;
	private Animator		animator	= new Animator();

	// Use this for initialization
	public void Awake () {
		// Unity runs Awake before OnEnable, so these renderers from the Cat, Tail and Heart
		// children exist when the sequences are first queued.
		catImage	= transform.Find( "Cat"  ).GetComponent<SpriteRenderer>();
		tailImage	= transform.Find( "Tail" ).GetComponent<SpriteRenderer>();
		heartImage	= transform.Find( "Heart" ).GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	public void Update () {
		animator.Update( Time.time );

	}
	
	//表示される時にしたい事
	public void OnEnable() {
		// The animator is cleared before queuing, so each enable starts both sequences from their
		// first steps instead of adding to what was left.
		animator.AllClear();
		SetAnimation();
		SetTailAnimation();
	}

	private void SetAnimation()
	{
		// Body and heart go back to their first frames here, because the loop re-enters this
		// method after the heart has reached frame 3.
		catImage.sprite		= spriteManager.GetSprite( "ParkCat_1" );
		heartImage.sprite	= spriteManager.GetSprite( "ParkCatHeart_1" );
		
		//見る
		animator.Add( "Animation", 0.3f, 3f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				// Only this first body step passes 3 as its third argument; every later body step
				// passes 0.
				catImage.sprite = spriteManager.GetSprite( "ParkCat_2" );
			}
		);//3秒見る
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_3" );
			}
		);//首をかしげる1
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_4" );
			}
		);//首をかしげる2
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_1" );
			}
		);//首をかしげる3
		
		//見る
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_2" );
			}
		);//見る
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_3" );
			}
		);//首をかしげる1
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_4" );
			}
		);//首をかしげる2
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_1" );
			}
		);//首をかしげる3
		
		//見る
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_2" );
			}
		);//見る
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_3" );
			}
		);//首をかしげる1
		
		
		//ハートを膨らませる
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				heartImage.sprite	= spriteManager.GetSprite( "ParkCatHeart_2" );
			}
		);
		//ハートを膨らませる
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				heartImage.sprite	= spriteManager.GetSprite( "ParkCatHeart_3" );
			}
		);
		//首をかしげる2
		animator.Add( "Animation", 0.3f, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				catImage.sprite = spriteManager.GetSprite( "ParkCat_4" );
			}
		);
		
		//最初から繰り返す
		animator.Add( "Animation", 1, 0f, 0f, 1f, Animator.Animation.Empty
			,null    ,null    ,null    ,
			()=>{
				// The last step calls SetAnimation, which resets the first frames and queues the
				// whole body sequence again.
				SetAnimation();
			}
		);
		
		
	}
	
	private void SetTailAnimation()
	{
		// Tail frames run 1 (set here), then 2, then 3 to 6, then 1 to 6 again, and the final step
		// restarts from this method.
		tailImage.sprite	= spriteManager.GetSprite( "ParkCatTail_1" );
		
		
		// Only this first tail step gets a random third argument between 0.5 and 2, and a new
		// value is drawn on every pass of the loop.
		animator.Add(
			"TailAnimation",
			0.2f,
			UnityEngine.Random.Range( 0.5f, 2 ),
			0f,
			1f,
			Animator.Animation.Empty,
			null,
			null,
			null,
			()=>{
				tailImage.sprite = spriteManager.GetSprite( "ParkCatTail_2" );
			}
		);
		
		for( int i = 3; i <= 6; i++ ){
			// The loop variable is copied because a C# for-loop variable is shared by all
			// iterations. Without the copy, every closure would read 7 after the loop ends and ask
			// for ParkCatTail_7.
			int i_copy = i;
			animator.Add(
				"TailAnimation",
				0.2f,
				0f,
				0f,
				1f,
				Animator.Animation.Empty,
				null,
				null,
				null,
				()=>{
					tailImage.sprite = spriteManager.GetSprite( "ParkCatTail_" + i_copy );
				}
			);
		}
		for( int i = 1; i <= 6; i++ ){
			int i_copy = i;
			animator.Add(
				"TailAnimation",
				0.2f,
				0f,
				0f,
				1f,
				Animator.Animation.Empty,
				null,
				null,
				null,
				()=>{
					tailImage.sprite = spriteManager.GetSprite( "ParkCatTail_" + i_copy );
				}
			);
		}
		animator.Add(
			"TailAnimation",
			0.2f,
			0f,
			0f,
			1f,
			Animator.Animation.Empty,
			null,
			null,
			null,
			()=>{
				// Re-entering SetTailAnimation resets the tail to frame 1 and draws a new random
				// value for the first step.
				SetTailAnimation();
			}
		);
	}
	
	
}
