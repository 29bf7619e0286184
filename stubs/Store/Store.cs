// Stand-in for the game's billing service bridge (in-app purchases). No store is here: a purchase
// is answered unpaid and grants nothing, unless a test set AnswerPaid; a paid answer hands on to
// the Shop method that grants the product. Paid non-consumables stay owned, so RestorePurchases
// grants them again.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Store
{
	/// Test hook: purchases are answered paid while this is true. Nothing in the game sets it.
	public static bool AnswerPaid;

	/// Test hook: the non-consumables the store account owns (paid with Purchase).
	public static readonly List<SKU> OwnedProducts = new List<SKU>();

	private const string CurrencyCode = "USD";

	/// Price of each product, in USD.
	private static readonly Dictionary<SKU, decimal> Prices = new Dictionary<SKU, decimal>
	{
		{ SKU.remove_ads, 1.99m },
		{ SKU.add_1k_coins, 0.99m },
		{ SKU.add_5k_coins, 2.99m },
		{ SKU.add_15k_coins, 6.99m },
		{ SKU.add_50k_coins, 14.99m },
		{ SKU.unlock_all_characters, 4.99m }
	};

	/// The store's product id.
	public static string GetSKU(SKU sku)
	{
		return "com.example." + sku;
	}

	/// The price as shown to the player, e.g. "$0.99".
	public static string GetPrice(SKU sku)
	{
		return "$" + GetPriceAmount(sku).ToString("0.00", CultureInfo.InvariantCulture);
	}

	public static decimal GetPriceAmount(SKU sku)
	{
		return Prices[sku];
	}

	public static string GetPriceCode(SKU sku)
	{
		return CurrencyCode;
	}

	/// <summary>
	/// Buys a non-consumable product; once paid it stays owned.
	/// </summary>
	public static void Purchase(SKU sku)
	{
		if (!Pay(sku))
		{
			return;
		}
		if (!OwnedProducts.Contains(sku))
		{
			OwnedProducts.Add(sku);
		}
		Grant(sku);
	}

	/// <summary>
	/// Buys a consumable product (a coin pack) and consumes it at once.
	/// </summary>
	public static void Consume(SKU sku)
	{
		if (!Pay(sku))
		{
			return;
		}
		Grant(sku);
	}

	/// <summary>
	/// Grants again every non-consumable the account owns.
	/// </summary>
	public static void RestorePurchases()
	{
		Debug.Log("Store", "Restoring " + OwnedProducts.Count + " purchases");
		foreach (SKU sku in new List<SKU>(OwnedProducts))
		{
			Grant(sku);
		}
	}

	private static bool Pay(SKU sku)
	{
		if (!AnswerPaid)
		{
			Debug.Log("Store", "Purchase not paid: " + GetSKU(sku) + " (" + GetPrice(sku) + ")");
			return false;
		}
		Debug.Log("Store", "Purchase paid: " + GetSKU(sku) + " (" + GetPrice(sku) + ")");
		return true;
	}

	/// Hands on to the Shop method that gives the player the product.
	private static void Grant(SKU sku)
	{
		switch (sku)
		{
			case SKU.add_1k_coins:
				Shop.instance.Buy1kCoins();
				break;
			case SKU.add_5k_coins:
				Shop.instance.Buy5kCoins();
				break;
			case SKU.add_15k_coins:
				Shop.instance.Buy15kCoins();
				break;
			case SKU.add_50k_coins:
				Shop.instance.Buy50kCoins();
				break;
			case SKU.remove_ads:
				Shop.instance.NoADS();
				break;
			case SKU.unlock_all_characters:
				Shop.instance.UnlockCharacters();
				break;
		}
	}
}
