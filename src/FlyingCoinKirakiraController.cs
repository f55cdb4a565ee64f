/*
 * Pools sparkle effects that pop up near a given point. As with the coins, Initialize hides the
 * template and clones 50 inactive copies under "CoinParent". SetNewStart activates the first free
 * clone and drops the request when all are busy. SetStart scales the clone up and back through
 * AddAnimationTask, whose completion hides it, freeing the clone.
 */
using com.dornetro.unityLibraries;
using UnityEngine;

public class FlyingCoinKirakiraController : L2_MonoBehaviour {

	// 基準となるオブジェクト
	private Transform baseTransform;
	private GameObject baseObject;
	private Transform parentTransform;

	private FlyingCoinKirakiraController[] instances;

	private int maxInstanceCount = 50;

	public GameObject GO;
	private Transform TF;

	private int rotateDirection; // 回転方向


	/// <summary>
	/// 空いている場所にキラキラを表示する
	/// </summary>
	/// <param name="setPosition">始点となるワールド座標</param>
	public void SetNewStart(Vector3 setPosition){

		// 空いている物を探す
		foreach(FlyingCoinKirakiraController obj in instances) {
			// Unlike the coin pool, busy clones are never reused.
			if(!obj.GO.activeSelf){
				obj.SetStart(setPosition);
				return;
			}
		}


	}

	public void Initialize() {
		// ベースGameObject取得
		baseTransform = transform;
		baseObject = baseTransform.gameObject;
		parentTransform = transform.parent.Find("CoinParent");
		// 複製元を不可視化
		baseObject.SetActive(false);

		instances = new FlyingCoinKirakiraController[maxInstanceCount];
		for (int i = 0; i < maxInstanceCount; i++) {
			GameObject temp = Instantiate(baseObject) as GameObject;
			// 親フォルダを作業場所に指定
			temp.transform.parent = parentTransform;
			// サイズ補正
			temp.transform.localScale = baseTransform.localScale;
			// インスタンス化
			temp.GetComponent<FlyingCoinKirakiraController>().InstanceInitialize();
			instances[i] = temp.GetComponent<FlyingCoinKirakiraController>();
		}
	}


	/// <summary>
	/// インスタンスを初期化する
	/// </summary>
	public void InstanceInitialize(){
		
		GO = gameObject;
		TF = transform;
	}


	public void SetStart(Vector3 setPosition) {

		// Jitters each axis with integer Range, whose upper bound is exclusive: offsets of -70 to
		// 69.
		setPosition = new Vector3(
			setPosition.x + UnityEngine.Random.Range(-70, 70),
			setPosition.y + UnityEngine.Random.Range(-70, 70),
			0
		);

		TF.localPosition = setPosition;
		TF.localScale = new Vector3(0, 0, 0);

		GO.SetActive(true);

		this.AddAnimationTask(
			"Animation1", 0.5f, 0, 0, 0, 0.7f, com.dornetro.unityLibraries.L2.Easing.QuinticJump, null, null, (r) => {
				// Scale follows the easing value r at each step, starting from zero.
				TF.localScale = new Vector3(r, r, r);
			}, () => {
				GO.SetActive(false);
			}
		);

	}



}
