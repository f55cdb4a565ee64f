/*
 * Shows the raid boss stage list: a header with stamina pips, team, points and medals, one row per
 * stage with its clear ratio, and a battle button that appears only once the last slot is fully
 * cleared. If a boss change is playing, OnActiveLayout opens that popup and stops there. Otherwise
 * it downloads the current boss id, downloads boss data only when that id differs from the one
 * Layout_RaidBossTop kept, and then calls SetImage. SetImage fills clearPercentage through
 * SetListImage, and each row reads the previous stage's ratio. Loop advances the button pulse
 * animation and refreshes stamina every 0.2 seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;


/// <summary>
/// レイドボスレイアウトクラス
/// </summary>
public class Layout_RaidBoss : L2_LayoutController {

	/// <summary>
	/// Clear ratios indexed by stage key. The array is rebuilt on every SetImage call, and slot 0
	/// is preset to 1.0.
	/// </summary>
	private float[] clearPercentage;		// 各パーセンテージ情報
	private L2.Animator animator = new L2.Animator ();	// アニメーション

	/// <summary>
	/// Counts down in Loop. Stamina is re-read only after this reaches zero.
	/// </summary>
	private float staminaUpdateWait;	// スタミナアップデートのWait時間
	private int nowStamina;				// 現在のスタミナ
	private int nextStaminaRepairTime;	// 次のスタミナ回復までの時間

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize(){
	
		// 戻る
		L2.ClickEvent.SetOnClickEvent( Find( "Header/Button_Back" ), 
			() => { 
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			L2.Control.ChangeLayout( "Layout_RaidBossTop" );
		}
			, UIButtonMessage.Trigger.OnClick );

		// スタミナ
		L2.ClickEvent.SetOnClickEvent( Find( "Header/StageList_Button_StaminaRepair" ), 
			() => {
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			L2_LayoutController.GetLayout("Popup_StaminaRepair").GetComponent<Popup_StaminaRepair>().OpenPopup();
		}
		, UIButtonMessage.Trigger.OnClick );

		// バトル
		L2.ClickEvent.SetOnClickEvent( Find( "UI24/StageList_Button_BossBattle" ), 
			() => {
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			// Opens the second confirmation popup with stage 0. This is separate from the per-row
			// Go buttons, which use Popup_StageKakunin with their own stage key.
			L2_LayoutController.GetLayout("Popup_StageKakunin2").gameObject.GetComponent<Popup_StageKakunin>().OpenKakuninPopup(0);
		}
		, UIButtonMessage.Trigger.OnClick );
	}

	/// <summary>
	/// レイアウトアクティブ
	/// </summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive( false );
		GlobalLayoutController.SetBottomButtonActive( false );	
		Sound.PlayBGM_RaidBossTop();

		// While a boss change is playing, only the change popup opens. The return also skips the
		// downloads and the button animation.
		if( RaidBoss.IsBassChangeInPlaying() ) {
			L2_LayoutController.GetLayout("Popup_BossChange").GetComponent<PopupController>().OpenPopup();
			return;
		}

		// 現在のボスID取得
		RaidBoss.DownLoadCurrentBossId( () => {

			// Boss data is downloaded again only when the current boss id differs from beforBossId
			// on Layout_RaidBossTop. Otherwise the data already loaded is used, and SetImage runs
			// in both cases.
			if( L2_LayoutController.GetLayout( "Layout_RaidBossTop" ).GetComponent<Layout_RaidBossTop>().beforBossId != RaidBoss.currentRaidBossId ) {

				// ボスデータダウンロード
				RaidBoss.DownLoadBossData( () => {
					SetImage();
				} );
			}
			else {
				SetImage();
			}
		} );


		// Runs right away rather than inside the callback, so the battle button starts pulsing
		// while the download is still pending.
		ButtonAnimation();
	}

	public override void Loop()
	{

		animator.Update( Time.time );

		StaminaUpdate();
	}

	/// <summary>
	/// 画像設定
	/// </summary>
	private void SetImage()
	{
		// Only the stamina group whose number matches maxStaminaCount is shown. For example,
		// maxStaminaCount 4 shows Header/Stamina/4 and hides groups 3 and 5.
		int u = 3;
		while ( u <= 5 ) {
			Find( "Header/Stamina/" + u.ToString() ).SetActive(  u == RaidBoss.maxStaminaCount );
			
			u++;
		}

		FindUISprite( "Header/TeamName" ).spriteName = "StageList_HeaderTeamName_"  + RaidBoss.teamId.ToString();
		FindUILabel( "Header/Point" ).text = string.Format( "{0:#,0}", RaidBoss.rankingPoint );
		FindUILabel( "Header/Medal" ).text = string.Format( "{0:#,0}", UserData.GetMedalCount() );
		if( RaidBoss.teamId == 0 ) {
			FindUILabel( "Header/TouchakuFukidashi/Label" ).text = string.Format( "{0:#,0}", RaidBoss.clearPlayerCount0 ) + "人が到着";
		}
		else {
			FindUILabel( "Header/TouchakuFukidashi/Label" ).text = string.Format( "{0:#,0}", RaidBoss.clearPlayerCount1 ) + "人が到着";
		}

		// One slot per stage plus slot 0. Slot 0 is set to 1.0 so a stage keyed 1 has a fully
		// cleared predecessor and can show its Go button.
		clearPercentage = new float[ RaidBoss.stageName.Count + 1 ];
		clearPercentage[ 0 ] = 1.0f;
	
		GameObject ListBase = Find( "StageList/ListBase" );
		ListBase.SetActive( false );
		Transform ListParent = FindTransform("StageList/ListParent");
		// All existing rows are hidden first and only rows for current stages are reactivated.
		// This keeps rows left over from a longer list hidden.
		L2.Control.SetChildrenActive( ListParent.gameObject, false );
		
		float baseY = ListBase.transform.localPosition.y;		// リストの基準座標Y 
		float height = 147;	// High
		
		// stageNum counts rows in dictionary enumeration order and only names and positions them.
		// data.Key is what selects the stage's data.
		int stageNum = 0;
		foreach( KeyValuePair<int, string> data in RaidBoss.stageName ) {
			
			// エクセルのシート番号
			stageNum = stageNum + 1;
			
			Transform target;
			
			// すでに生成されているかで処理か代わる
			if( ListParent.Find( "List_" + stageNum ) ) {
				
				target = ListParent.Find( "List_" + stageNum );
			}
			else {
				
				target = (GameObject.Instantiate( ListBase ) as GameObject).transform;
				target.name = "List_" + stageNum;
				target.parent = ListParent;
				target.localScale = new Vector3( 1, 1, 1 );
				
			}
			
			// 座標設定
			float y = baseY - ( stageNum - 1 ) * height;
			target.localPosition = new Vector3( 0, y, 0 );
			target.gameObject.SetActive( true );
			
			// 画像入れ替え
			SetListImage( target, data.Key );
		}

		// The battle button checks the slot at index Count and appears only when that ratio is at
		// least 1.0.
		Find( "UI24/StageList_Button_BossBattle" ).SetActive( clearPercentage[ RaidBoss.stageName.Count ] >= 1.0f );

		// After the last boss is dead, the bonus boss's wait animation is shown instead of the
		// raid boss's. The animation is copied from the SsSprite on the loaded prefab.
		if( RaidBoss.lastBossIsDead ) {	// ラストボスの場合
			Find( "Boss_SS" ).GetComponent<SsSprite>().Animation = ( L2.Asset.Load( RaidBoss.currentBonusBossImage + "_wait_ssa" , typeof( GameObject ) ) as GameObject ).GetComponent<SsSprite>().Animation;
		}
		else {
			Find( "Boss_SS" ).GetComponent<SsSprite>().Animation = ( L2.Asset.Load( RaidBoss.currentRaidBossImage + "_wait_ssa" , typeof( GameObject ) ) as GameObject ).GetComponent<SsSprite>().Animation;
		}
		
		Show( "Boss_SS" ); 
	}

	/// <summary>
	/// リストの画像設定
	/// <param name="listObject">リストオブジェクト</param>
	/// <param name="stageNumber">エリア番号</param>
	/// </summary>
	private void SetListImage( Transform listObject, int stageNumber )
	{
		listObject.Find( "Name" ).GetComponent<UILabel>().text = RaidBoss.stageName[ stageNumber ];	

		listObject.Find( "Base" ).GetComponent<UISprite>().spriteName = "StageList_Base5";
		listObject.Find( "Percentage" ).localPosition = new Vector3( -179, -19, 0 );
		listObject.Find( "Button_Go" ).localPosition = new Vector3( -44, 0, 0 );

		int clearCount = 0;
		// Sub-stages are numbered from 1 up to the count held in subStageSetting for this stage.
		for( int u = 1 ; u <= RaidBoss.subStageSetting[ stageNumber ].Count ; u++ ) {
			if( UserData.RaidBoss_IsClearSubStage( RaidBoss.currentRaidBossId, stageNumber, u ) ) {
				clearCount = clearCount + 1;
			}
		}
		// For example, 3 of 4 sub-stages cleared gives 0.75, which becomes the bar's x scale.
		clearPercentage[ stageNumber ] = ( float )clearCount / ( float )RaidBoss.subStageSetting[ stageNumber ].Count;

		listObject.Find( "Bar" ).localScale = new Vector3( clearPercentage[ stageNumber ], 1, 1 );
		// The int cast truncates, so 0.999 displays as 99, not 100.
		listObject.Find( "Percentage" ).GetComponent<UILabel>().text = string.Empty + (int)( clearPercentage[ stageNumber ] * 100 );

		// Go shows only on the frontier stage: the previous key's stage is fully cleared and this
		// one is not. Reading slot stageNumber - 1 means rows must be filled in ascending key
		// order; otherwise the earlier slot is still 0.
		if (clearPercentage[ stageNumber - 1 ] >= 1.0f  && clearPercentage[ stageNumber ] < 1.0f) {

			listObject.Find( "Button_Go" ).gameObject.SetActive( true);
		}
		else {

			listObject.Find( "Button_Go" ).gameObject.SetActive( false );
		}

		listObject.Find( "StageList_ClearBase" ).gameObject.SetActive( clearPercentage[ stageNumber ] == 1.0f );


		// The handler is rebound each time SetImage runs. The lambda captures stageNumber, so a
		// reused row opens whichever stage it currently shows.
		L2.ClickEvent.SetOnClickEvent( listObject.Find( "Button_Go" ), 
		                              () => {
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			StageKakunin( stageNumber );
		} );
	}

	// ステージ確認ポップアップ処理
	private void StageKakunin( int stageNumber ) {
		L2_LayoutController.GetLayout("Popup_StageKakunin").gameObject.GetComponent<Popup_StageKakunin>().OpenKakuninPopup( stageNumber );
	}

	/// <summary>
	/// スタミナアップデート
	/// </summary>
	private void StaminaUpdate()
	{
		// The field starts at 0, so the first Loop refreshes immediately; after that, refreshes
		// come every 0.2 seconds.
		staminaUpdateWait -= Time.deltaTime;

		if( staminaUpdateWait > 0 ) {
			return;
		}
		staminaUpdateWait = 0.2f;
		
		// 現在のスタミナ取得
		nowStamina = RaidBoss.GetCurrentStamina();
		
		// u runs from 1 to 5 for the 5-pip group. The continues stop the 4-pip group after u = 4
		// and the 3-pip group after u = 3. A pip is lit when nowStamina is at least its number.
		for( int u = 1 ; u <= 5 ; u++ ) {

			// 現在のスタミナに合わせて回復状態にする
			Find("Header/Stamina/5/Stamina_" + u.ToString()).SetActive( nowStamina >= u );
			if( u > 4 ) {
				continue;
			}
			Find("Header/Stamina/4/Stamina_" + u.ToString()).SetActive( nowStamina >= u );
			if( u > 3 ) {
				continue; 
			}
			Find("Header/Stamina/3/Stamina_" + u.ToString()).SetActive( nowStamina >= u );
		}

		// 次の回復時間
		nextStaminaRepairTime = RaidBoss.GetNextStaminaRepairTime();
		// Seconds are shown as minutes:seconds with two-digit seconds. For example, 125 becomes
		// 2:05.
		FindUILabel( "Header/StaminaRepair" ).text = string.Empty + ( nextStaminaRepairTime / 60 ) + ":" + string.Format( "{0:00}",( nextStaminaRepairTime % 60 ) );
	}

	/// <summary>
	/// ボタンのアニメーション
	/// </summary>
	void ButtonAnimation()
	{
		// Both steps share one name and the same scale setter on the battle button. The second
		// step's end callback calls ButtonAnimation again, so the pair repeats for as long as Loop
		// updates animator.
		animator.Add( "ButtonAnimation",
		             0.2f, 
		             2.0f, 1.2f,
		             1.3f,
		             L2.Animator.Animation.Linear,
		             () => { },
		             () => { },
		             ( float r ) => { FindTransform( "UI24/StageList_Button_BossBattle" ).localScale = new Vector3( r, r, r ); },
		             () => { });

		animator.Add( "ButtonAnimation",
		             0.2f, 
		             0.0f, 1.3f,
		             1.2f,
		             L2.Animator.Animation.Linear,
		             () => { },
		             () => { },
		             ( float r ) => { FindTransform( "UI24/StageList_Button_BossBattle" ).localScale = new Vector3( r, r, r ); },
		             () => { ButtonAnimation(); });
	}
}
