using System.Collections.Generic;

/// <summary>
/// アイテムのランク別の品質値
/// GirlSetting.dropItemCycleCountSetting reads each rank's value as the number of attacks per
/// dropped item, so a higher rank has a smaller value.
/// </summary>
public class BaseItemListForItemList
{
	public static Dictionary<string, int> RANK_QUALITY = new Dictionary<string, int>
	{
		{ "C", 10 },
		{ "B", 8 },
		{ "A", 6 },
		{ "S", 4 }
	};
}
