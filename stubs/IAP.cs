// Stand-in for the Prime31 in-app purchase plug-in (IAP): no store is reached and nothing is paid.
// Every purchase answers unpaid, unless a test's own call sets paid; only paid products are owned.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class IAP
{
	public static bool paid;
	public static readonly List<string> owned = new List<string>();

	public static void purchaseConsumableProduct(string productId, Action<bool> completionHandler)
	{
		Purchase(productId, completionHandler);
	}

	public static void purchaseNonconsumableProduct(string productId, Action<bool> completionHandler)
	{
		if (Purchase(productId, completionHandler))
		{
			owned.Add(productId);
		}
	}

	// Hands on each product that the player owns.
	public static void restoreCompletedTransactions(Action<string> productRestored)
	{
		Engine.Log("[IAP] restore: " + owned.Count + " product(s) owned");
		foreach (string productId in owned.ToArray())
		{
			productRestored(productId);
		}
	}

	private static bool Purchase(string productId, Action<bool> completionHandler)
	{
		Engine.Log("[IAP] store page for " + productId + ": " + (paid ? "paid" : "not paid"));
		completionHandler(paid);
		return paid;
	}
}
