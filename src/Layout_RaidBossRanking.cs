/*
 * Shows the raid boss ranking for the current or previous period, chosen by the static
 * viewRankingIndex. The period buttons set that index and re-enter this same layout, so
 * OnActiveLayout runs again. It toggles the header variants, offsets the rows, restarts the speech
 * bubble bounce and downloads the chosen ranking. SetImage then fills the self row and builds one
 * row per entry. Loop advances the animator and, every 0.1 seconds, switches rows on or off
 * depending on whether their y plus the scroll y lies strictly between -800 and 800.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dornetro.unityLibraries;

/// <summary>
/// レイドボスランキングレイアウトクラス
/// </summary>
public class Layout_RaidBossRanking : L2_LayoutController {

	/// <summary>
	/// Static, so the chosen period survives re-entering the layout. The switch buttons set it
	/// before calling ChangeLayout.
	/// </summary>
	public static int viewRankingIndex;		// 表示するランキングのindex -1 前回  0 今回

	private L2.Animator animator = new L2.Animator ();		// アニメーター
	/// <summary>
	/// Starts at 0.2, so the first visibility check waits that long. Every later check waits 0.1.
	/// </summary>
	private float listPositionActiveCheckWait = 0.2f;	// リストへの座標チェックWait

	private Transform scrollTF;				// スクロールオブジェのトランスフォーム
	/// <summary>
	/// Row count from the last SetImage. ListPositionActive uses it to bound its walk over
	/// ListParent's children.
	/// </summary>
	private int listCount;					// リストの数
	private Transform listPositionTarget;	// リストの座標に合わせた処理をするオブジェクト

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize()
	{

		// Cached once. ListPositionActive reads its localPosition on every check.
		scrollTF = FindTransform( "Scroll" );

        // 戻るボタン
		L2.ClickEvent.SetOnClickEvent( Find( "Scroll/Header/Ranking_Header_ButtonBack" ),
		                              () =>
		{
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			L2.Control.ChangeLayout( "Layout_RaidBossTop" );
		}
		, UIButtonMessage.Trigger.OnClick );

        // 切り替え今回->前回
        L2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/Now/Ranking_Header_ButtonBefor"),
            () => {
                L2.Sound.PlaySEAutoChannel((AudioClip)L2.Asset.Load("SE_ButtonTap", typeof(AudioClip)), (float)1);
                // Re-entering this layout runs OnActiveLayout again, which downloads the ranking
                // for the new index.
                viewRankingIndex = -1;
                L2.Control.ChangeLayout("Layout_RaidBossRanking");
            }
            , UIButtonMessage.Trigger.OnClick);

		// 切り替え前回->今回
		L2.ClickEvent.SetOnClickEvent(Find("Scroll/Header/Befor/Ranking_Header_ButtonNow"),
            () => {
				L2.Sound.PlaySEAutoChannel((AudioClip)L2.Asset.Load("SE_ButtonTap", typeof(AudioClip)), (float)1);
                viewRankingIndex = 0;
                L2.Control.ChangeLayout("Layout_RaidBossRanking");
            }
            , UIButtonMessage.Trigger.OnClick);
        
        // 賞品レイアウトへ
        L2.ClickEvent.SetOnClickEvent( Find( "Scroll/Ranking_ButtonPrize" ),
		                              () =>
		{
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			L2.Control.ChangeLayout( "Layout_RaidBossRankingPrize" );
		}
		, UIButtonMessage.Trigger.OnClick );
        
        // チュートリアルを閉じる
        L2.ClickEvent.SetOnClickEvent( L2_LayoutController.GetLayout( "Popup_Tutorial" ).Find( "Alpha/Contents/Popup_ButtonClose" ),
		                              () => 
			{
			L2.Sound.PlaySEAutoChannel( (AudioClip)L2.Asset.Load( "SE_ButtonTap", typeof( AudioClip ) ), ( float )1 );
			L2_LayoutController.GetLayout( "Popup_Tutorial" ).GetComponent<PopupController>().ClosePopup();
		}
		, UIButtonMessage.Trigger.OnClick );

	}

	/// <summary>
	/// レイアウトアクティブ
    /// </summary>
	public override void OnActiveLayout()
	{
		GlobalLayoutController.SetHeaderActive( true );
		GlobalLayoutController.SetBottomButtonActive( true );

        Find("Scroll/Header/Now").SetActive(viewRankingIndex == 0);
        Find("Scroll/SelfRank/Ranking_Fukidashi").SetActive(viewRankingIndex == 0);
        Find("Scroll/Header/Befor").SetActive(viewRankingIndex == -1);

        // The previous-period view moves the self row and the list down 55 units. Any index other
        // than 0 or -1 leaves their positions unchanged.
        if (viewRankingIndex == 0)
        {
			FindTransform("Scroll/SelfRank").localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			FindTransform("Scroll/Rank").localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        }
        else if (viewRankingIndex == -1)
        {
			FindTransform("Scroll/SelfRank").localPosition = new Vector3(0.0f, -55.0f, 0.0f);
			FindTransform("Scroll/Rank").localPosition = new Vector3(0.0f, -55.0f, 0.0f);
        }
        // Started before the download so the bubble bounces while data loads. It cancels its own
        // pending steps first.
        FukdashiJump();
        // ランキング情報取得
		RaidBoss.DownLoadRankingList( () => {
			// ランキングリスト画像設定
			SetImage();
		}, Layout_RaidBossRanking.viewRankingIndex );
	}

	/// <summary>
	/// ループ
    /// </summary>
	public override void Loop()
	{

		animator.Update(Time.time );
		ListPositionActive();
	}

	/// <summary>
	/// 画像設定
	/// </summary>
	private void SetImage()
	{
		// スクロール座標を原点に戻す
		Find( "Scroll" ).transform.localPosition = new Vector3( 0, 0, 0 );
		// The panel's clip offset is reset together with the transform so the visible region
		// matches the scroll origin.
		Find( "Scroll" ).GetComponent<UIPanel>().clipOffset = new Vector3( 0, 0, 0 );

        // ランキング期間計算
        System.DateTime tempDateTime = new System.DateTime(1970, 1, 1, 9, 0, 0, System.DateTimeKind.Utc);
        tempDateTime = tempDateTime.AddSeconds(RaidBoss.currentRaidBossAttackTimeLimit);


        // 今回前回のラベル変更
        FindUILabel("Scroll/Header/Now/Label").text = "期間:";
        FindUILabel("Scroll/Header/Now/Label").text += tempDateTime.Month + "月";
        FindUILabel("Scroll/Header/Now/Label").text += tempDateTime.Day + "日 23:59まで";

		// 自身のランキング情報設定
		FindUILabel( "Scroll/SelfRank/Name" ).text = UserData.GetUserName();
		FindUILabel( "Scroll/SelfRank/Point" ).text = string.Format( "{0:#,0}", RaidBoss.rankingSelfData.point );
		FindUISprite( "Scroll/SelfRank/ListBase" ).spriteName = "Ranking_ListBase" + UserData.RaidBoss_GetSelfTeamId( RaidBoss.rankingBossId );

		// A nonzero rank of at most 3 uses a symbol sprite named after the rank. Zero shows 圏外.
		// Any other rank is shown as text, such as 12. with a trailing dot.
		if( RaidBoss.rankingSelfData.rank != 0 && RaidBoss.rankingSelfData.rank <= 3 ) {	// 自身のランクが表示順位なら
			FindUISprite( "Scroll/SelfRank/RankSymbol" ).spriteName = "Ranking_ListRank" + RaidBoss.rankingSelfData.rank;
			Show( "Scroll/SelfRank/RankSymbol" );
			Hide( "Scroll/SelfRank/Rank" );
		}
		else if( RaidBoss.rankingSelfData.rank == 0 ) {	// 圏外
			Hide( "Scroll/SelfRank/RankSymbol" );
			Show( "Scroll/SelfRank/Rank" );

			FindUILabel( "Scroll/SelfRank/Rank" ).text = "圏外";
		}
		else {
			Hide( "Scroll/SelfRank/RankSymbol" );
			Show( "Scroll/SelfRank/Rank" );
			FindUILabel( "Scroll/SelfRank/Rank" ).text = RaidBoss.rankingSelfData.rank + ".";
		}

		// 次の順位まで
		if( RaidBoss.rankingSelfData.nextGap == 0 ) {
			Hide( "Scroll/SelfRank/Ranking_Fukidashi" );
		}
		else {
			FindUILabel( "Scroll/SelfRank/Ranking_Fukidashi/Label" ).text = string.Format( "{0:#,0}", RaidBoss.rankingSelfData.nextGap );
		}

		// 前回ならバナー出す
		if( viewRankingIndex == -1 ){
			FindUISprite( "Scroll/Header/Befor/BeforResult" ).spriteName = "Ranking_BeforResult_" + RaidBoss.rankingWinTeam;
		}

		// リスト処理

		// ベースを用意
		GameObject ListBase = Find( "Scroll/Rank/ListBase" );
		ListBase.SetActive( false );
		Transform ListParent = FindTransform("Scroll/Rank/ListParent");
		// This uses the same row scheme as the stage list. Rows named List_1, List_2 and so on are
		// reused or cloned from the hidden ListBase, and rows beyond the new count stay hidden.
		L2.Control.SetChildrenActive( ListParent.gameObject, false );

		float baseY = ListBase.transform.localPosition.y;		// リストの基準座標Y 
		float height = 51;	// High
		
		int listIndex = 0;
		foreach( KeyValuePair<int, RaidBoss.RankingDataBase> data in RaidBoss.rankingList ) {
			
			Transform target;

			listIndex = listIndex + 1;
			
			// すでに生成されているかで処理か代わる
			if( ListParent.Find( "List_" + listIndex ) ) {
				
				target = ListParent.Find( "List_" + listIndex );
			}
			else {
				
				target = (GameObject.Instantiate( ListBase ) as GameObject).transform;
				target.name = "List_" + listIndex;
				target.parent = ListParent;
				target.localScale = new Vector3( 1, 1, 1 );

			}

			// 座標設定
			float y = baseY - ( listIndex - 1 ) * height;
			target.localPosition = new Vector3( 0, y, 0 );
			target.gameObject.SetActive( true );
			
			// 画像入れ替え
			SetListImage( target, data.Value );
		}

		// Kept for ListPositionActive, which walks ListParent's children by index using this
		// count.
		listCount = listIndex;
	}

	/// <summary>
	/// リストの画像設定
	/// <param name="listObject">リストオブジェクト</param>
	/// <param name="Value">情報</param>
	/// </summary>
	private void SetListImage( Transform listObject, RaidBoss.RankingDataBase Value )
	{

		listObject.Find( "Name" ).GetComponent<UILabel>().text = Value.name;
		listObject.Find( "Point" ).GetComponent<UILabel>().text = string.Format( "{0:#,0}", Value.point );
		listObject.Find( "ListBase" ).GetComponent<UISprite>().spriteName = "Ranking_ListBase" + Value.team;
		
		// Same rank rules as the self row, applied to this entry's RankSymbol and Rank children.
		if( Value.rank != 0 && Value.rank <= 3 ) {	// ランクが表示順位なら
			listObject.Find( "RankSymbol" ).GetComponent<UISprite>().spriteName = "Ranking_ListRank" + Value.rank;
			listObject.Find( "RankSymbol" ).gameObject.SetActive( true );
			listObject.Find( "Rank" ).gameObject.SetActive( false );
		}
		else if( Value.rank == 0 ) {	// 圏外
			listObject.Find( "RankSymbol" ).gameObject.SetActive( false );
			listObject.Find( "Rank" ).gameObject.SetActive( true );
			listObject.Find( "Rank" ).GetComponent<UILabel>().text = "圏外";
		}
		else {
			listObject.Find( "RankSymbol" ).gameObject.SetActive( false );
			listObject.Find( "Rank" ).gameObject.SetActive( true );
			listObject.Find( "Rank" ).GetComponent<UILabel>().text = Value.rank + ".";
		}
	}


	private void FukdashiJump()
	{
		// Removing pending steps under this name first keeps repeated OnActiveLayout calls from
		// stacking a second loop.
		animator.Cancel( "FukdashiJump" );
	
		// 吹き出しのアニメーション
		animator.Add( "FukdashiJump",
		             0.5f,
		             0.0f, 159.0f,
		             189.0f,
		             L2.Animator.Animation.QuinticJump,
		             null,
		             null,
		             ( float r ) => { FindTransform("Scroll/SelfRank/Ranking_Fukidashi").localPosition = new Vector3( 445, r, 0 ); },
		             null);

		
		animator.Add( "FukdashiJump",
		             0.2f,
		             0.0f, 159.0f,
		             164.0f,
		             L2.Animator.Animation.QuinticJump,
		             null,
		             null,
		             ( float r ) => { FindTransform("Scroll/SelfRank/Ranking_Fukidashi").localPosition = new Vector3( 445, r, 0 ); },
		             null);

		// The last step has no setter. Its end callback restarts the whole sequence, so the bubble
		// keeps bouncing while Loop updates the animator.
		animator.Add( "FukdashiJump",
		             1.5f,
		             0.0f, 0.0f,
		             0.0f,
		             L2.Animator.Animation.Empty,
		             null,
		             null,
		             null,
		             () => {FukdashiJump(); });
	}

	/// <summary>
	/// リストのボタン位置によってオンオフする関数
	/// </summary>
	private void ListPositionActive()
	{
		listPositionActiveCheckWait = listPositionActiveCheckWait - Time.deltaTime;
		if( listPositionActiveCheckWait > 0 ){ return; }
		listPositionActiveCheckWait = 0.1f;
		
		// Children are read by index, so their order must match the rows. For example, a row at y
		// -900 with scroll y 200 sums to -700 and stays active, while scroll y 0 gives -900 and
		// hides it.
		for( int u = 0 ; u < listCount - 1 ; u++ ) {
			listPositionTarget = FindTransform( "Scroll/Rank/ListParent" ).GetChild( u );
			Vector3 listPosition = listPositionTarget.localPosition;

			// 設定しているリスト座標のy値がスクロール座標を下回っていたら
			if( listPosition.y + scrollTF.localPosition.y < 800 ) {
				// さらに設定しているリスト座標のy値がスクロール座標を上回っていたら
				if( listPosition.y + scrollTF.localPosition.y > -800 ) {
					listPositionTarget.gameObject.SetActive( true );
					continue;
				}
			}

			listPositionTarget.gameObject.SetActive( false );
		}
	}
}
