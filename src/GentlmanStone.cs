/*
 * Tracks the player's stone balance in the static currentStoneCount and wraps the server and store
 * calls that change it. Initialize has to run before any purchase: it makes sure a persistent
 * listener object exists and initializes IAP once. GetCurrentStoneCount loads the balance from the
 * server. UseStone checks the local balance through IsBuyable before asking the server to spend.
 * BuyStone maps a stone amount to a product id before paying. Both success paths adjust
 * currentStoneCount locally instead of fetching it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PreviewLabs;
using static com.dornetro.unityLibraries.L2;

public class GentlmanStone
{
	static bool initialized = false;
	/// <summary>
	/// The value -1 means the balance has not been fetched yet. IsBuyable uses &gt;=, so until a
	/// fetch succeeds every non-negative request is refused.
	/// </summary>
	public static int currentStoneCount = -1; //サーバー上の紳士石数

	/// <summary>
	/// Keys are the only stone amounts BuyStone accepts, and values are the product ids sent to the
	/// store. RetryConsumeAndPointUp sends every value.
	/// </summary>
	static Dictionary<int,string> buyableItemList = new Dictionary<int, string>
	{
		{ 120 , "stone_120" },
		{ 1100 , "stone_1100" },
		{ 2000 , "stone_2000" },
		{ 3200 , "stone_3200" },
		{ 5600 , "stone_5600" },
		{ 11800 , "stone_11800" }
	};

	public static void Initialize ()
	{
		// This check comes before the initialized guard, so every call makes sure the listener
		// object exists, even after initialization is done.
		if (GameObject.Find ("GoogleIABEventListener") == null) 
		{
			GameObject iapObj = new GameObject ("GoogleIABEventListener");
			iapObj.AddComponent<GoogleIABEventListener> ();
			GameObject.DontDestroyOnLoad (iapObj);
		}

		if (initialized)
		{
			return;
		}
		string str = "BLOWFISH_KEY_PLACEHOLDER";
		string str2 = "ENCRYPTED_IAB_PUBLIC_KEY_PLACEHOLDER";
		// initialized is set only after IAP.init returns, so the init runs once per process unless
		// it throws.
		IAP.init (Blowfish.GetDornetroBlowfishDecodedText (str2, str));
		initialized = true;
	}

	public static void GetCurrentStoneCount()
	{
		// When the player is not logged in, no request is sent and currentStoneCount keeps its old
		// value.
		if (!UserData.IsLogin) {
			LGS.Debug.Log("紳士石数取得失敗 ログインしていません");
			return;
		}
		LGS.APIRequestSimpleText("base_api/gentleman_stone.php",
			"{\"user_id\":\"" + UserData.serverUserId + "\",\"mode\":\"currentStoneCount\"}",
			"w46m",
			"srtm",
			"5555",
			"8ws4",
			2, 2f,
			s =>
			{
				// The reply body is expected to be a bare integer. For example, "350" sets the
				// balance to 350.
				currentStoneCount = int.Parse(s);
				LGS.Debug.Log("紳士石数取得成功 " + currentStoneCount);
			},
			() =>
			{ LGS.Debug.Log("紳士石数取得失敗"); }
			);
	}

	public static bool IsBuyable(int stoneCount)
	{
		// For example, with a balance of 100, IsBuyable(120) is false and IsBuyable(100) is true.
		return (currentStoneCount >= stoneCount );
	}

	public static void UseStone(int useCount, Action successAction, Action errorAction,
		string value1 = "", string value2 = "", string value3 = "", string value4 = "", string value5 = "")
	{
		// A failed local check calls errorAction synchronously and sends no request.
		if( !IsBuyable(useCount) )
		{
			errorAction();
			return;
		}
		
		LGS.APIRequestSimpleText("base_api/gentleman_stone_use.php",
			"{"
			+ "\"uuid\":\"" + Globals.UUID + "\""
			+ ",\"count\":\"" + useCount + "\""
			+ ",\"value1\":\"" + value1 + "\""
			+ ",\"value2\":\"" + value2 + "\""
			+ ",\"value3\":\"" + value3 + "\""
			+ ",\"value4\":\"" + value4 + "\""
			+ ",\"value5\":\"" + value5 + "\""
			+ "}",
			"6sgh",
			"sfgj",
			"1446",
			"zvas",
			0, 3f,
			s =>
		{
			// The server answers "1" on success. Any other reply calls errorAction and leaves the
			// local balance unchanged.
			if( s != "1" )
			{
				errorAction();
				return;
			}
			// The local subtraction mirrors the spend on the server, for example 500 - 120 = 380.
			// successAction runs before the prefs flush.
			currentStoneCount = currentStoneCount - useCount;
			successAction();
			PreviewLabs.PlayerPrefs.Flush ();
		},
		() => { errorAction(); }
		);		
	}

	/// <summary>
	/// 紳士石通信アウトで一時的に減らしておく用
	/// </summary>
	/// <param name="stoneCount">Stone count.</param>
	public static void InstantMinus( int stoneCount )
	{
		// The balance drops immediately, then a fetch is started. If that fetch succeeds, it
		// overwrites the local value with the server's count.
		currentStoneCount = currentStoneCount - stoneCount;
		GetCurrentStoneCount ();
	}

	public static void BuyStone( int buyCount, Action successAction, Action errorAction)
	{
		if( !UserData.IsLogin )
		{
			LGS.Debug.Log("BuyStone失敗 ログインしていません");
			errorAction();
			return;
		}

		// The purchased amount is added only when the payment reports success.
		Action castSuccessAction = () => { currentStoneCount += buyCount; successAction(); };

		// Amounts that are not in the table, such as 500, are rejected before any payment starts.
		if( !buyableItemList.ContainsKey( buyCount ) )
		{
			LGS.Debug.LogWarning( "buyableItemList[" + buyCount + "] は定義されていません！" );
			errorAction();
			return;
		}
		LGS.GentlemanStone.PayAndroid( UserData.serverUserId, buyableItemList[buyCount], castSuccessAction, errorAction );
	}

	/// <summary>
	/// 起動アイドリングポイントのアップとGooglePlayConsumeのリトライを行う
	/// </summary>
	/// <param name="successAction">Success action.</param>
	public static void RetryConsumeAndPointUp( Action successAction )
	{
		if( !UserData.IsLogin )
		{
			LGS.Debug.Log("RetryConsumeAndPointUp失敗 ログインしていません");
			return;
		}
		// Every product id is collected so that the consume retry covers all of them.
		List<string> castBuyableItemList = new List<string>();
		foreach (var itemPair in buyableItemList)
		{
			castBuyableItemList.Add( itemPair.Value );
		}
		LGS.GentlemanStone.RetryAndroidConsume( UserData.serverUserId, castBuyableItemList.ToArray() );
		LGS.GentlemanStone.RetryUpStone(UserData.serverUserId);
	}
}
