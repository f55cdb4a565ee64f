/*
 * Builds and tracks the battle party. Reset fills the static girlController dictionary with normal
 * members from battle slots 1–19 under keys 1..n, then adds enabled extra characters under the
 * keys after them. It places each one at a position chosen by party size and sets the attack cycle
 * and sprite-mode chance. Static getters compute attack totals lazily, with -1 meaning "not yet
 * computed". TapAttack, Absence and StageClearAction pass events on to the controllers, so Reset
 * must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using static com.dornetro.unityLibraries.L2.Data;

public class GirlManager : MonoBehaviour {
	/// <summary>
	/// Keys start at 1: normal members come first, then extra characters. The dictionary is null
	/// until the first Reset.
	/// </summary>
	public static Dictionary<int, GirlController> girlController;

	/// <summary>
	/// Reset rebuilds both values: the highest limit-over level among normal members, and the
	/// highest level among only the members at that limit-over level.
	/// </summary>
	public static int maxLimitOverLevelInParty;
	public static int maxLevelInParty;

	/// <summary>
	/// A value of -1 makes the matching getter recompute it. A value of 0 written by Reset counts
	/// as already computed.
	/// </summary>
	public static int partyTotalAttackWithoutExCharacter_catch = -1;
	public static int allGirlTotalAttackWithoutExCharacter_catch = -1;
	public static int GetPartyTotalAttackWithoutExCharacter () {
		if (partyTotalAttackWithoutExCharacter_catch == -1) {
			ReTotalPartyTotalAttackWithoutExCharacter();
		}
		return partyTotalAttackWithoutExCharacter_catch;
	}

	static GirlController girlController_temp;
	/// <summary>
	/// Builds throwaway controllers for slots 1 to 25, skipping empty ids, and sums attackPerSecond
	/// over non-extra members. None of them are stored in girlController.
	/// </summary>
	private static void ReTotalPartyTotalAttackWithoutExCharacter () {
		partyTotalAttackWithoutExCharacter_catch = 0;

		for (int i = 1; i <= 25; i++) {
			string girlId = UserData.GetBattleMemberId(i);
			if (girlId == null || girlId == string.Empty) continue;
			girlController_temp = GirlController.MakeNewGirl();
			girlController_temp.Reset(i, girlId, false);

			if (!girlController_temp.isExCharacter) {
				partyTotalAttackWithoutExCharacter_catch += girlController_temp.attackPerSecond;
			}
		}
	}

	public static int GetAllGirlTotalAttackWithoutExCharacter () {
		if (allGirlTotalAttackWithoutExCharacter_catch == -1) {
			ReTotalAllGirlTotalAttackWithoutExCharacter();
		}
		return allGirlTotalAttackWithoutExCharacter_catch;
	}

	static GirlSetting.RealGirlData realGirlData_temp;
	private static void ReTotalAllGirlTotalAttackWithoutExCharacter () {
		allGirlTotalAttackWithoutExCharacter_catch = 0;
		// The last argument to GetRealGirlData below is true only for the list entry whose index
		// matches battle slot 1.
		int leaderGirlListIndexNumber = UserData.GetBattleMemberGirlListIndex(1);
		for (int girlListIndexNumber = 1; girlListIndexNumber <= 200; girlListIndexNumber++) {
			if (UserData.GetGirlListId(girlListIndexNumber) == null || UserData.GetGirlListId(girlListIndexNumber) == string.Empty) continue;
			realGirlData_temp = GirlSetting.GetRealGirlData(UserData.GetGirlListId(girlListIndexNumber), UserData.GetGirlLimitOverLevel(girlListIndexNumber), UserData.GetGirlLevel(girlListIndexNumber), girlListIndexNumber == leaderGirlListIndexNumber);

			allGirlTotalAttackWithoutExCharacter_catch += realGirlData_temp.attackPerSecond;
		}
	}

	/// <summary>
	/// Sums into a long so that many int attack values cannot overflow. Unlike the cached totals,
	/// this includes extra characters. Returns 0 before the first Reset.
	/// </summary>
	public static long GetAllPartyMemberTotalAttack () {
		if (girlController == null) return 0;

		long totalAttack = 0;
		foreach (System.Collections.Generic.KeyValuePair<int, GirlController> kvp in GirlManager.girlController) {
			totalAttack += kvp.Value.GetRealGirlData().attackPerSecond;
		}
		return totalAttack;
	}

	/// <summary>
	/// Chance, checked against Random.Range(0, 1), that a summoned character's wait animation uses
	/// the SsSprite. It is set from the party size.
	/// </summary>
	public static float useSSPercentage;

	public void Reset () {
		GirlManager.maxLimitOverLevelInParty = 0;
		GirlManager.maxLevelInParty = 0;

		girlController = new Dictionary<int, GirlController>();

		GirlManager.partyTotalAttackWithoutExCharacter_catch = 0;
		normalCharacterCount = 0;
		for (int i = 1; i <= 19; i++) {
			string girlId = UserData.GetBattleMemberId(i);
			if (girlId == null || girlId == string.Empty) continue;
			// Keys are compacted: empty slots are skipped, so a member in slot 4 after an empty
			// slot 3 gets key 3.
			normalCharacterCount++;
			girlController[normalCharacterCount] = GirlController.MakeNewGirl();
			girlController[normalCharacterCount].enabeleBattleAction = true;
			girlController[normalCharacterCount].Reset(normalCharacterCount, girlId, false);
			GirlManager.partyTotalAttackWithoutExCharacter_catch += girlController[normalCharacterCount].attackPerSecond;

			// Example with (limitOver, level) of (1,30), (2,10), (2,25): after the first member
			// the values are 1/30, after the second 2/10, after the third 2/25. A new maximum
			// resets the level to 1 so the equality check below can raise it.
			if (GirlManager.maxLimitOverLevelInParty < girlController[normalCharacterCount].GetRealGirlData().limitOverLevel) {
				GirlManager.maxLimitOverLevelInParty = girlController[normalCharacterCount].GetRealGirlData().limitOverLevel;
				GirlManager.maxLevelInParty = 1;
			}
			if (GirlManager.maxLimitOverLevelInParty == girlController[normalCharacterCount].GetRealGirlData().limitOverLevel && GirlManager.maxLevelInParty < girlController[normalCharacterCount].GetRealGirlData().level) {
				GirlManager.maxLevelInParty = girlController[normalCharacterCount].GetRealGirlData().level;
			}
		}

		// The leader position must be a key created by the loop above, or the indexer throws.
		leaderPositionNumber = UserData.GetLeaderPositionNumber();
		leaderGirlController = girlController[leaderPositionNumber];

		string[] exCharacterIdList = GirlSetting.GetExCharacterIdList();
		exCharacterCount = 0;
		for (int i = 0; i < exCharacterIdList.Length; i++) {
			// A level of 0 leaves that extra character out of the party.
			if (UserData.GetExCharacterLevel(exCharacterIdList[i]) == 0) continue;
			exCharacterCount++;
			girlController[normalCharacterCount + exCharacterCount] = GirlController.MakeNewGirl();
			girlController[normalCharacterCount + exCharacterCount].enabeleBattleAction = true;
			girlController[normalCharacterCount + exCharacterCount].Reset(normalCharacterCount + exCharacterCount, exCharacterIdList[i], true);
		}
		{
			int index = 1;
			{
				// Key 1 takes table position 1, extra characters take the next positions, and then
				// the remaining normal members. With 3 normal and 2 extra: key1→1, key4→2, key5→3,
				// key2→4, key3→5. At least one normal member is required.
				Dictionary<int, Vector3> list = BattleGirlPositionSetting.battlePosition[GirlManager.girlController.Count];
				girlController[index].TF.localPosition = list[index];
				for (int i = 1; i <= exCharacterCount; i++) {
					index++;
					girlController[normalCharacterCount + i].TF.localPosition = list[index];
				}
				for (int i = 2; i <= normalCharacterCount; i++) {
					index++;
					girlController[i].TF.localPosition = list[index];
				}

				useSSPercentage = MachineSpec.GetUseSSPercentage(girlController.Count);

				foreach (System.Collections.Generic.KeyValuePair<int, GirlController> kvp in GirlManager.girlController) {
					kvp.Value.PositionAdjust();
					kvp.Value.AttackCycleAdjust(GirlSetting.battleMemberCountAttackCycleMagnification[normalCharacterCount + exCharacterCount]);
				}
				Analysis.SentPartyTotalAttack(GetAllPartyMemberTotalAttack());
			}
		}
	}

	int normalCharacterCount;
	int exCharacterCount;

	int leaderPositionNumber;
	GirlController leaderGirlController;
	/// <summary>
	/// Only the leader and the extra characters react to a tap. Other normal members do not.
	/// </summary>
	public void TapAttack () {
		if (!BattleManager.enableBattleProgress) return;

		leaderGirlController.TapAttack();
		foreach (var kvp in girlController) {
			if(kvp.Value.isExCharacter){
				kvp.Value.TapAttack();
			}
		}
		SummonExManager.TapAttack();
	}

	public void Absence (int battleSceneStayTimeGap) {
		foreach (var kvp in girlController) {
			kvp.Value.Absence(battleSceneStayTimeGap);
		}
	}

	public void StageClearAction () {
		foreach (var kvp in girlController) {
			// A random 0–0.1 s delay keeps the poses from starting in unison.
			kvp.Value.GutsPose(UnityEngine.Random.Range(0f, 0.1f), 3);
		}
	}
}
