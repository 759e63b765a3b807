// Stand-in for Google Play billing, a billing service that is not rebuilt here. It connects,
// knows every product it is asked for, answers every purchase unpaid and owns nothing: only a
// test's own call sets PaysPurchases or adds to OwnedProducts. Its answers come on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingClient
{
	public static bool PaysPurchases;
	public static readonly List<string> OwnedProducts = new List<string>();

	public static event Action<string, bool> purchaseFinished;
	public static event Action<string[]> purchasesQueried;

	public static bool IsConnected { get; private set; }

	public static void Connect()
	{
		IsConnected = true;
	}

	public static bool QueryProducts(string[] productIds)
	{
		Console.WriteLine("[Google Play] products: " + string.Join(", ", productIds));
		return IsConnected;
	}

	public static void LaunchPurchase(string productId)
	{
		bool paid = PaysPurchases;
		if (paid)
			OwnedProducts.Add(productId);
		Console.WriteLine("[Google Play] purchase of " + productId + ": " + (paid ? "paid" : "unpaid"));
		Answer(() => purchaseFinished?.Invoke(productId, paid));
	}

	public static void QueryPurchases()
	{
		string[] owned = OwnedProducts.ToArray();
		Console.WriteLine("[Google Play] owned: " + string.Join(", ", owned));
		Answer(() => purchasesQueried?.Invoke(owned));
	}

	private static void Answer(Action answer)
	{
		new GameObject("BillingAnswer").AddComponent<BillingAnswer>().answer = answer;
	}

	private class BillingAnswer : MonoBehaviour
	{
		internal Action answer;

		void Update()
		{
			Destroy(gameObject);
			answer();
		}
	}
}
