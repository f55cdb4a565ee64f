// Stand-in for the Prime31 Google Play billing plugin (IAP, GoogleIABEventListener) and the
// Blowfish helper that decodes its key.
//
// API (answers come back at once, on the caller's thread):
//   IAP.init(string publicKey)                        sets billing up; nothing is bought before it.
//   IAP.purchaseProduct(string productId, Action<bool, string> onComplete)
//       onComplete(paid, purchaseToken). A purchase answers unpaid (false, null), as when the
//       player cancels, unless a test has called IAP.TestOnlyPayNextPurchase() first. A paid
//       product stays owned until it is consumed and cannot be bought again before that.
//   IAP.consumeProduct(string productId, Action<bool> onComplete)
//       onComplete(true) when an owned product was consumed, false when none was owned.
//   IAP.queryInventory(string[] productIds, Action<string[]> onComplete)
//       onComplete(those of productIds that are owned and not yet consumed).
//   IAP.IsOwned(string productId, string purchaseToken)
//       whether that token is a paid purchase of that product, not yet consumed (as the store
//       answers a server that checks a purchase).
//   IAP.TestOnlyPayNextPurchase()                     for a test's own call only: the next purchase is paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIABEventListener : MonoBehaviour
{
}

public static class IAP
{
	static bool initialized;
	static bool payNextPurchase;
	static readonly Dictionary<string, string> owned = new Dictionary<string, string>();

	public static void init(string publicKey)
	{
		initialized = true;
		Debug.Log("IAP.init");
	}

	public static void purchaseProduct(string productId, Action<bool, string> onComplete)
	{
		bool paid = initialized && payNextPurchase && !owned.ContainsKey(productId);
		payNextPurchase = false;
		string token = null;
		if (paid)
		{
			token = Guid.NewGuid().ToString("N");
			owned[productId] = token;
		}
		Debug.Log("IAP.purchaseProduct " + productId + (paid ? ": paid" : ": not paid"));
		onComplete(paid, token);
	}

	public static void consumeProduct(string productId, Action<bool> onComplete)
	{
		bool consumed = owned.Remove(productId);
		Debug.Log("IAP.consumeProduct " + productId + (consumed ? ": consumed" : ": not owned"));
		onComplete(consumed);
	}

	public static void queryInventory(string[] productIds, Action<string[]> onComplete)
	{
		List<string> result = new List<string>();
		foreach (string id in productIds)
		{
			if (owned.ContainsKey(id)) result.Add(id);
		}
		onComplete(result.ToArray());
	}

	public static bool IsOwned(string productId, string purchaseToken)
	{
		string token;
		return owned.TryGetValue(productId, out token) && token == purchaseToken;
	}

	/// <summary>For a test's own call only: makes the next purchase answer paid.</summary>
	public static void TestOnlyPayNextPurchase()
	{
		payNextPurchase = true;
	}
}

public static class Blowfish
{
	/// <summary>Decodes nothing: hands back the text it is given.</summary>
	public static string GetDornetroBlowfishDecodedText(string text, string key)
	{
		return text;
	}
}
