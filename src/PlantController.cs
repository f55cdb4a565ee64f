/*
 * Drives one farm plant through timed growth stages to harvest. AwakeByAwaker reads the id and
 * number from the object name, looks up the settings and registers with FarmManager, and Reset
 * then sets visibility and the present box. Every frameSkipCycle frames, Update calls GrowUp,
 * which maps elapsed time to a stage and at the final stage enables harvest with sparkle and sway
 * animations. Harvest pays gold, stores a new start time and plays a fade-out, after which growth
 * starts over.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using Animator = com.dornetro.unityLibraries.L2.Animator;
using Debug = com.dornetro.unityLibraries.L2.Debug;

/// <summary>
/// 植物全般の管理クラス
/// </summary>
/// <remarks>
/// 
/// いまいちな部分は多いが
/// アニメーターだけはなかなかな部分もあるので
/// よかったら持って行ってくださいね＞＜
/// 
/// </remarks>
public class PlantController : L2_MonoBehaviour
{
	//各プレハブコントローラ親
	private Animator animator	= new Animator();
	//機能軽減の為、実数変えられます。
	int	frameSkipCycle			= 10;

	//【共通】Awakeで決定
	public string	plantId;
	public int		plantNumber;
	public FarmSetting.RealPlantData	realPlantData;
	public bool		viewEnable;
	
	//【個別】New!!
	bool isPresentBox;

	/*--Awakeで固定してね-----------------*/
	public GameObject GO;
	public Transform TF;
	public Transform parentTF;

	private GameObject	plantImageGO;
	private Transform	plantImageTF;
	private SpriteRenderer	plantImageSprite;
	private Vector3			plantPositionBase;

	private GameObject kirakiraParentGO;
	private Transform[] kirakiraTF;

	private RestTimeController		restTimeController;
	/*----------------------*/

	//実行中に江
	private bool	isEnableHarvest;
	private bool	harvestAnimating;
	private int	frameSkip;
	private	int			beforGrowStatus	= -1; //比較ようだから初期値

	//Update時のみ一時的にに使う
	private ScatterCoinController[] harvestTargetCoin;
	private int 				nowTime;
	private int					growStartTime;
	private	float				timeGap;
	private int					nowGrowStatus;
	private	Vector3				screenPosition;
	private	long				getGold_temp;

	//--This Method-----------------------------------------------------
	public void AwakeByAwaker()
	{
		// The last _-separated part of the name is the number and the rest is the id:
		// "Apple_Tree_3" gives plantId "Apple_Tree" and plantNumber 3.
		string[] gONameSplit		= gameObject.name.Split('_');
		plantId		= gONameSplit[ 0 ];
		for( int i = 1; i < gONameSplit.Length - 1; i++ ){
			plantId += "_" + gONameSplit[ i ];
		}
		plantNumber	= int.Parse( gONameSplit[ gONameSplit.Length - 1 ] );


		if( UserData.Farm_GetPlantLevel( plantId, plantNumber ) == 0 ){
			//見れない赤ん坊はここで終了
			viewEnable		= false;
			gameObject.SetActive( false );
			return;
		}
		
		realPlantData	= FarmSetting.GetRealPlantData( plantId, plantNumber );
		if( realPlantData == null ){
			Debug.LogError( "plantId:「" + plantId + "」が定義されていません！" );
			return;
		}

		GO				= gameObject;
		TF				= transform;
		parentTF		= TF.parent;

		plantImageTF		= TF.Find( "PlantImage" );
		plantImageGO		= plantImageTF.gameObject;
		plantImageSprite	= plantImageGO.GetComponent<SpriteRenderer>();
		plantPositionBase	= plantImageTF.localPosition;

		// Sparkles are optional. When there is no Kirakira child, kirakiraTF stays null and every
		// sparkle step is skipped.
		if( TF.Find( "Kirakira" ) != null ){
			kirakiraParentGO = TF.Find( "Kirakira" ).gameObject;
			kirakiraTF		= new Transform[ 3 ];
			for( int i = 0; i < 3; i++ ){
				kirakiraTF[ i ]		= TF.Find( "Kirakira/" + ( i + 1 ) );
			}
		}

		
		//自らをディレクトリに登録
		FarmManager.SetPlantContoller( plantId, plantNumber, this );


		//スプライトの事前読み込み
		if( !spriteCache.ContainsKey( plantId ) ){
			// The cache is static, so sprites for a plantId load once and are shared by all plants
			// with that id. Stages 1 to growCount map to the sprites named plantId_1, plantId_2
			// and so on, and Array.Find stores null when no such sprite exists.
			spriteCache[ plantId ] = new Dictionary<int, Sprite>();

			Sprite[] spriteSet = Resources.LoadAll<Sprite>( "Scenes/FarmScene/Image/Plant/" + realPlantData.spriteTextureName );
			for( int i = 1; i <= realPlantData.growCount; i++ ){
				int iCopy = i;
				spriteCache[ plantId ][ i ] = System.Array.Find( spriteSet, ( Sprite sprite ) => {
					return sprite.name.Equals( plantId + "_" + iCopy );
				});
			}
		}


		restTimeController = TF.Find( "RestTime" ).GetComponent<RestTimeController>();
		
	}
	

	private static Dictionary<string, Dictionary<int, Sprite>> spriteCache = new Dictionary<string, Dictionary<int, Sprite>>();

	public void Initialize()
	{
		// Adds NGUI's UIDragScrollView pointed at the farm's scroll view, so drags that start on
		// the plant scroll the farm.
		gameObject.AddComponent<UIDragScrollView>().scrollView = Layout_Farm.uIDragScrollView.scrollView;
		
	}
	
	public void Reset()
	{
		animator.AllClear();
		if( UserData.Farm_GetPlantLevel( plantId, plantNumber ) == 0 ){
			//レベルが0の時には見ない
			viewEnable		= false;
			GO.SetActive( false );
		}else{
			viewEnable		= true;
			GO.SetActive( true );
			if( UserData.Farm_IsOpenedPlantPresentBox( plantId, plantNumber ) ){
				//プレゼントボックスを開けていたら、見せる。
				ViewPlant( false );
			}else{
				//開けていなかったら、プレゼントボックスを見せる&進化を開始させない。
				ViewPresetntBox();
			}
		}
		
		
		plantImageTF.localScale = new Vector3( 125f, 125f, 125f );
		
		isEnableHarvest		= false;
		
		// Stage 0 with a previous stage of -1 makes the GrowUp below recompute and redraw from
		// scratch.
		nowGrowStatus		= 0;
		beforGrowStatus		= -1;
		GrowUp();

		
		// A random start between 0 and frameSkipCycle - 1 staggers the plants so they don't all
		// run GrowUp on the same frame.
		frameSkip			= UnityEngine.Random.Range( 0, frameSkipCycle );
	}
	

	public void Update(){
		// The animator holds the harvest and sparkle animations and advances only while the plant
		// is harvestable or the harvest animation is playing.
		if( harvestAnimating || isEnableHarvest ){
			animator.Update( Time.time );
		}
		
		if( !viewEnable ){ return; }
		
		frameSkip++;
		// With frameSkipCycle 10, the counter climbs to 10, so GrowUp runs on every tenth frame.
		if( frameSkip < frameSkipCycle ){ return; }
		frameSkip = 0;
		if( !isEnableHarvest ){
			GrowUp();
		}
	}
	
	public void OnEnable()
	{
		SetAnimation();
	}

	public void OnClick()
	{
		// Checks run in order: an unopened present box takes the click first, then an unripe plant
		// only shows its remaining time, then a grouped plant hands harvesting to FarmManager.
		if( isPresentBox ){
			//プレゼントボックスを空けた
			UserData.Farm_SetOpenedPlantPresentBox( plantId, plantNumber, true );
			// The opened state is stored before the box animation, and the callback passed to
			// OpenPresentBox reveals the plant with ViewPlant(true).
			TF.Find( "PresentBox" ).GetComponent<PresentBoxController>().OpenPresentBox( ()=>{
				//植物を見るようにする
				ViewPlant( true );
			});
			return;
		}
		
		

		//通常はクリックで収穫
		if( !isEnableHarvest ){
			restTimeController.SetFinishTimeAndView(
				(int)realPlantData.growFinishTime + UserData.Farm_GetPlantGrowStartTime( plantId, plantNumber ),
				plantId
			);
			return;
		}

		//連動収穫設定がある場合
		if( realPlantData.harvestGroup != 0 ){
			FarmManager.HarvestPlantByHarverstGroup( plantId, realPlantData.harvestGroup );
			return;
		}
		
		Harvest();
		
		
	}

	//Private Method [ GrowUp ] ==========================================================================
	/// <summary>
	/// 時間によって植物の成長状態を進める。
	/// クリック可能の場合、エフェクト系を起動する。
	/// </summary>
	/// <remarks>
	/// おおよそframeSkipCycleフレームに一度、Updateによって呼び出されます。
	/// </remarks>
	//====================================================================================================
	private void GrowUp()
	{
		//収穫エフェクト中なら無視します。
		if( isEnableHarvest ){ return; }
		if( harvestAnimating ){ return; }
		// プレゼントボックス中は成長しない
		if( isPresentBox ){ return; }

		nowTime			= LGS.Time.GetUnixTime();
		growStartTime	= UserData.Farm_GetPlantGrowStartTime( plantId, plantNumber );
		timeGap			= nowTime - growStartTime;

		// Growth counts as done one second early. With growFinishTime 600 and growCount 3, a gap
		// of 599 already gives stage 3, while a gap of 450 gives 450 / 600 × 3 = 2.25, truncated
		// to 2.
		if( timeGap >= realPlantData.growFinishTime - 1f){
			nowGrowStatus = realPlantData.growCount;
		}else{
			//現在の値が出来上がっていた場合、処理をしない
			if( nowGrowStatus == realPlantData.growCount - 1 ){ return; }
			// timeGap / growFinishTime × growCount runs from 0 to growCount − 1 while growing.
			// With growCount 3 and half the time gone: 0.5 × 3 = 1.
			nowGrowStatus = (int)( timeGap / realPlantData.growFinishTime * realPlantData.growCount );
		}

		if( beforGrowStatus == nowGrowStatus ){ return; }
		beforGrowStatus = nowGrowStatus;
		
		// Reaching the final stage sets isEnableHarvest, which stops Update from calling GrowUp
		// and makes GrowUp return at once until Harvest clears it.
		if( beforGrowStatus == realPlantData.growCount ){
			// 収穫できる状態にセット
			isEnableHarvest = true;
			
			//きらきら
			if( kirakiraTF != null ) {
				foreach( Transform Value in kirakiraTF ){
					SetKirakiraAnimation( Value );
				}
				kirakiraParentGO.SetActive( true );
			}
			
			SetAnimation();
		}else{
			//きらきらを消します。
			if( kirakiraTF != null ) { kirakiraParentGO.SetActive( false ); }
		}
		
		
		
		//状態
		if( nowGrowStatus == 0 ){
			plantImageGO.SetActive( false );
		}else{
			// Position, scale and full opacity are restored because the harvest animation moves,
			// enlarges and fades the image.
			plantImageTF.localPosition	= plantPositionBase;
			plantImageTF.localScale		= new Vector3( 125, 125, 125 );
			plantImageSprite.color		= new Color( 1f, 1f, 1f, 1f );
			plantImageSprite.sprite = spriteCache[ plantId ][ nowGrowStatus ];
			
			plantImageGO.SetActive( true );
		}
	}
	
	//Public Method [ Harvest ] ==========================================================================
	/// <summary>
	/// 収穫する事が出来る時の最終処理
	/// </summary>
	//====================================================================================================
	public void Harvest()
	{
		if( !isEnableHarvest ){ return; }
		
		//収穫時に鳴らす効果音を植物の設定を元に鳴らす。nullの場合はデフォルトの効果音を流す。
		Sound.PlaySE_PlantHarvest( realPlantData.harvestSE );
		
		isEnableHarvest = false;
		
		
		// Storing now as the start time makes the next GrowUp compute stage 0 again.
		UserData.Farm_SetPlantGrowStartTime( plantId, plantNumber, LGS.Time.GetUnixTime() );
		
		screenPosition	= FarmManager.GetScreenPosition( TF.localPosition.x + parentTF.localPosition.x, TF.localPosition.y + parentTF.localPosition.y );
		//小数だったので切り上げるようにしました。
		getGold_temp = (long)System.Math.Ceiling( Layout_Farm.farmLevelSetting.plantGoldBase * realPlantData.getGoldMagnification );
		
		// Gold is rounded up, so plantGoldBase 10 with getGoldMagnification 1.25 gives 12.5, paid
		// as 13.
		UserData.UpGoldCount( getGold_temp );
		UserData.UpGoldLogCount( "Plant", getGold_temp );
		
		Layout_Farm.flyingCoinController.SetNewCoinsWithCoinGroupId(
			realPlantData.flyingCoinCount,
			getGold_temp,
			screenPosition,
			false
		);
		
		if( kirakiraTF != null ){
			kirakiraParentGO.SetActive( false );
		}
		
		
		// With isEnableHarvest now false, this flag keeps Update advancing the animator, and it
		// blocks GrowUp until the fade's final callback clears it.
		harvestAnimating = true;
		
		TaskCancel( "YuraYuraAnimation" );

		animator.Add( "HarvestAlpha", 0.4f, 0f, 1f, 0, Animator.Animation.Linear
		,	null
		,	null
		,	( receive ) =>{
				plantImageSprite.color		= new Color( 1f, 1f, 1f, receive );
			}
		,() =>{
				// Clearing the flag here lets GrowUp run again and redraw the plant at its new
				// stage.
				harvestAnimating			= false;
			}
		);
		animator.Add( "Harvest", 0.4f, 0f, 0f, 1f, Animator.Animation.Linear
		,	null
		,	null
		,	( receive ) =>{
				// At receive 1, the image sits 20 units above its base position at scale 195 (125
				// + 70).
				plantImageTF.localPosition	= new Vector3( plantPositionBase.x, plantPositionBase.y + receive * 20f, plantPositionBase.z );
				plantImageTF.localScale		= new Vector3( 125f + receive * 70f, 125f + receive * 70f, 125f + receive * 70f );
			}
		,	null
		);

		
		
	}
	private void ViewPlant( bool openingPresentBoxFlag = false )
	{
		isPresentBox    = false;
		
		Control.SetChildrenActive( GO, true );
		if( !openingPresentBoxFlag ){
			TF.Find( "PresentBox" ).gameObject.SetActive( false );
		}

		restTimeController.GO.SetActive( false );		
	}
	private void ViewPresetntBox()
	{
		// Hiding every child and setting isPresentBox keeps the plant unseen and stops GrowUp
		// until the box is opened.
		Control.SetChildrenActive( GO, false );
		
		isPresentBox	= true;
		
		TF.Find( "PresentBox" ).GetComponent<PresentBoxController>().ViewPresentBox();
	}
	
	/// <summary>
	/// The parameter hides the field of the same name, and each call handles one sparkle. It
	/// restarts from scale 0 at a new random spot, x -200..199 and y -80..199 with int
	/// Random.Range.
	/// </summary>
	private void SetKirakiraAnimation( Transform kirakiraTF )
	{
		kirakiraTF.localScale		= new Vector3( 0f, 0f, 0f );
		kirakiraTF.localPosition	= new Vector3( UnityEngine.Random.Range( -200, 200 ), UnityEngine.Random.Range( -80, 200 ), 0f );
		// The key includes the sparkle's name, so the three sparkles keep separate entries. The
		// end callback calls this method again to repeat with a fresh position and delay.
		animator.Add( "kirakiraAnimation"+kirakiraTF.name, 1, UnityEngine.Random.Range( 0f, 1f), 0, 100, Animator.Animation.QuinticJump
		,	()=>{}
		,	()=>{}
		,	( receive ) =>{
				kirakiraTF.localScale = new Vector3( receive, receive, receive );
			}
		,	()=>{
				SetKirakiraAnimation( kirakiraTF );
			}
		);
	}
	
	private void SetAnimation()
	{
		// This guard also ends the loop: after a harvest, the final step's re-call returns here.
		if( ! isEnableHarvest ){ return; }
		
		// Cancelling first stops the calls from OnEnable and GrowUp from stacking two sway
		// sequences.
		TaskCancel( "YuraYuraAnimation" );
		
		AddWaitTask( "YuraYuraAnimation", UnityEngine.Random.Range( 3f, 7f ), null, null );
		// After a 3 to 7 second wait, the image's height squashes to 95% (125 × 0.95 = 118.75)
		// over one second. It then bounces back in short steps whose dips shrink to 96% and then
		// 98%.
		AddAnimationTask( "YuraYuraAnimation", 1, 0f, 0f, 1f, 0.95f, Easing.QuadraticOut
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);
		
		AddAnimationTask( "YuraYuraAnimation", 0.1f, 0f, 0f, 0.95f, 1f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);
		
		AddAnimationTask( "YuraYuraAnimation", 0.2f, 0f, 0f, 1f, 0.95f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);
		AddAnimationTask( "YuraYuraAnimation", 0.2f, 0f, 0f, 0.95f, 1f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);

		
		AddAnimationTask( "YuraYuraAnimation", 0.2f, 0f, 0f, 1f, 0.96f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);
		AddAnimationTask( "YuraYuraAnimation", 0.2f, 0f, 0f, 0.96f, 1f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);
		AddAnimationTask( "YuraYuraAnimation", 0.2f, 0f, 0f, 1f, 0.98f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	null
		);
		AddAnimationTask( "YuraYuraAnimation", 0.2f, 0f, 0f, 0.98f, 1f, Easing.Linear
		,	null
		,	null
		,	( receive ) => {
				plantImageTF.localScale = new Vector3( 125, 125 * receive, 125 );
			}
		,	()=>{
				SetAnimation();
			}
		);
	}
	
}
