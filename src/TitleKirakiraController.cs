/*
 * Makes one sparkle that pops up at a random spot and repeats forever once its object is switched
 * on.
 */
using UnityEngine;
using com.dornetro.unityLibraries;

/////////////////////////////////////////////////////////////////

public class TitleKirakiraController : MonoBehaviour {
	GameObject GO;
	Transform TF;
	com.dornetro.unityLibraries.L2.Animator animator = new com.dornetro.unityLibraries.L2.Animator();
	
	/////////////////////////////////////////////////////////////////
	
	// Update is called once per frame
	public void Update() {
		animator.Update(Time.time);
	}
	
	/////////////////////////////////////////////////////////////////////
	
	public void Awake() {
		GO = gameObject;
		TF = transform;
		// The object starts inactive, so Start and the animation wait until
		// TitleAnimationController switches it on.
		GO.SetActive(false);
	}
	
	/////////////////////////////////////////////////////////////////////
	
	public void Start() {
		TF.localScale = new Vector3(0f, 0f, 0f);
		// The integer form of Random.Range excludes the maximum, so x falls between -560 and 559
		// and y between -360 and 359. Each repeat of Start picks a new position and delay.
		TF.localPosition = new Vector3(Random.Range(-560, 560), Random.Range(-360, 360), 0f);
		
		animator.Add("StarAnimation",
		             1f,
		             Random.Range(0f, 1f),	//最初の開始時間をランダムに
		             0f,
		             1f,
		             L2.Animator.Animation.QuinticJump,
		             null,
		             null,
		             (float scale) => TF.localScale = new Vector3(scale, scale, scale),
		             () => Start()	//終了したら永久に繰り返す
		             );
	}
}
