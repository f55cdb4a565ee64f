/*
 * Manages the present box: downloading pending prizes, naming them for display and claiming them.
 * DownLoadPresentBoxList fills prizeList and presentCount from the server. PrizeToRealData claims
 * one prize, and only when the reply is "1" does it apply the effect locally by type.
 * IkkatsuReceive claims an array of prizes one after another. Each request method stores itself as
 * the retry action and shows the connecting view, which stays up until success or is replaced by
 * the error view. GetPrizeName builds display text from the same type strings.
 */
using System.Collections.Generic;
using System;
using static com.dornetro.unityLibraries.L2;

public class Prize
{
	public static int presentCount = 0;
	public static PrizeSettingBase[] prizeList = new PrizeSettingBase[0];

	/// <summary>
	/// 表示用データの作成
	/// </summary>
	public static string GetPrizeName( PrizeSettingBase prizeData, bool dubleLineFlag = false )
	{
		// dubleLineFlag puts a line break instead of a space between label and amount. For
		// example, type "gold" with value "12000" gives "12,000ゴールド".
		switch( prizeData.type )
		{
			case "gentlemanStone" :
				return "ダイヤ" + ( !dubleLineFlag ? " " : "\n" ) + String.Format("{0:#,0}", int.Parse( prizeData.value ) ) + "個";
			case "girl" :
				return GirlSetting.GetRealGirlData( prizeData.value , 0 ,  1 , false ).name;
			case "gold" :
				return String.Format("{0:#,0}",int.Parse( prizeData.value ) ) + "ゴールド";
			case "medal":
				return "にゃんこメダル" + ( !dubleLineFlag ? " " : "\n" ) + String.Format("{0:#,0}",int.Parse( prizeData.value ) ) + "枚";
			case "bigPlantSeed" :
				// value is the key into bigPlantSettings and value2 is the seed count. For
				// example, value2 "3" ends the text with "×3".
				return FarmSetting.bigPlantSettings[ prizeData.value ].name + "の種 ×" + prizeData.value2;
			case "farmSaleUp" :
				return "牧場収入UP" + ( !dubleLineFlag ? " " : "\n" ) + "+" + prizeData.value + "%";
			case "walkCatGoldBoost" :
				return "通行猫の回収" + ( !dubleLineFlag ? " " : "\n" ) + "+" + prizeData.value + "%";
			case "attackUp" :
				return "全員の攻撃力" + ( !dubleLineFlag ? " " : "\n" ) + "+" + prizeData.value + "%";
			case "leaderAttackUp" :
				return "リーダーの攻撃力" + ( !dubleLineFlag ? " " : "\n" ) + "+" + prizeData.value + "%";
		}
		LGS.Debug.LogWarning("定義されていないPrize.typeです！ " + prizeData.type );
		// An unknown type logs a warning and yields an empty string.
		return String.Empty;
	}


	public static void DownLoadPresentBoxList( Action successAction )
	{
		GlobalLayoutController.serverErrorRetryAction = () => { DownLoadPresentBoxList(successAction); };
		GlobalLayoutController.ViewConnecting ();

		LGS.APIRequestSimpleText ("app_api/prize/prize_list.php", "{\"user_id\":\"" + UserData.serverUserId + "\"}", "w4hj", "se32", "hhhw", "547k",2, 5f,
			s =>
			{
				List<PrizeSettingBase> castPrizeList = new List<PrizeSettingBase>();
				// A reply of the literal text "null" means the box is empty, so the list and count
				// are cleared without parsing.
				if (s == "null")
				{
					prizeList = castPrizeList.ToArray ();
					presentCount = 0;
					GlobalLayoutController.HideConnecting ();
					successAction ();
					return;
				}

				try
				{
					// The reply is a JSON array. Each element's prize_json is itself a JSON
					// string, so it is deserialized a second time to get type, value and text.
					var jsonDicList = (MiniJSON.Json.Deserialize (s) as List<object>);
					foreach( var jsonDic in jsonDicList )
					{
						PrizeSettingBase prize = new PrizeSettingBase ();
						Dictionary<string, object> dicData = jsonDic as Dictionary<string, object>;
						prize.id = dicData["id"].ToString();
						prize.distributedType = dicData["distributed_type"].ToString();
						prize.time = int.Parse( dicData["set_time"].ToString() );
					
						Dictionary<string, object> jsonData = MiniJSON.Json.Deserialize(dicData["prize_json"].ToString()) as Dictionary<string, object>;

						prize.type = jsonData["type"].ToString();
						prize.value = jsonData["value"].ToString();
						// value2 is optional and defaults to an empty string, so later readers
						// never see null from this path.
						if( jsonData.ContainsKey("value2") )
						{
							prize.value2 = jsonData["value2"].ToString();
						}
						else
						{
							prize.value2 = String.Empty;
						}
						prize.text = jsonData["text"].ToString();
						castPrizeList.Add (prize);
					}
					// prizeList and presentCount change only after every entry parses. A bad entry
					// leaves both as they were.
					prizeList = castPrizeList.ToArray ();
					presentCount = prizeList.Length;
				} 
				catch (Exception e)
				{
					UnityEngine.Debug.Log (e);
					GlobalLayoutController.ViewServerError ();
					return;
				}

				GlobalLayoutController.HideConnecting ();
				successAction ();
			},
			() => {
				GlobalLayoutController.ViewServerError ();
			}
		);	
	}

	/// <summary>
	/// typeに応じたデータに実装する
	/// </summary>
	public static void PrizeToRealData(PrizeSettingBase prizeData ,Action successAction)
	{
		GlobalLayoutController.serverErrorRetryAction = () => {PrizeToRealData( prizeData, successAction);};
		GlobalLayoutController.ViewConnecting ();

		LGS.APIRequestSimpleText("app_api/prize/prize_receive.php",
			"{\"user_id\":\"" + UserData.serverUserId + "\",\"distributed_type\":\"" + prizeData.distributedType + "\",\"prize_id\":\"" + prizeData.id + "\"}",
			"4e68",
			"aq3s",
			"sdjl",
			"4gh1",
			2, 5f,
			s =>
			{
				// The reply must be exactly "1". Otherwise the error view shows and no effect is
				// applied.
				if( s != "1" )
				{
					GlobalLayoutController.ViewServerError();
					return;
				}

				switch( prizeData.type )
				{
				case "gentlemanStone" ://ダイヤ
					// Stones are not added locally; the balance is fetched again from the server.
					GentlmanStone.GetCurrentStoneCount();
					break;
				case "girl" :
					UserData.NewGirlGet(prizeData.value);
					break;
				case "gold" :
					UserData.UpGoldCount(long.Parse(prizeData.value));
					break;
				case "medal" :
					UserData.UpMedalCount(int.Parse(prizeData.value));
					break;
				case "bigPlantSeed" :
					UserData.UpSeedCount (prizeData.value ,int.Parse(prizeData.value2));
					Layout_PresentBox.bigPlantSeedReceived = true;
					break;
				case "attackUp" : //攻撃力アップ系はユーザーデータからデータとして取得する設計に変更
					// For the four boost types, value2 is parsed as the int passed to
					// SetFoodBonusGot, while value is used only by GetPrizeName.
					UserData.SetFoodBonusGot( int.Parse(prizeData.value2), true );
					break;
				case "farmSaleUp" :
					UserData.SetFoodBonusGot( int.Parse(prizeData.value2), true );
					break;
				case "walkCatGoldBoost" :
					UserData.SetFoodBonusGot( int.Parse(prizeData.value2), true );
					break;
				case "leaderAttackUp" :
					UserData.SetFoodBonusGot( int.Parse(prizeData.value2), true );
					break;
				default:
					LGS.Debug.LogWarning("定義されていないPrize.typeです！ " + prizeData.type);
					break;
				}

				GlobalLayoutController.HideConnecting();
				successAction();
			},
			() => {
				GlobalLayoutController.ViewServerError ();
			}
		);
	}

	/// <summary>
	/// 配列に入ったプレゼントBOXのデータを処理する
	/// </summary>
	public static void IkkatsuReceive(PrizeSettingBase[] prizeData, Action successAction)
	{
		// A null or empty array calls successAction immediately.
		if (prizeData == null || prizeData.Length == 0)
		{
			successAction ();
			return;
		}
		int i = 0;
		Action next = null;
		// next is passed as the success callback of PrizeToRealData, so each claim starts only
		// after the previous one succeeds. If a claim fails, the stored retry re-runs that claim
		// with next, and the chain continues from there. For example, with 3 prizes the claims run
		// 0, 1, 2, then i is 3 and successAction runs.
		next = () =>
		{
			if (i >= prizeData.Length) {
				successAction ();
				return;
			}
			PrizeToRealData (prizeData[i++], next);
		};
		next ();
	}

	public static void EnableLoginBonusToServer( Action successAction ) 
	{
		GlobalLayoutController.serverErrorRetryAction = () => { EnableLoginBonusToServer ( successAction ); };
		GlobalLayoutController.ViewConnecting ();
		
		LGS.APIRequestSimpleText("app_api/prize/login_bonus_enable.php",
			"{\"user_id\":\"" + UserData.serverUserId + "\"}",
			"26js",
			"nghw",
			"3335",
			"67we",
			5, 5f,
			s =>
			{
				// The reply content is not checked; any response counts as success.
				GlobalLayoutController.HideConnecting();
				successAction();
			},
			() => {
				GlobalLayoutController.ViewServerError();
			}
		);
	}

	public class PrizeSettingBase
	{
		public string id;
		public string distributedType;
		public string type;
		public string value;
		public string value2;
		public string text ;
		public int time ;
		/// <summary>
		/// DownLoadPresentBoxList does not set this field, so it stays 0 there.
		/// </summary>
		public int sellCount; //既定のプレゼント一言に表示する販売数
	}
}
