/*
 * Static upgrade tables for battle, indexed by level. Each max-level property derives from its
 * array's length, so adding an entry raises the cap. The price arrays run parallel to these
 * arrays.
 */
using UnityEngine;

/**
 * 戦闘設定
 **/
public class BattleSetting {

	// 攻撃（スキル）
	public static float[] longTapSecond = new float[] {3f, 3.5f, 4f};
	public static int[] longTapPrice = new int[] {0, 400, 600};
	// 動物がスキルの時間を戻すのに必要な介入時間 [ロングタップLv1の時, Lv2の時, Lv3の時, ロングタップLv1の時10秒休憩, Lv2の時10秒休憩, Lv3の時10秒休憩]
	public static float[] longTapRepairSecond = new float[] {1.5f, 1.5f, 1.5f, 7f, 8f, 9f};

	// タップ攻撃
	public static int[] tapAttackMagnification = new int[] {1, 2, 3, 4, 6, 8};
	public static int[] tapAttackPrice = new int[] {0, 800, 850, 900, 950, 1000};

	/// <summary>
	/// Levels are zero-based, so three entries give a maximum of 2.
	/// </summary>
	public static int MaxLongTapLevel {
		get {
			return longTapSecond.Length - 1;
		}
	}

	public static int MaxTapAttackLevel {
		get {
			return tapAttackMagnification.Length - 1;
		}
	}

}
