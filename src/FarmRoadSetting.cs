/*
 * Defines the corner graph that animals walk along on the farm and picks random corners from it. A
 * walk starts at GetFirstCorner and then repeatedly passes the current corner to GetNextCorner.
 * GetNextCorner returns a new object that carries the road taken and the compass direction and
 * slope toward the next corner. GetOutCorner picks one of the corners flagged isOut. The static
 * fields are scratch storage shared across calls rather than per-animal state.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 動物がうごく通路の設定
 **/
public class FarmRoadSetting {

	/// <summary>
	/// Lazy cache of the out corners, filled on the first GetOutCorner call and then reused.
	/// </summary>
	static List<CornerSettingBase> GetOutCorner_temp;
	/// <summary>
	/// Scratch fields overwritten by every GetNextCorner call. Because each call allocates a new
	/// returnCorner, results returned earlier are not changed by later calls.
	/// </summary>
	static CornerSettingBase returnCorner;
	static CornerSettingBase baseCorner;
	static int randKey;

	/// <summary>
	/// One node of the road graph. nextCorner[i] is reached through road connectRoad[i], so the two
	/// arrays must stay the same length and in the same order.
	/// </summary>
	public class CornerSettingBase {
		// 自身のid
		public int id;
		// そのコーナーが外側にあるか
		public bool isOut;
		// 行き先のid
		public int[] nextCorner;
		// 行き先までつながっている通路のid
		public int[] connectRoad;
		// パブリッシュしたときのコーナーのcenter座標
		public Vector2 conerCenter;

		// 通路を歩くときに使うデータ //
		public int realNextCornerDirection;
		/// <summary>
		/// Absolute slope |dy/dx| of the step from the previous corner to this one.
		/// </summary>
		public float realNextCornerPositionRatio;
		/// <summary>
		/// The road id used to reach this corner, taken from the previous corner's connectRoad.
		/// </summary>
		public int realWalkRoadId;
	}

	// 設定
	static CornerSettingBase[] cornerSetting = new CornerSettingBase[]{
		new CornerSettingBase(){
			// コーナーid
			id = 0,
			// 外側にあるコーナーか
			isOut = false,
			// 次にいくことのできる行き先のコーナーid
			nextCorner = new int[]{ 1, 2, 4, 6},
			// 次にいくときに使う通路id
			connectRoad = new int[]{ 0, 2, 3, 1 },
			// パブリッシュしたときのコーナーの座標
			conerCenter = new Vector2(-557f, 578f)
		},
		new CornerSettingBase(){
			id = 1,
			isOut = false,
			nextCorner = new int[]{ 0, 3, 7, 8},
			connectRoad = new int[]{ 0, 6, 4, 5 },
			conerCenter = new Vector2(1476f, 1635f)
		},
		new CornerSettingBase(){
			id = 2,
			isOut = false,
			nextCorner = new int[]{ 0, 5, 9 },
			connectRoad = new int[]{ 2, 7, 8 },
			conerCenter = new Vector2(1964f, -656f)
		},
		new CornerSettingBase(){
			id = 3,
			isOut = false,
			nextCorner = new int[]{ 1 },
			connectRoad = new int[]{ 6 },
			conerCenter = new Vector2(2605f, 1063f)
		},
		new CornerSettingBase(){
			id = 4,
			isOut = false,
			nextCorner = new int[]{ 0 },
			connectRoad = new int[]{ 3 },
			conerCenter = new Vector2(-3194f, -746f)
		},
		new CornerSettingBase(){
			id = 5,
			isOut = false,
			nextCorner = new int[]{ 2 },
			connectRoad = new int[]{ 7 },
			conerCenter = new Vector2(-559f, -1985f)
		},
		new CornerSettingBase(){
			id = 6,
			isOut = true,
			nextCorner = new int[]{ 0 },
			connectRoad = new int[]{ 1 },
			conerCenter = new Vector2(-3505f, 2006f)
		},
		new CornerSettingBase(){
			id = 7,
			isOut = true,
			nextCorner = new int[]{ 1 },
			connectRoad = new int[]{ 4 },
			conerCenter = new Vector2(-1132f, 2918f)
		},
		new CornerSettingBase(){
			id = 8,
			isOut = true,
			nextCorner = new int[]{ 1 },
			connectRoad = new int[]{ 5 },
			conerCenter = new Vector2(3450f, 2625f)
		},
		new CornerSettingBase(){
			id = 9,
			isOut = true,
			nextCorner = new int[]{ 2 },
			connectRoad = new int[]{ 8 },
			conerCenter = new Vector2(3450f, -1407f)
		},
	};

	/**
	 * 最初に向かうコーナーを調べる
	 **/
	public static CornerSettingBase GetFirstCorner () {
		// Any of the ten corners can be chosen, including the out corners. The upper bound is
		// exclusive for integer ranges.
		return cornerSetting[Random.Range (0, cornerSetting.Length)];
	}

	/**
	 * 通路から退場するコーナーを調べる
	 **/
	public static CornerSettingBase GetOutCorner () {
		// Built only once, so any change to isOut in cornerSetting after the first call is not
		// picked up.
		if (GetOutCorner_temp == null) {
			GetOutCorner_temp = new List<CornerSettingBase> ();
			foreach (CornerSettingBase setting in cornerSetting) {
				// Keeps only corners 6, 7, 8 and 9, which are the four flagged isOut.
				if (setting.isOut == false)
					continue;
				GetOutCorner_temp.Add (setting);
			}
		}

		// Each of the four out corners is chosen with equal chance.
		return GetOutCorner_temp[Random.Range (0, GetOutCorner_temp.Count)];
	}

	/**
	 * 次にいくコーナーを調べる
	 **/
	public static CornerSettingBase GetNextCorner (CornerSettingBase fromCorner, bool dashFlag = false) {

		// When isWalkCatCrossing is false and the walker is at corner 1, the draw starts at 1,
		// which excludes nextCorner[0] (corner 0 via road 0). This check comes before dashFlag, so
		// it wins when both apply.
		if (!Layout_Farm.trainController.isWalkCatCrossing && fromCorner.id == 1) {
			// 中心の交差点のとき一番上の通路はいけない
			randKey = Random.Range (1, fromCorner.nextCorner.Length);

		} else if (dashFlag) {
			// 脱走するとき
			randKey = 0;

		} else {
			// Every neighbour has equal chance. This is the same for a dead-end corner with a
			// single neighbour, where the only way is back.
			randKey = Random.Range (0, fromCorner.nextCorner.Length);
		}

		// A fresh copy, so the realWalk fields written below never land on the shared
		// cornerSetting entries.
		returnCorner = new CornerSettingBase ();

		// Corner ids double as indexes into cornerSetting, so the array must stay ordered by id.
		baseCorner = cornerSetting [fromCorner.nextCorner [randKey]];
		returnCorner.id = baseCorner.id;
		returnCorner.isOut = baseCorner.isOut;
		returnCorner.nextCorner = baseCorner.nextCorner;
		returnCorner.connectRoad = baseCorner.connectRoad;
		returnCorner.conerCenter = baseCorner.conerCenter;
		// The road comes from the corner being left, using the same index that chose the
		// destination.
		returnCorner.realWalkRoadId = fromCorner.connectRoad [randKey];

		// 動物が通路を歩くときに使うパラメーター //
		if (returnCorner.conerCenter.x < fromCorner.conerCenter.x && returnCorner.conerCenter.y > fromCorner.conerCenter.y) {
			// Direction 1 means the target lies left of and above the start.
			returnCorner.realNextCornerDirection = 1;
		} else if (returnCorner.conerCenter.x > fromCorner.conerCenter.x && returnCorner.conerCenter.y > fromCorner.conerCenter.y) {
			// Direction 2 means right and up. For example, going from corner 0 (-557, 578) to
			// corner 1 (1476, 1635) gives direction 2.
			returnCorner.realNextCornerDirection = 2;
		} else if (returnCorner.conerCenter.x > fromCorner.conerCenter.x && returnCorner.conerCenter.y < fromCorner.conerCenter.y) {
			// Direction 3 means right and down.
			returnCorner.realNextCornerDirection = 3;
		} else {
			// Direction 4 is everything else: left and down, plus any case where x or y is equal.
			returnCorner.realNextCornerDirection = 4;
		}
		// Slope between the two centres. For the move from corner 0 to corner 1 it is
		// (578-1635)/(-557-1476) = -1057/-2033, about 0.52.
		returnCorner.realNextCornerPositionRatio = (fromCorner.conerCenter.y - returnCorner.conerCenter.y) /
		(fromCorner.conerCenter.x - returnCorner.conerCenter.x);
		// Only the slope's size is kept; which way to go is already encoded in
		// realNextCornerDirection.
		if (returnCorner.realNextCornerPositionRatio < 0) {
			returnCorner.realNextCornerPositionRatio *= -1;
		}

		return returnCorner;
	}
}
