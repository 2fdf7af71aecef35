/*
 * Wraps Unity IAP for a single non-consumable no-ads product. Start initializes purchasing, the
 * store listener callbacks keep the controller in static fields, and static events tell the UI
 * when the store is ready or the product was bought. Because the controller is static, later
 * Purchaser instances skip initialization, and NoAdsIsBought works from any class.
 */
using System;
using UnityEngine;

using UnityEngine.Purchasing;
using UnityEngine.Analytics;

public class Purchaser : MonoBehaviour , IStoreListener
{
	#region Delegate

	public delegate void PurchaserAction();

	public static event PurchaserAction OnStoreInitialized;
	public static event PurchaserAction OnNoAdsPurchased;
	public static event PurchaserAction OnPurchaseTest;

	#endregion

	// PRODUCT IDS
	public static string NO_ADS_ID = "no_ads_product";
	
	/// <summary>
	/// Set only in OnInitialized; it stays null until the store has initialized.
	/// </summary>
	private static IStoreController m_StoreController;
	
	private static IExtensionProvider m_StoreExtensionProvider;

	void Start (){
		if (m_StoreController == null)
			InitializePurchasing ();
	}

	public void InitializePurchasing() 
	{
		if (IsInitialized())
			return;
		
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		// Register products
		builder.AddProduct(NO_ADS_ID, ProductType.NonConsumable);
		
		UnityPurchasing.Initialize(this, builder);
	}
	
	
	private bool IsInitialized (){
		return m_StoreController != null && m_StoreExtensionProvider != null;
	}

	/// <summary>
	/// Ownership is read from the product receipt. Before initialization, or when the product is
	/// unknown, the answer is false, so callers should check again on OnStoreInitialized.
	/// </summary>
	public static bool NoAdsIsBought () {
		if(m_StoreController != null) {
			Product product = m_StoreController.products.WithID(NO_ADS_ID);
			if (product != null && product.hasReceipt)
				return true;
		}
		return false;
	}
	
	public void BuyNoAds() {
		BuyProductID(NO_ADS_ID);
	}
	
	/// <summary>
	/// Only starts a purchase. The result arrives later through ProcessPurchase on success or
	/// OnPurchaseFailed on failure.
	/// </summary>
	private void BuyProductID(string productId) {
		if (IsInitialized()) {
			Product product = m_StoreController.products.WithID(productId);
			
			if (product != null && product.availableToPurchase) {
				Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
				m_StoreController.InitiatePurchase(product);
			}else
				Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
		}else
			Debug.Log("BuyProductID FAIL. Not initialized.");
	}

	public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
		Debug.Log("OnInitialized: PASS");
		
		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;
		
		if (OnStoreInitialized != null)
			OnStoreInitialized.Invoke ();
	}

	public void OnInitializeFailed (InitializationFailureReason error) {
		Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
	}

	public void OnPurchaseFailed (Product product, PurchaseFailureReason failureReason) {
		// The failure reason is also sent to Analytics as a custom event.
		Analytics.CustomEvent("PurchaseFailureReason", new System.Collections.Generic.Dictionary<string, object>
		{
			{ "failure", failureReason.ToString() }
		});
		Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
	}

	/// <summary>
	/// Returns Complete for both recognized and unrecognized products, telling Unity IAP the
	/// purchase is finished. Ad removal itself is derived from the receipt in NoAdsIsBought.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		
		if (String.Equals(args.purchasedProduct.definition.id, NO_ADS_ID, StringComparison.Ordinal)) {
			Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
			if (OnNoAdsPurchased != null)
				OnNoAdsPurchased ();
		} else 
			Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
		
		return PurchaseProcessingResult.Complete;
	}
}
