using UnityEngine;
using UnityEngine.Purchasing;
using System;
using System.Collections.Generic;

/// <summary>
/// Sets up Unity Purchasing and keeps objectGame's list of owned in-app items in step with the
/// store.
/// </summary>
public class ObjectPurchaseManager : MonoBehaviour, IStoreListener
{
  	/// <summary>
  	/// Static, so a later instance's Start sees an existing controller and skips initializing
  	/// again.
  	/// </summary>
  	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

	private gameManagerScript objectGame;

	private void Start()
	{
		objectGame = gameManagerScript.objectGame;

		// If we haven't set up the Unity Purchasing reference
		if (m_StoreController == null)
		{
			// Begin to configure our connection to Purchasing
			InitializePurchasing();
		}
	}

	public void InitializePurchasing()
	{
		// If we have already connected to Purchasing ...
		if (IsInitialized())
		{
			// ... we are done here.
			return;
		}

		// Create a builder, first passing in a suite of Unity provided stores.
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Add a product to sell / restore by way of its identifier, associating the general identifier
		// with its store-specific identifiers.
		for(int i=0; i<ObjectIapPurchasableItemType.values.Length; i++){
			// Null entries in values are skipped. Every item is registered as non-consumable, so
			// its receipt stays and ownership can be rebuilt.
			if(ObjectIapPurchasableItemType.values[i] == null){
				continue;
			}
			builder.AddProduct(ObjectIapPurchasableItemType.values[i].name, ProductType.NonConsumable);
		}

		// Kick off the remainder of the set-up with an asynchrounous call, passing the configuration and this class' instance.
		// Expect a response either in OnInitialized or OnInitializeFailed.
		UnityPurchasing.Initialize(this, builder);
	}


	private bool IsInitialized()
	{
		// Only say we are initialized if both the Purchasing references are set.
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}


	public void BuyProduct(ObjectIapPurchasableItemType prod)
	{
		// The item's name is used as the store product id.
		String id = prod.name;

		BuyProductID(id);
	}

	private void BuyProductID(string productId)
	{
		// If Purchasing has been initialized ...
		if (IsInitialized())
		{
			// ... look up the Product reference with the general product identifier and the Purchasing
			// system's products collection.
			Product product = m_StoreController.products.WithID(productId);

			// If the look up found a product for this device's store and that product is ready to be sold ...
			if (product != null && product.availableToPurchase)
			{
				// Purchase diagnostics are logged only in debug builds.
				if (Debug.isDebugBuild)
				{
					Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				}
				// Buy the product, expecting a response either through ProcessPurchase or OnPurchaseFailed
				m_StoreController.InitiatePurchase(product);
			}
			// Otherwise ...
			else
			{
				// ... report the product look-up failure situation
				if (Debug.isDebugBuild)
				{
					Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				}
			}
		}
		// Otherwise ...
		else
		{
			// ... report the fact Purchasing has not succeeded initializing yet. Consider waiting longer or
			// retrying initiailization.
			if (Debug.isDebugBuild)
			{
				Debug.Log("BuyProductID FAIL. Not initialized.");
			}
		}
	}


	// Restore purchases previously made by this customer. Some platforms automatically restore purchases, like Google. 
	// Apple currently requires explicit purchase restoration for IAP, conditionally displaying a password prompt.
	public void RestorePurchases()
	{
		// If Purchasing has not yet been set up ...
		if (!IsInitialized())
		{
			// ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
			if (Debug.isDebugBuild)
			{
				Debug.Log("RestorePurchases FAIL. Not initialized.");
			}
			return;
		}

		// If we are running on a Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			if (Debug.isDebugBuild)
			{
				Debug.Log("RestorePurchases started ...");
			}

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) =>
			{
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.
				if(Debug.isDebugBuild)
				{
					Debug.Log("RestorePurchases continuing: " + result +
					". If no further messages, no purchases available to restore.");
				}
			});
		}
		// Otherwise ...
		else
		{
			// We are not running on an Apple device. No work is necessary to restore purchases.
			if (Debug.isDebugBuild)
			{
				Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
			}
		}
	}

	private void Update()
	{
	}

	//  
	// --- IStoreListener
	//
	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		if (Debug.isDebugBuild)
			{Debug.Log("OnInitialized: PASS");}

		// Purchasing has succeeded initializing. Collect our Purchasing references.
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		// Rebuilds ownership from receipts: a product counts as owned only if the store reports a
		// receipt for it.
		List<ObjectIapPurchasableItemType> ownedItens = new List<ObjectIapPurchasableItemType>();
		for(int i=0; i<ObjectIapPurchasableItemType.values.Length; i++){
			string prodId = ObjectIapPurchasableItemType.values[i].name;
			if(prodId == null){
				continue;
			}

			Product ownedProduct = controller.products.WithID(prodId);
			if(ownedProduct==null || !ownedProduct.hasReceipt){
				continue;
			}

			ownedItens.Add(ObjectIapPurchasableItemType.values[i]);
		}

		// Replaces objectGame's owned list with the set found here.
		objectGame.SetOwnedIapItens(ownedItens);
	}


	public void OnInitializeFailed(InitializationFailureReason error)
	{
		// Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.

		if (Debug.isDebugBuild){
			Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
		}
	}


	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{
		if (Debug.isDebugBuild)
		{
			Debug.Log("ProcessPurchase: " + args.purchasedProduct.definition.id);
		}

		AddOwnedItemIfApplicable(args.purchasedProduct.definition.id);

		// The item is recorded as owned before Complete is returned, which tells the store the
		// purchase is finished.
		return PurchaseProcessingResult.Complete;
	}

	private void AddOwnedItemIfApplicable(string prodId){
		List<ObjectIapPurchasableItemType> ownedItens = objectGame.getOwnedIaps();
		
		ObjectIapPurchasableItemType owned = ObjectIapPurchasableItemType.fromName(prodId);

		// Repeated purchase events, such as restores, do not add the same item twice.
		if(ownedItens.Contains(owned)){
			if (Debug.isDebugBuild)
			{
				Debug.Log("AddOwnedItemIfApplicable Error: Already has de iap item");
			}
			return;
		}

		ownedItens.Add(owned);
		
		objectGame.SetOwnedIapItens(ownedItens);
	}


	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		// A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
		// this reason with the user to guide their troubleshooting actions.
		if (Debug.isDebugBuild)
		{
			Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
				product.definition.storeSpecificId, failureReason));
		}

		// A duplicate transaction means the item was already bought, so it is still granted
		// locally.
		if(failureReason == PurchaseFailureReason.DuplicateTransaction){
			AddOwnedItemIfApplicable(product.definition.id);
		}
	}
}
