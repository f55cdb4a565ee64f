/*
 * Records which item bonuses the player has claimed and claims new ones through the server. Each
 * bonus is keyed by the string of itemId + bonusNumber * 10000 and kept in gotBonusList. GetBonus
 * skips keys that are already present, posts the claim, and on reply stores the key locally and in
 * UserData. GetFarmLevelUpBonus applies a farm level's gold bonus locally without any request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PreviewLabs;
using static com.dornetro.unityLibraries.L2;

public class ItemBonus
{
	public static List<string> gotBonusList = new List<string>();

	//そのアイテムがボーナスを取得しているか
	public static bool IsBonusGot( int itemId, int bonusNumber )
	{
		// For example, item 37 with bonus 2 gives the key "20037".
		return gotBonusList.IndexOf("" + (itemId + bonusNumber * 10000)) != -1;
	}

	/// <summary>
	/// 指定したアイテムのボーナスをゲットする
	/// </summary>
	/// <param name="realItemData">Item data.</param>
	public static void GetBonus (ItemSetting.ItemSettingBase realItemData ,System.Action successAction)
	{
		if (IsBonusGot(realItemData.id, realItemData.nextBonusNumber))
		{
			return;
		}

		//APIRequest
		LGS.APIRequestSimpleText("app_api/itemBonus/item_bonus_receive.php",
			"{\"user_id\":\""+ UserData.serverUserId + "\""
				+ ",\"item_id\":\"" + (realItemData.id + realItemData.nextBonusNumber * 10000) + "\""
				+ ",\"item_name\":\"" + realItemData.name + "\""
				+ ",\"prize_type\":\"" + realItemData.nextBonusDetail.type + "\""
				+ ",\"prize_value\":\"" + realItemData.nextBonusDetail.value + "\"}",
			"thee",
			"ikqa",
			"25ll",
			"kaka",
			2, 5f,
			(res) => 
		{
				// This runs on any reply, because the response text is not inspected. On request
				// failure the empty callback runs, so nothing is recorded and successAction is not
				// called.
				gotBonusList.Add("" + (realItemData.id + realItemData.nextBonusNumber * 10000));
				ItemBonusCat.SetItemBonusCat(realItemData.id, realItemData.nextBonusNumber);
			UserData.AddBonusGotItemList( realItemData.id, realItemData.nextBonusNumber );

			//ボーナス増えて嬉しい系
			if( realItemData.nextBonusDetail.type == "gold" )
			{
				UserData.UpGoldLogCount("foodBonus", long.Parse(realItemData.nextBonusDetail.value));
			}
			successAction();
		},
			()=>{
		});
	}

	public static void GetFarmLevelUpBonus( int farmLevel, Action successAction )
	{
		FarmSetting.FarmLevelDataBase farmLevelData = FarmSetting.GetRealFarmLevelData( farmLevel );
		// When there is no bonus, the method returns without calling successAction. Types other
		// than "gold" still reach successAction, but nothing is applied.
		if( farmLevelData.levelUpBonus == null ) return;
		if( farmLevelData.levelUpBonus.type == "gold" )
		{
			UserData.UpGoldCount( long.Parse( farmLevelData.levelUpBonus.value ) );
			UserData.UpGoldLogCount( "farmLevelUpBonus", long.Parse( farmLevelData.levelUpBonus.value ) );
		}
		successAction();
	}
}
