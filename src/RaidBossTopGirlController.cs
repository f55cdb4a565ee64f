/*
 * Animates a randomly chosen girl in an endless idle loop. Start picks the girl and her atlas,
 * then SetAnimation queues a short random wait whose completion starts one of three actions. The
 * last entry of each action calls SetAnimation again, which closes the loop. Every move is an
 * offset from the position saved in Awake, and Update feeds Time.time to the animator that runs
 * all queued entries.
 */
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class RaidBossTopGirlController : MonoBehaviour
{
	private GirlSetting.RealGirlData realGirlData;
	private Transform TF;
	/// <summary>
	/// Read in Awake before anything moves the object. Every hop and drift starts and ends on it.
	/// </summary>
	private Vector3 firstPosition;
	private UISprite girlSprite;
	private Animator animator = new Animator ();

	public void Awake ()
	{
		TF = transform;
		firstPosition = TF.localPosition;
	}

	public void Start ()
	{
		string[] girlIdList = GirlSetting.GetAllGirlIdList ();
		// The int overload of Random.Range excludes its max, so any index from 0 to Length-1 can
		// come up.
		realGirlData = GirlSetting.GetRealGirlData (girlIdList [UnityEngine.Random.Range (0, girlIdList.Length)]);

		girlSprite = TF.Find ("Image").GetComponent <UISprite> ();
		// The atlas comes from a prefab named after imageFileName, and its _wait0000 frame is
		// shown. MakePixelPerfect sizes the sprite to that frame.
		girlSprite.atlas = (Asset.Load ("UIGirlTexture_" + realGirlData.imageFileName + "_Prefab", typeof(GameObject)) as GameObject).GetComponent <UIAtlas> ();
		girlSprite.spriteName = realGirlData.imageFileName + "_wait0000";
		girlSprite.MakePixelPerfect ();

		// Clears earlier entries before the first loop is queued.
		this.animator.AllClear ();
		//アニメーションセット
		this.SetAnimation ();
	}

	public void Update ()
	{
		//アニメーション処理
		this.animator.Update (Time.time);
	}

	private void SetAnimation ()
	{
		//待機
		this.animator.Add ("SetAnimationWait",
		                   UnityEngine.Random.Range (0f, 0.5f),
		                   0, 0, 0,
		                   Animator.Animation.Empty, null, null, null,
		                   delegate() {
			// The wait entry moves nothing (0 to 0, Empty, no update callback) and acts only as a
			// random 0 to 0.5 delay. Range(0, 3) yields 0, 1 or 2, so each action is equally
			// likely.
			int i = Random.Range (0, 3);
			
			switch (i) {
			case 0:
				this.AnimationPyonPyon1 ();
				break;
			case 1:
				this.AnimationPyonPyon2 ();
				break;
			case 2:
				this.AnimationAttack1 ();
				break;
			}
		});
	}
	
	private void AnimationPyonPyon1 ()
	{
		//ピョンピョン
		this.animator.Add ("AnimationPyonPyon1Y", 0.3f,
		                   0, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			// Each Y callback rewrites only y and keeps x and z, so the X entries below can move
			// the same transform without being overwritten.
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon1Y", 0.3f,
		                   0, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon1Y", 0.3f,
		                   0.5f, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon1Y", 0.3f,
		                   0, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {
			// Only this last Y entry restarts the loop; the X entries end with empty callbacks.
			SetAnimation ();
		});
		
		// Range(10, 20) gives a drift of 10 to 19 units. The first X entry goes right by that
		// much, and the second returns to firstPosition.x.
		int moveValue = UnityEngine.Random.Range (10, 20);
		this.animator.Add ("AnimationPyonPyon1X", 0.6f,
		                   0, firstPosition.x, firstPosition.x + moveValue,
		                   Animator.Animation.Linear, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (r, TF.localPosition.y, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon1X", 0.6f,
		                   0.5f, firstPosition.x + moveValue, firstPosition.x,
		                   Animator.Animation.Linear, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (r, TF.localPosition.y, TF.localPosition.z);
		}, delegate() {});
	}
	
	private void AnimationPyonPyon2 ()
	{
		//ピョンピョン
		this.animator.Add ("AnimationPyonPyon2Y", 0.3f,
		                   0, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon2Y", 0.3f,
		                   0, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon2Y", 0.3f,
		                   0.5f, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon2Y", 0.3f,
		                   0f, firstPosition.y, firstPosition.y + 10,
		                   Animator.Animation.QuinticJump, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (TF.localPosition.x, r, TF.localPosition.z);
		}, delegate() {
			this.SetAnimation ();
		});
		
		// Mirrors the first hop, drifting left by 10 to 19 units and back.
		int moveValue = UnityEngine.Random.Range (10, 20);
		this.animator.Add ("AnimationPyonPyon2X", 0.6f,
		                   0, firstPosition.x, firstPosition.x - moveValue,
		                   Animator.Animation.Linear, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (r, TF.localPosition.y, TF.localPosition.z);
		}, delegate() {});
		this.animator.Add ("AnimationPyonPyon2X", 0.6f,
		                   0.5f, firstPosition.x - moveValue, firstPosition.x,
		                   Animator.Animation.Linear, null, null,
		                   (r) => {
			TF.localPosition = new Vector3 (r, TF.localPosition.y, TF.localPosition.z);
		}, delegate() {});
	}

	private void AnimationAttack1 ()
	{
		//攻撃
		girlSprite.spriteName = realGirlData.imageFileName + "_attack02_f60000";
		// The attack frame is shown and resized. The entry below moves nothing and works as a
		// timer; its completion restores the wait frame and restarts the loop.
		girlSprite.MakePixelPerfect ();
		this.animator.Add ("AnimationAttack1", 0.5f,
		                   0, 0, 0,
		                   Animator.Animation.Linear, null, null, null, delegate() {
			girlSprite.spriteName = realGirlData.imageFileName + "_wait0000";
			girlSprite.MakePixelPerfect ();
			this.SetAnimation ();
		});
	}
}
