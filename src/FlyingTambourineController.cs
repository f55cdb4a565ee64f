/*
 * Runs a pooled flying-tambourine effect in which one template object, once Initialize is called
 * on it, hides itself and clones itself fifty times under a sibling named FlyingTambourineParent.
 * SetNewStart on the template hands a start position to the first hidden clone. That clone's
 * SetStart queues tweens on its own animator that move it toward (-495, 320), spin it and shrink
 * it, and each clone's Update drives those tweens with Time.time. Initialize must run before
 * SetNewStart, because instances is only filled there.
 */
using System;
using UnityEngine;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;

public class FlyingTambourineController : MonoBehaviour
{
	private FlyingTambourineController[] instances;
	private GameObject baseObject;
	private Transform baseTransform;
	public Transform parentTransform;
	private Animator animator = new Animator();
	private float totalAnimationTime;
	public GameObject GO;
	public Transform TF;
	private float startTime;
	private bool animatorEnable;
	private int maxInstanceCount = 50;

	public FlyingTambourineController()
	{
	}

	public void Initialize()
	{
		baseObject = gameObject;
		baseTransform = transform;
		parentTransform = baseTransform.parent.Find("FlyingTambourineParent"); 
		// The template is hidden before cloning, so every clone starts inactive and SetNewStart
		// counts it as free.
		baseObject.SetActive(false);
        instances = new FlyingTambourineController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i++) {
			GameObject instance = GameObject.Instantiate(baseObject) as GameObject;
			instance.transform.parent = parentTransform;
			instance.transform.localScale = baseTransform.localScale;
			// Clones only cache their own GameObject and Transform here and never build a pool of
			// their own.
			instance.GetComponent<FlyingTambourineController>().InstanceInitialize();
            instances[i] = instance.GetComponent<FlyingTambourineController>();
			instances[i].parentTransform = parentTransform;
		}
		return;
	}

	public void SetNewStart(Vector3 startPosition)
	{
		// If all fifty clones are active, the request is dropped without effect.
		foreach (FlyingTambourineController flyingTambourine in instances) {
			if (flyingTambourine.GO.activeSelf) {
				continue;
			}
			flyingTambourine.SetStart(startPosition);
			break;
		}
		return;
	}

	public void InstanceInitialize()
	{
		GO = gameObject;
		TF = transform;
	}

	private void Update()
	{
		animator.Update(Time.time);
	}
	
	public void SetStart(Vector3 startPosition)
	{
		TF.localPosition = startPosition;
		TF.localScale = new Vector3(1f, 1f, 1f);
		// The int overload of Range gives a whole-degree angle from 0 to 359.
		TF.eulerAngles = new Vector3(0f, 0f, (float) UnityEngine.Random.Range(0, 360));
		animator.AllClear();
		// All four entries share this one random duration.
		totalAnimationTime = UnityEngine.Random.Range(0.7f, 1.1f);
		// The start value is read after the assignment above, so it equals startPosition.x.
		animator.Add("FlyingAnimationX", totalAnimationTime, 0f, TF.localPosition.x, -495f, Animator.Animation.Linear, delegate {
		}, delegate {
		}, delegate(float r) {
            // Y and Z are taken from the current position, so the X and Y tweens can both write
            // without overwriting each other.
            TF.localPosition = new Vector3(r, TF.localPosition.y, TF.localPosition.z);
		}, delegate {
		});
		animator.Add("FlyingAnimationY", totalAnimationTime, 0f, TF.localPosition.y, 320f, Animator.Animation.Linear, delegate {
		}, delegate {
		}, delegate(float r) {
			TF.localPosition = new Vector3(TF.localPosition.x, r, TF.localPosition.z);
		}, delegate {
		});
		animator.Add("FlyingAnimationRotate", totalAnimationTime, 0f, TF.eulerAngles.z, (float) UnityEngine.Random.Range(0, 360), Animator.Animation.Linear, delegate {
		}, delegate {
		}, delegate(float r) {
			TF.eulerAngles = new Vector3(0f, 0f, r);
		}, delegate {
		});
        animator.Add("Scale", totalAnimationTime, 0f, 1f, 0.2f, Animator.Animation.QuarticIn, delegate {
		}, delegate {
		}, delegate(float r) {
			TF.localScale = new Vector3(r, r, r);
		}, delegate {
			// This callback hides the clone, which is what lets SetNewStart pick it again.
			Sound.PlaySE(Asset.Load("SE_0010_take03", typeof(AudioClip)) as AudioClip, 3, 0.6f);
			GO.SetActive(false);
		});
		GO.SetActive(true);
	}
}
