/*
 * Connects IAPService's instance events to the billing client's static events. Init connects and
 * queries the product IDs that IAPManager lists, and reports the result through
 * productListFetched. Purchase and restore results reach listeners only after RegisterToEvents has
 * subscribed the handlers below. Initialized holds the result of the last product query.
 */
using System;

/// <summary>
/// The Google Play store behind IAPService, through its billing client.
/// </summary>
public class IAPGooglePlay : IAPService
{
	public event Action<bool> productListFetched;
	public event Action<bool> purchaseCompleted;
	public event Action<bool> restorePurchaseCompleted;

	private bool _initialized = false;

	public bool Initialized
	{
		get { return _initialized; }
	}

	public bool CanMakePayments
	{
		get { return BillingClient.IsConnected; }
	}

	public void Init()
	{
		BillingClient.Connect();
		FetchProductsList();
	}

	public void RegisterToEvents()
	{
		// Each call adds the handlers again, so registering twice without deregistering delivers
		// every billing event twice.
		BillingClient.purchaseFinished += OnPurchaseFinished;
		BillingClient.purchasesQueried += OnPurchasesQueried;
	}

	public void DeregisterFromEvents()
	{
		BillingClient.purchaseFinished -= OnPurchaseFinished;
		BillingClient.purchasesQueried -= OnPurchasesQueried;
	}

	public void FetchProductsList()
	{
		// Needs IAPManager.Instance to exist when this runs.
		_initialized = BillingClient.QueryProducts(IAPManager.Instance.ProductIDs);

		if (productListFetched != null)
			productListFetched(_initialized);
	}

	public void RestorePurchases()
	{
		BillingClient.QueryPurchases();
	}

	public void Buy(string itemId)
	{
		BillingClient.LaunchPurchase(itemId);
	}

	void OnPurchaseFinished(string productId, bool paid)
	{
		if (purchaseCompleted != null)
			purchaseCompleted(paid);
	}

	/// <summary>
	/// Each owned product completes as a purchase, then the restore completes.
	/// </summary>
	void OnPurchasesQueried(string[] ownedProductIds)
	{
		// The product ID is not passed on. With two owned products, listeners get
		// purchaseCompleted(true) twice and then one restorePurchaseCompleted(true). With none,
		// they get only the restore.
		foreach (string productId in ownedProductIds)
		{
			if (purchaseCompleted != null)
				purchaseCompleted(true);
		}

		if (restorePurchaseCompleted != null)
			restorePurchaseCompleted(true);
	}
}
