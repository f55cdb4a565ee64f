/*
 * Turns a device performance rank into tuning values for rendering and effects. The rank is
 * written through the setter and starts at -1, which isSpecChecked reads as unchecked. Each tuning
 * method treats any rank below 1 as its default case. Higher ranks give more frame skipping, fewer
 * damage labels and a lower GetUseSSPercentage result.
 */
using UnityEngine;

public class MachineSpec
{
	static float _performanceRank = -1;
	public static float performanceRank
	{
		set { _performanceRank = value; }
	}

	public static bool isSpecChecked
	{
		get { return _performanceRank != -1; }
	}

	public static float GetPerformanceRank()
	{
		return _performanceRank;
	}

	/// <summary>
	/// 画面外の巡回猫のフレームレートを下げて軽量化
	/// 数値が大きいほど画面外の巡回猫が減る周期が多くなる
	/// 数値が０の場合は機能しない
	/// </summary>
	public static int GetFarmWalkCatFrameSkipOutScreenCycle()
	{
		if( _performanceRank < 1 ) return 0; //画面外の減らない
		// For example, rank 2 gives 30, and rank 1.5 gives 22.5, which the cast truncates to 22.
		return (int)( 15 * _performanceRank );
	}

	/// <summary>
	/// 最大ズームサイズの取得
	/// </summary>
	public static float GetMaxZoomSize()
	{
		if( _performanceRank < 1 ) return 0.45f;
		// Only ranks above 2.5 get 0.55; every other rank returns 0.45.
		if( _performanceRank > 2.5f ) return 0.55f;
		if( _performanceRank > 1.5f ) return 0.45f;
		return 0.45f;
	}

	public static float GetUseSSPercentage(int memberCount)
	{
		if( _performanceRank < 1 ) return 1;
		// memberCount is bucketed from 20 downward, and each bucket has its own rank thresholds.
		// For example, rank 2.5 with 16 members lands in the >=15 bucket and returns 0.6.
		if( memberCount >= 20 )
		{
			if( _performanceRank > 3.0f ) return 0.0f ;
			if( _performanceRank > 2.0f ) return 0.4f ;
			if( _performanceRank > 1.0f ) return 0.8f ;
			return 1.0f ; //標準
		}
		else if( memberCount >= 15 )
		{
			if( _performanceRank > 3.0f ) return 0.2f ;
			if( _performanceRank > 2.0f ) return 0.6f ;
			return 1.0f ; //標準
		}
		else if( memberCount >= 10 )
		{
			if( _performanceRank > 3.0f ) return 0.5f ;
			if( _performanceRank > 2.0f ) return 0.8f ;
			return 1.0f ; //標準
		}
		else if( memberCount >= 5 )
		{
			if( _performanceRank > 2.5f ) return 0.7f ;
			return 1.0f ; //標準
		}
		return 1.0f;
	}

	/// <summary>
	/// ダメージテキストのラベルの作成数を取得.0でダメージテキストは出ない
	/// </summary>
	public static int GetDamageTextCount()
	{
		if( _performanceRank < 1 ) return 30; //限界までダメージテキスト出す
		// For example, rank 2 gives 15, and rank 4 gives 7.5, which is truncated to 7.
		return (int)( 30 / _performanceRank );
	}
}
