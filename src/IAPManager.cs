/*
 * Runs in-app purchases through a lazily created Google Play service. Items are registered when
 * the application reports it is configured, and Buy starts a transaction and remembers the item
 * type. The service's purchase callback grants the reward, notifies listeners and sends an
 * analytics business event. In the editor, purchases are granted at once without the store.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;

public class IAPManager : SingletonBehavior<IAPManager> {
	
    [System.Serializable]
    public class Item 
	{
        public string id;
        public IAPManager.ItemType type;

        public Item(string _id, IAPManager.ItemType _type) 
		{
            id = _id;
            type = _type;
        }
    }
	
    public enum ItemType 
	{ 
		RemoveAds = 0
	}

    public delegate void ItemTransactionCompleted(ItemType it, bool success);
    public static event ItemTransactionCompleted onItemTransactionCompleted;

    [SerializeField]
    private AudioClip m_purchasedSFX;

    private IAPService _iapService;
    private List<Item> _purchasableItems = new List<Item>();
    private ItemType _currentPurchaseItemType;
    
    /// <summary>
    /// Created on first access, which can be OnEnable, so event subscription works before Init
    /// runs.
    /// </summary>
    private IAPService IAPService
    {
        get {
            if (_iapService == null) {
                _iapService = new IAPGooglePlay();
            }
            return _iapService;
        }
    }

    bool SimulateIAPs
    {
        get {
            return Application.isEditor;
        }
    }

    public string[] ProductIDs
    {
        get {
            string[] products = new string[_purchasableItems.Count];
            for (int i = 0; i < _purchasableItems.Count; i++) 
			{
                products[i] = _purchasableItems[i].id;
            }
            return products;
        }
    }

    /// <summary>
    /// Runs on ApplicationManager.onApplicationConfigured; the item list must be filled before Buy
    /// or FinalizePurchase look items up by type.
    /// </summary>
    void Init()
	{
        InitItemList();
        IAPService.Init();
    }

    void OnEnable()
	{
        ApplicationManager.onApplicationConfigured += Init;
        IAPService.purchaseCompleted += PurchaseCompleted;
        IAPService.restorePurchaseCompleted += TransactionsRestored;
        IAPService.RegisterToEvents();
    }

    void OnDisable() 
	{
        ApplicationManager.onApplicationConfigured -= Init;
        IAPService.purchaseCompleted -= PurchaseCompleted;
        IAPService.restorePurchaseCompleted -= TransactionsRestored;
        IAPService.DeregisterFromEvents();
    }

    public void Buy(ItemType it)
	{
		Debug.Log("IAPManager::Buy(" + it + ")");

		// FinalizePurchase reads this field when PurchaseCompleted arrives, so it holds the type
		// of the latest Buy.
		_currentPurchaseItemType = it;
		
        // If we are using the simulator, finalize the purchase immediately
        if (SimulateIAPs)
		{
			FinalizePurchase();
            return;
		}

        // Without payment support, listeners get a failure at once, and an uninitialised service
        // is asked to fetch products so a later attempt may succeed.
        if (!IAPService.CanMakePayments)
		{
            if (onItemTransactionCompleted != null) 
                onItemTransactionCompleted(it, false);
            if (!IAPService.Initialized)
                IAPService.FetchProductsList();
            return;
        }

        if (UIGame.Instance != null)
            UIGame.Instance.ShowPleaseWait(true);

        // Find returns null for a type missing from the list, so the .id access needs InitItemList
        // to have run.
        IAPService.Buy(_purchasableItems.Find(i => i.type == it).id);        
    }

    public void RestoreItems()
	{
		Debug.Log("IAPManager::RestoreItems()");

        // If we are using the simulator, We can't restore items
		if (SimulateIAPs)
            return;

        // Restore needs an initialised service; otherwise the call is ignored without showing the
        // wait screen.
        if (!IAPService.Initialized)
            return; 

        IAPService.RestorePurchases();

        if (UIGame.Instance != null)
            UIGame.Instance.ShowPleaseWait(true);
    }

    void TransactionsRestored(bool success)
    {
        Debug.Log("TransactionsRestored: " + success);
        if (UIGame.Instance != null)
            UIGame.Instance.ShowPleaseWait(false);
    }
    /// <summary>
    /// A failed purchase only hides the wait screen; listeners are not told of the failure here.
    /// </summary>
    void PurchaseCompleted(bool success)
	{
        Debug.Log("PurchaseCompleted: " + success);
        if (UIGame.Instance != null)
            UIGame.Instance.ShowPleaseWait(false);

        if (success)
            FinalizePurchase();
    }

	/// <summary>
	/// Gives rewards to the user according to what have purchased
	/// </summary>
	private void FinalizePurchase()
	{
		Debug.Log("IAPManager::FinalizePurchase(" + _currentPurchaseItemType + ")");

		switch (_currentPurchaseItemType)
		{
		case ItemType.RemoveAds:
			
			// Ads are no longer available
			DataLoader.Instance.SetBool("AdsEnabled", false);
			AdManager.Instance.AdsEnabled = false;
			
			break;
			
		default:
			break;
		}

		// Finalize the transaction
		if (onItemTransactionCompleted != null)
			onItemTransactionCompleted(_currentPurchaseItemType, true);
		
		// Hide The processing screen
		if (UIGame.Instance != null)
			UIGame.Instance.ShowPleaseWait(false);
		
		// Report transaction to Game Analytics
		GameAnalytics.NewBusinessEvent("USD", 199, _currentPurchaseItemType.ToString(), _purchasableItems.Find(item => item.type == _currentPurchaseItemType).id, LoaderManager.Instance.FirstBoot ? "MainMenu" : "GameOver");

	}

    /// <summary>
    /// Item List initialization
    /// </summary>
    void InitItemList() 
	{
        _purchasableItems.Add(new Item("com.brinonor.cuberule.removeads", ItemType.RemoveAds));
    }
}
