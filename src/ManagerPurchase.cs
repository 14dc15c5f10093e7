using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#if UNITY_ANDROID || UNITY_IPHONE || UNITY_WEBPLAYER
using UnityEngine.Purchasing;

public class ManagerPurchase : MonoBehaviour, IStoreListener
{
	static ManagerPurchase instance = null;

	public static ManagerPurchase Instance { get { return instance; } }

	static bool _isConnected = false;

	public List< DataProduct > arrayProducts;

	bool _inProcess = false;

	public bool testing = false;

	static IStoreController m_StoreController;     // The Unity Purchasing system.
	static IExtensionProvider m_StoreExtensionProvider;     // The store-specific Purchasing subsystems.

	System.Action CallBack_OnInitialized = null;
	System.Action< InitializationFailureReason > CallBack_OnInitializeFailed = null;

	System.Action< DataProduct > CallBack_ProcessPurchase = null;
	System.Action< DataProduct, PurchaseFailureReason > CallBack_OnPurchaseFailed = null;

	System.Action< bool > CallBack_Restored  = null;

	// Use this for initialization
	void Awake () 
	{
		if( instance != null && instance != this ) 
		{
			Destroy(this.gameObject);
		}
		instance = this;

		InitializeProducts ();
	}

	public IEnumerator SetCallbacks( System.Action CallBack_OnInitialized, System.Action< InitializationFailureReason > CallBack_OnInitializeFailed, System.Action< DataProduct > CallBack_ProcessPurchase, System.Action< DataProduct, PurchaseFailureReason > CallBack_OnPurchaseFailed, System.Action< bool > CallBack_Restored )
	{
		this.CallBack_OnInitialized = CallBack_OnInitialized;
		this.CallBack_OnInitializeFailed = CallBack_OnInitializeFailed;

		this.CallBack_ProcessPurchase = CallBack_ProcessPurchase;
		this.CallBack_OnPurchaseFailed = CallBack_OnPurchaseFailed;

		this.CallBack_Restored = CallBack_Restored;

		if( m_StoreController != null && this.CallBack_OnInitialized != null )
		{
			this.CallBack_OnInitialized.Invoke();
		}

		yield return null;
	}

	public void InitializeProducts() 
	{
		if( _inProcess == true ) 
		{ 
			return; 
		}; 

		if( m_StoreController != null )
		{
			return;
		}

		_inProcess = true;

		arrayProducts = new List<DataProduct>();

		if (Application.isEditor || instance.testing == true)
		{
			instance.OnInitializedFake();

			return;
		}

		if (IsInitialized() == true)
		{
			return;
		}

		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		System.Array arrayValues = System.Enum.GetValues(typeof(PRODUCT));
		for (int i = 0; i < arrayValues.Length; i++) 
		{
			PRODUCT trCurrentProduct = (PRODUCT)arrayValues.GetValue(i);

			DataProduct nDataProduct = DataProduct.Create(trCurrentProduct);
			arrayProducts.Add(nDataProduct);

			string inAppID = ProductEnum.GetProduct(trCurrentProduct).InAppID;
			builder.AddProduct(inAppID, ProductTypeConvertor(ProductEnum.GetProduct(trCurrentProduct).ProductType));
		}

		UnityPurchasing.Initialize(this, builder);
	}

	ProductType ProductTypeConvertor(ProductType_InApp productType)
	{
		switch (productType)
		{
		case ProductType_InApp.Consumable:
			{
				return ProductType.Consumable;
			}

		case ProductType_InApp.NonConsumable:
			{
				return ProductType.NonConsumable;
			}

		default:
			{
				return ProductType.Subscription;
			}

		}
	}

	bool IsInitialized()
	{
		return (m_StoreController != null && m_StoreExtensionProvider != null);
	}

	public static void BuyProduct( PRODUCT product ) 
	{
		if (instance == null)
		{
			return;
		}

		DataProduct nDataProduct = instance.GetDataProductByProduct(product);

		if (Application.isEditor || instance.testing == true)
		{
			nDataProduct.Earn();

			if (nDataProduct.product == PRODUCT.REMOVEADS || nDataProduct.product == PRODUCT.BUYALL)
			{
				ManagerAds.RemoveBanner();
			}

			if (instance.CallBack_ProcessPurchase != null)
			{
				instance.CallBack_ProcessPurchase.Invoke(nDataProduct);
			}

			return;
		}

		Logger1.AddMessage("product = " + product.ToString());

		if (Instance.IsInitialized()) 
		{
			string inAppID = ProductEnum.GetProduct(product).InAppID;
			Product p = m_StoreController.products.WithID(inAppID);

			if (p != null && p.availableToPurchase) {
				Logger1.AddMessage("InApID Reseived = " + p.definition.id);
				m_StoreController.InitiatePurchase(p);
			} else {
				Logger1.AddMessage("PurchaseFailureReason.ProductUnavailable");

				if (Instance.CallBack_OnPurchaseFailed != null)
				{
					Instance.CallBack_OnPurchaseFailed.Invoke(null, PurchaseFailureReason.ProductUnavailable);
				}
			}

		} else {
			Logger1.AddMessage("PurchaseFailureReason.Unknown");

			if (Instance.CallBack_OnPurchaseFailed != null)
			{
				Instance.CallBack_OnPurchaseFailed.Invoke(null, PurchaseFailureReason.Unknown);
			}
		}
	}

	public static void RestorePurchases()
	{
		if (instance == null)
		{
			return;
		}

		if ( Instance.IsInitialized() == false ) 
		{
			if (Instance.CallBack_Restored != null)
			{
				Instance.CallBack_Restored.Invoke(false);
			}

			Debug.Log("RestorePurchases FAIL. Not initialized.");

			return;
		}

		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer || 
			Application.platform == RuntimePlatform.OSXPlayer)
		{
			// ... begin restoring purchases
			Debug.Log("RestorePurchases started ...");

			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
			apple.RestoreTransactions((result) => {
				// The first phase of restoration. If no more responses are received on ProcessPurchase then 
				// no purchases are available to be restored.

				if (Instance.CallBack_Restored != null)
				{
					Instance.CallBack_Restored.Invoke(result);
				}


				Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
			});
		}
		else 
		{
			if (Instance.CallBack_Restored != null)
			{
				Instance.CallBack_Restored.Invoke(false);
			}

			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}

	//  
	// --- IStoreListener
	//

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		Product[] products = controller.products.all;

		for (int j = 0; j < arrayProducts.Count; j++) {
			for (int i = 0; i < products.Length; i++) {
				if (ProductEnum.GetProduct (arrayProducts[j].product).InAppID == products [i].definition.id) {
					arrayProducts[j].SetData (products [i].metadata.localizedTitle, products [i].metadata.isoCurrencyCode + " " + products [i].metadata.localizedPrice.ToString(), products [i].receipt, products [i].metadata.isoCurrencyCode, (float)products [i].metadata.localizedPrice);

					break;
				}
			}
		}

		Debug.Log("OnInitialized: PASS");

		m_StoreController = controller;
		m_StoreExtensionProvider = extensions;

		_isConnected = true;

		_inProcess = false;

		if (CallBack_OnInitialized != null)
		{
			CallBack_OnInitialized.Invoke ();
		}
	}

	public static bool IsConnected { get { return _isConnected; } }

	public void OnInitializedFake()
	{
		for (int j = 0; j < arrayProducts.Count; j++) {
			arrayProducts[j].SetData ("Name - " + j, "1.01$", "------", string.Empty, 0.0f);
		}

		Debug.Log("OnInitialized: PASS");

		if (CallBack_OnInitialized != null)
		{
			CallBack_OnInitialized.Invoke ();
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{
		_inProcess = false;

		if (CallBack_OnInitializeFailed != null)
		{
			CallBack_OnInitializeFailed.Invoke (error);
		}
	}

	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
	{

		DataProduct nDataProduct = instance.GetDataProductByInAppID(args.purchasedProduct.definition.id);

		if (args.purchasedProduct != null) {
			nDataProduct.Earn();

			if (nDataProduct.product == PRODUCT.REMOVEADS || nDataProduct.product == PRODUCT.BUYALL)
			{
				ManagerAds.RemoveBanner();
			}


			if (CallBack_ProcessPurchase != null)
			{
				CallBack_ProcessPurchase.Invoke (nDataProduct);
			}

		} 
		else 
		{
			if (CallBack_OnPurchaseFailed != null)
			{
				CallBack_OnPurchaseFailed.Invoke (nDataProduct, PurchaseFailureReason.ProductUnavailable);
			}
		}

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
	{
		if (CallBack_OnPurchaseFailed != null)
		{
			DataProduct nDataProduct = instance.GetDataProductByInAppID(product.definition.id);
					
			CallBack_OnPurchaseFailed.Invoke (nDataProduct, failureReason);
		}
	}

	public DataProduct GetDataProductByProduct( PRODUCT product )
	{
		for (int i = 0; i < arrayProducts.Count; i++) 
		{
			if( arrayProducts[i].product == product )
			{
				return arrayProducts[i];
			}
		}

		return null;
	}

	public DataProduct GetDataProductByInAppID( string inAppID )
	{
		for (int i = 0; i < arrayProducts.Count; i++) 
		{
			if( ProductEnum.GetProduct(arrayProducts[i].product).InAppID == inAppID )
			{
				return arrayProducts[i];
			}
		}

		return null;
	}
}
#endif
