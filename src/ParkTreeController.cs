/*
 * Shows the park tree's apples once four hours have passed since the stored grow start time, and
 * pays gold when the ripe tree is clicked. Until the tree is ripe, Update polls GrowCheck once a
 * second. OnClick either shows the remaining time or harvests: it pays gold, fires coin bursts,
 * fades the apples out and stores now as the new start time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2;

/// <summary>
/// りんごの木の木クラス
/// </summary>
/// <remarks>
/// 色々残念だった
/// </remarks>
public class ParkTreeController : MonoBehaviour {
	//定数
	public const int grouUpTimeSecond = 60 * 240; // 240分(4時間)
	
	const int flyingCoinCount	= 120;
	public const long getGold	= 1000;
	
	//初期化あり
	Transform TF;
	GameObject[] appleGO;
	SpriteRenderer[] appleSR;
	GameObject face1GO;
	GameObject face2GO;
	
	//初期化なし
	bool isGrouUp;
	private RestTimeController restTimeController;
	//パフォーマンス関係
	private float grouCheckWait	= 1f;
	
	//------------------------------------------------------------
	// Looks Method
	//------------------------------------------------------------
	public void Awake(){
		TF = transform;
		
		
		// Six apples are expected as children Apple_1 to Apple_6, and all stay hidden until
		// GrowCheck finds the tree ripe.
		appleGO = new GameObject[ 6 ];
		appleSR = new SpriteRenderer[ 6 ];
		for (int i = 0; i < 6; i++) {
			appleGO[ i ] = TF.Find( "Apple_"+ ( i + 1 ) ).gameObject;
			appleSR[ i ] = appleGO[ i ].GetComponent<SpriteRenderer>();
			appleGO[ i ].SetActive( false );
		}
		
		face1GO = TF.Find( "Face1" ).gameObject;
		face2GO = TF.Find( "Face2" ).gameObject;
		face1GO.SetActive( true );
		face2GO.SetActive( false );
		
		isGrouUp = false;
		restTimeController = TF.Find( "RestTime/RestTime" ).GetComponent<RestTimeController>();
		
		// This first check can run before LGS.Time is checked; if so, it returns and Update keeps
		// retrying every second.
		GrowCheck();
	}
	
	public void Update(){
		if( isGrouUp ){ return; }
		
		grouCheckWait -= Time.deltaTime;
		// 1秒待つ
		if( grouCheckWait > 0 ){ return; }
		
		grouCheckWait = 1f;
		GrowCheck();
	}
	
	private void GrowCheck()
	{
		if( !LGS.Time.IsChecked ){ return; }
		
		// With a start time of 1000, the tree ripens when the Unix time reaches 15400 (1000 +
		// 14400); before that, this returns.
		if( ( UserData.Farm_GetParkTreeGrowStartTime() + grouUpTimeSecond ) > LGS.Time.GetUnixTime() ) return;
		
		if( isGrouUp ){ return; }
		
		foreach( GameObject Value in appleGO ){
			Value.SetActive( true );
		}
		
		foreach( SpriteRenderer Value in appleSR ){
			// Opacity is restored here because AppleAlpha leaves the apples at alpha 0 after a
			// harvest.
			Value.color = new Color( 1f, 1f, 1f, 1f );
		}
		
		isGrouUp = true;
		restTimeController.GO.SetActive( false );
	}
	
	public void OnClick()
	{
		face1GO.SetActive( false );
		face2GO.SetActive( true );
		StartCoroutine( FaceChange() );
		
		if( !isGrouUp )
		{
			// While the tree is unripe, a click only shows the finish time and changes no state.
			restTimeController.SetFinishTimeAndView(
				UserData.Farm_GetParkTreeGrowStartTime() + grouUpTimeSecond,
				"ParkTree"
			);
			return;
		}
		
		//収穫エフェクト
		UserData.UpGoldCount( (long)( (float)getGold * Layout_Farm.farmLevelSetting.plantGoldBase ) );
		
		//収穫効果音
		com.dornetro.unityLibraries.L2.Sound.PlaySEAutoChannel( Asset.Load( "SE_PlantHarvest2", typeof( AudioClip ) ) as AudioClip, 1f );
		
		// These are six bursts of 20 coins, and only the first carries the gold paid above. With
		// plantGoldBase 1.5, that is 1000 × 1.5 = 1500, cut to a whole number by the long cast.
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			20, (long)((float)getGold * Layout_Farm.farmLevelSetting.plantGoldBase),  FarmManager.GetScreenPosition( TF.localPosition.x +   5f, TF.localPosition.y + 200f ), false );
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			20, 0,     FarmManager.GetScreenPosition( TF.localPosition.x - 183f, TF.localPosition.y + 118f ), false );
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			20, 0 ,    FarmManager.GetScreenPosition( TF.localPosition.x + 191f, TF.localPosition.y +  96f ), false );
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			20, 0, FarmManager.GetScreenPosition( TF.localPosition.x +  33f, TF.localPosition.y +  57f ), false );
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			20, 0,    FarmManager.GetScreenPosition( TF.localPosition.x - 150f, TF.localPosition.y -  52f ), false );
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			20, 0,    FarmManager.GetScreenPosition( TF.localPosition.x + 115f, TF.localPosition.y -  90f ), false );
		
		StartCoroutine( AppleAlpha() );
		// isGrouUp goes false while the apples are still fading. GrowCheck won't show them again
		// yet, because the new start time is now.
		isGrouUp	= false;
		//木を揺する継続
		UserData.Farm_SetParkTreeGrowStartTime( LGS.Time.GetUnixTime() );
		
		
	}
	
	public IEnumerator FaceChange()
	{
		yield return new WaitForSeconds( 1 );
		face1GO.SetActive( true );
		face2GO.SetActive( false );
	}
	
	public IEnumerator AppleAlpha()
	{
		for( int i = 1; i <= 5; i++ ){
			yield return new WaitForSeconds( 0.1f );
			foreach( SpriteRenderer Value in appleSR ){
				// Alpha steps through 0.8, 0.6, 0.4, 0.2 and then about 0, 0.1 s apart, before the
				// apples are switched off.
				Value.color = new Color( 1f, 1f, 1f, 1f - ( 0.2f * i ) );
			}
		}
		
		foreach( GameObject Value in appleGO ){
			Value.SetActive( false );
		}
	}
	
}
