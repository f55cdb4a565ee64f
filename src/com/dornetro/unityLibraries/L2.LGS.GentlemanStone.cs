// L2.LGS.GentlemanStone: buying the paid currency. The pack is bought through billing (IAP); only a
// paid purchase is then sent to the server, which credits the stones of that product once per
// purchase token; the product is consumed after the server has credited it. A paid purchase that
// the server has not credited yet is kept here and sent again by RetryUpStone.
using System;
using System.Collections.Generic;

namespace com.dornetro.unityLibraries
{
	public static partial class L2
	{
		public static partial class LGS
		{
			public static class GentlemanStone
			{
				/// <summary>Paid and not yet credited: product id to purchase token.</summary>
				static readonly Dictionary<string, string> uncredited = new Dictionary<string, string>();

				/// <summary>
				/// successAction runs once the server has credited the purchase; errorAction when
				/// billing answers unpaid or the server does not credit it.
				/// </summary>
				public static void PayAndroid(string userId, string productId, Action successAction, Action errorAction)
				{
					IAP.purchaseProduct(productId, (paid, purchaseToken) =>
					{
						if (!paid)
						{
							Debug.Log("PayAndroid not paid " + productId);
							Enqueue(errorAction);
							return;
						}
						uncredited[productId] = purchaseToken;
						UpStone(userId, productId, purchaseToken, successAction, errorAction);
					});
				}

				/// <summary>Consumes the owned products whose stones the server has already credited.</summary>
				public static void RetryAndroidConsume(string userId, string[] productIds)
				{
					IAP.queryInventory(productIds, owned =>
					{
						foreach (string productId in owned)
						{
							if (uncredited.ContainsKey(productId))
							{
								continue;
							}
							IAP.consumeProduct(productId, consumed => { });
						}
					});
				}

				/// <summary>Sends the paid purchases that the server has not credited yet again.</summary>
				public static void RetryUpStone(string userId)
				{
					foreach (KeyValuePair<string, string> purchase in new List<KeyValuePair<string, string>>(uncredited))
					{
						UpStone(userId, purchase.Key, purchase.Value, () => { }, () => { });
					}
				}

				static void UpStone(string userId, string productId, string purchaseToken, Action successAction, Action errorAction)
				{
					APIRequestSimpleText("base_api/gentleman_stone.php",
						"{\"user_id\":\"" + userId + "\",\"mode\":\"upStone\",\"product_id\":\"" + productId + "\",\"purchase_token\":\"" + purchaseToken + "\"}",
						string.Empty, string.Empty, string.Empty, string.Empty,
						2, 5f,
						s =>
						{
							int balance;
							if (!int.TryParse(s, out balance))
							{
								Debug.Log("UpStone failed " + productId);
								errorAction();
								return;
							}
							uncredited.Remove(productId);
							IAP.consumeProduct(productId, consumed => { });
							Debug.Log("UpStone " + productId + " balance " + balance);
							successAction();
						},
						errorAction);
				}
			}
		}
	}
}
