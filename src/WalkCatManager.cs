/*
 * Keeps the farm's wandering-cat population near the level's limit and decides which cats dash.
 * The first Reset spawns the starting cats once: cats saved by OnDestroy as heading to the main
 * shop, one cat per enabled pay-cat id that is still missing, and plain fillers. catInCheck then
 * adds a cat every 5 while below the maximum. MainShopCatCountCheck, ForceDash and ForceWalk
 * adjust dashing by how many active cats head to the shop, and most dash choices stop at two
 * active dashing cats.
 */
using System.Collections.Generic;
using com.dornetro.unityLibraries;
using static com.dornetro.unityLibraries.L2;
using UnityEngine;

public class WalkCatManager : L2_MonoBehaviour
{
	private const float catInCheckWaitCycle = 5f;

	private const int mainShopCatDashBorder = 1;

	private const int mainShopCatDashCount = 1;

	private const int mainShopCatWalkBorder = 5;

	private const int resetDashParcent = 1;

	private const int newCatDashParcent = 15;

	private const int maxDashCatCount = 2;

	public const int walkCatToMainShopPercent = 70;

	/// <summary>
	/// Reset reads this to switch that many off-screen walking cats to dashing, and it still stops
	/// at two dashing cats.
	/// </summary>
	public static int startDashCatCount = 0;

	private FarmSetting.FarmLevelDataBase farmLevelSetting;

	/// <summary>
	/// Set on this instance's first Reset, so the starting spawn runs only once; later Reset calls
	/// only clear tasks and rerun the checks.
	/// </summary>
	private bool initializedByScneChange;

	/// <summary>
	/// Shared count of placed cats. Each spawn here adds one, CatOut subtracts one, and catInCheck
	/// compares it with the level maximum.
	/// </summary>
	private static int inFarmCatCount = 0;

	/// <summary>
	/// Filled by OnDestroy with the cats heading to the shop, and replayed by the next first Reset.
	/// </summary>
	private static List<WalkCatController> inMainShopCatSave = new List<WalkCatController>();

	/// <summary>
	/// Cached by MainShopCatCountCheck. catInCheck reads it and spawns no dashing cat while five or
	/// more cats head to the shop.
	/// </summary>
	private static int nowMainShopCatCount = 0;

	private bool dashFlag_temp;

	private bool catInCheck_temp_bool;

	private static WalkCatController[] GetDashCatCount_temp;

	private static int GetDashCatCount_count;

	private static WalkCatController[] InMainShopCount_temp;

	private static int InMainShopCount_Count;

	public void Initialize()
	{
	}

	public void Reset()
	{
		// Tasks are cleared before catInCheck and DebugCatCountCheck add their wait tasks again
		// below.
		TaskAllClear();
		if (!initializedByScneChange)
		{
			initializedByScneChange = true;
			farmLevelSetting = FarmSetting.GetRealFarmLevelData(UserData.Farm_GetFarmLevel());
			WalkCatSetting.WalkCatListUp();
			inFarmCatCount = 0;
			// The starting target is three quarters of the maximum, using integer division, so a
			// maximum of 10 gives 7. Restored cats and pay cats count against it.
			int num = farmLevelSetting.maxWalkCatCount * 3 / 4;
			string[] enablePayCatList = WalkCatSetting.GetEnablePayCatList();
			// Maps each enabled pay-cat id to whether a restored cat already has it, so only the
			// missing ids get a spawn below.
			Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
			string[] array = enablePayCatList;
			foreach (string key in array)
			{
				dictionary[key] = false;
			}
			foreach (WalkCatController inMainShopCatSave_element in inMainShopCatSave)
			{
				WalkCatController.SetNewSavedInMainShopCat(inMainShopCatSave_element);
				if (dictionary.ContainsKey(inMainShopCatSave_element.realWalkCatData.id))
				{
					dictionary[inMainShopCatSave_element.realWalkCatData.id] = true;
				}
				inFarmCatCount++;
				num--;
			}
			foreach (KeyValuePair<string, bool> item in dictionary)
			{
				if (item.Value)
				{
					continue;
				}
				// A new cat dashes with a 1% chance, unless two active cats already dash.
				if (GetDashCatCount() >= 2)
				{
					dashFlag_temp = false;
				}
				else if (Random.Range(0, 100) < 1)
				{
					dashFlag_temp = true;
				}
				else
				{
					dashFlag_temp = false;
				}
				bool dashFlag = dashFlag_temp;
				WalkCatController.SetNewStart(directFieldFlag: true, forceCaptain: false, dashFlag, item.Key);
				inFarmCatCount++;
				num--;
			}
			// If restored and pay cats went past the target, num is zero or negative and no filler
			// cats spawn.
			for (int j = 1; j <= num; j++)
			{
				if (GetDashCatCount() >= 2)
				{
					dashFlag_temp = false;
				}
				else if (Random.Range(0, 100) < 1)
				{
					dashFlag_temp = true;
				}
				else
				{
					dashFlag_temp = false;
				}
				bool dashFlag = dashFlag_temp;
				WalkCatController.SetNewStart(directFieldFlag: true, forceCaptain: false, dashFlag, string.Empty);
				inFarmCatCount++;
			}
		}
		// Each pass switches the first cat that is off-screen, not dashing and not heading to the
		// shop. A pass that finds no such cat changes nothing.
		for (int k = 1; k <= startDashCatCount; k++)
		{
			if (GetDashCatCount() >= 2)
			{
				break;
			}
			WalkCatController[] instances = WalkCatController.GetInstances();
			foreach (WalkCatController walkCatController in instances)
			{
				if (walkCatController.goingMainShopFlag)
				{
					continue;
				}
				if (walkCatController.dashFlag)
				{
					continue;
				}
				Vector3 localPosition = walkCatController.TF.localPosition;
				if (!FarmManager.IsInScreen(localPosition.x, walkCatController.TF.localPosition.y))
				{
					walkCatController.dashFlag = true;
					break;
				}
			}
		}
		// Runs before catInCheck so that nowMainShopCatCount is fresh when catInCheck reads it.
		MainShopCatCountCheck();
		catInCheck();
		DebugCatCountCheck();
	}

	private void DebugCatCountCheck()
	{
		// Queues itself again after a wait of 1, so the debug counters keep refreshing.
		AddWaitTask("DebugCatCountCheck_wait", 1f, delegate
		{
		}, delegate
		{
			DebugCatCountCheck();
		});
		Layout_Farm.debugCatCount.SetNumber(inFarmCatCount);
		Layout_Farm.debugDashCatCount.SetNumber(GetDashCatCount());
	}

	public void OnDestroy()
	{
		WalkCatController[] instances = WalkCatController.GetInstances();
		if (instances == null)
		{
			return;
		}
		// The list is replaced only when GetInstances gives an array. Saved cats keep their
		// position for SetNewSavedInMainShopCat.
		inMainShopCatSave = new List<WalkCatController>();
		WalkCatController[] array = instances;
		foreach (WalkCatController walkCatController in array)
		{
			if (walkCatController.realWalkCatData != null && walkCatController.goingMainShopFlag)
			{
				walkCatController.positionSave = walkCatController.TF.localPosition;
				inMainShopCatSave.Add(walkCatController);
			}
		}
	}

	public void catInCheck()
	{
		// The next check is scheduled first, so the loop continues even when this call returns
		// early at the maximum.
		AddWaitTask("catInCheck_wait", 5f, delegate
		{
		}, delegate
		{
			catInCheck();
		});
		if (inFarmCatCount >= Layout_Farm.farmLevelSetting.maxWalkCatCount)
		{
			return;
		}
		// A new cat dashes 15% of the time, but not while two cats dash or five or more head to
		// the shop.
		if (GetDashCatCount() >= 2)
		{
			catInCheck_temp_bool = false;
		}
		else if (nowMainShopCatCount >= 5)
		{
			catInCheck_temp_bool = false;
		}
		else if (Random.Range(0, 100) < 15)
		{
			catInCheck_temp_bool = true;
		}
		else
		{
			catInCheck_temp_bool = false;
		}
		bool dashFlag = catInCheck_temp_bool;
		WalkCatController.SetNewStart(directFieldFlag: false, forceCaptain: false, dashFlag);
		inFarmCatCount++;
	}

	public static void CatOut()
	{
		inFarmCatCount--;
	}

	public static void CaptainCome()
	{
		// Captain spawns do not change inFarmCatCount.
		WalkCatController.SetNewStart(directFieldFlag: false, forceCaptain: true, forceDashFlag: false);
	}

	public static void ForceDash(int dashCatCount, bool conboBonusDash = false)
	{
		WalkCatController[] instances = WalkCatController.GetInstances();
		for (int i = 1; i <= dashCatCount; i++)
		{
			bool flag = false;
			int num = 0;
			// Each requested cat gets up to 100 random picks. A pick is skipped if the cat is
			// inactive, already dashing or heading to the shop, so a request can end with no cat
			// changed.
			while (!flag)
			{
				num++;
				if (num > 100)
				{
					break;
				}
				if (GetDashCatCount() >= 2)
				{
					break;
				}
				int num2 = Random.Range(0, instances.Length);
				WalkCatController walkCatController = instances[num2];
				if (!walkCatController.GO.activeSelf)
				{
					continue;
				}
				if (walkCatController.dashFlag)
				{
					continue;
				}
				if (!walkCatController.goingMainShopFlag)
				{
					walkCatController.dashFlag = true;
					// Cats marked with conboBonusDash are left dashing by ForceWalk.
					walkCatController.conboBonusDashFlag = conboBonusDash;
					break;
				}
			}
		}
	}

	public static void ForceWalk()
	{
		WalkCatController[] instances = WalkCatController.GetInstances();
		WalkCatController[] array = instances;
		foreach (WalkCatController walkCatController in array)
		{
			if (walkCatController.GO.activeSelf && !walkCatController.conboBonusDashFlag)
			{
				walkCatController.dashFlag = false;
			}
		}
	}

	private static int GetDashCatCount()
	{
		GetDashCatCount_temp = WalkCatController.GetInstances();
		GetDashCatCount_count = 0;
		WalkCatController[] array = GetDashCatCount_temp;
		foreach (WalkCatController walkCatController in array)
		{
			if (walkCatController.GO.activeSelf)
			{
				// Only active cats count, so an inactive cat with dashFlag set does not use up one
				// of the two dash places.
				GetDashCatCount_count += ((!walkCatController.dashFlag) ? 0 : 1);
			}
		}
		return GetDashCatCount_count;
	}

	public static int InMainShopCount()
	{
		InMainShopCount_temp = WalkCatController.GetInstances();
		InMainShopCount_Count = 0;
		WalkCatController[] array = InMainShopCount_temp;
		foreach (WalkCatController walkCatController in array)
		{
			if (walkCatController.GO.activeSelf)
			{
				InMainShopCount_Count += ((!walkCatController.goingMainShopFlag) ? 0 : 1);
			}
		}
		return InMainShopCount_Count;
	}

	public static void MainShopCatCountCheck()
	{
		nowMainShopCatCount = InMainShopCount();
		// With zero or one cat heading to the shop, one cat is made to dash when SetBuyer returns
		// true. With five or more, cats without the bonus flag walk again. Counts from 2 to 4
		// change nothing.
		if (nowMainShopCatCount <= 1)
		{
			if (MainShopController.SetBuyer())
			{
				ForceDash(1);
			}
		}
		else if (nowMainShopCatCount >= 5)
		{
			ForceWalk();
		}
	}

	public void ForceDashAllCat()
	{
		WalkCatController[] instances = WalkCatController.GetInstances();
		WalkCatController[] array = instances;
		foreach (WalkCatController walkCatController in array)
		{
			// Every cat not heading to the shop is set to dash, active or not, with no two-cat
			// limit. The bonus flag stops ForceWalk from undoing it.
			if (!walkCatController.goingMainShopFlag)
			{
				walkCatController.dashFlag = true;
				walkCatController.conboBonusDashFlag = true;
			}
		}
	}
}
