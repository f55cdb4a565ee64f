/*
 * Spawns sprites that hold still for a given wait, then slide left across the scene and destroy
 * themselves. SetNewComment clones baseObject under parentTF and takes the sprite from
 * spriteManager, so all three static fields must be set before the first call.
 */
using UnityEngine;

/// <summary>
/// メインシーンの牧場の「ニコニコカメラ」コンポーネントです(由来：ニコ動のコメントが流れる感じ)
/// </summary>
public class NiconicoCommentController : MonoBehaviour {
	//メモ：画面奥←→手前：-3000←→3000
	
	public static Transform parentTF;
	public static GameObject baseObject;
	public static SpriteManager spriteManager;
	
	public Transform	TF;
	
	// xを固定する時間
	float						firstWait;
	
	//============================================================
	// Static Method
	//============================================================
	/// <summary>
	/// 新しいニコニコカメラを作成。
	/// </summary>
	public static void	SetNewComment( int commentNumber, float setFirstWait = 0 )
	{
		GameObject			objectTemp  = Instantiate( baseObject ) as GameObject;
		NiconicoCommentController	nCC	= objectTemp.GetComponent<NiconicoCommentController>();
		
		nCC.TF					= objectTemp.transform;
		nCC.TF.parent				= parentTF;
		nCC.TF.localScale			= baseObject.transform.localScale;
		// The number is turned into text for the lookup, so commentNumber 5 asks for the sprite
		// named "5".
		nCC.GetComponent<SpriteRenderer>().sprite = spriteManager.GetSprite( string.Empty + commentNumber );
		
		nCC.TF.localPosition	= new Vector3( 2000, Random.Range( -180, 210 ), -3000 );
		nCC.firstWait = setFirstWait;
	}
	
	//============================================================
	// Looks Method
	//============================================================
	public void Update()
	{
		firstWait -= Time.deltaTime;
		// 一定時間経つまで、ジッとしてる。
		if( firstWait > 0 ){ return; }
		
		//左に移動
		TF.localPosition	= new Vector3(
			TF.localPosition.x - ( Time.deltaTime * 400 ),
			TF.localPosition.y,
			-3000
		);
		
		//画面外に出ると消滅
		if( TF.localPosition.x < -2000 )
		{
			// At 400 units per second, the run from x 2000 to below -2000 takes about ten seconds
			// once the wait ends.
			Destroy( gameObject );
		}
		
	}
	
	
	
}
