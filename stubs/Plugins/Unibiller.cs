// Stand-in for the Unibill store plugin (billing, not rebuilt): it answers unpaid. A purchase never
// completes (it prints that it was asked and refused) and every balance is 0.
using System;

public class PurchasableItem
{
}

public static class Unibiller
{
	public static PurchasableItem[] AllPurchasableItems { get { return new PurchasableItem[0]; } }

	public static void initiatePurchase(string inId)
	{
		Console.WriteLine("[store] purchase " + inId + " asked: refused");
	}

	public static decimal GetCurrencyBalance(string inId)
	{
		return 0;
	}
}
