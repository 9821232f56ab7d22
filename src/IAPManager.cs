/*
 * Wraps Unity IAP for four non-consumable products behind a lazily created singleton. Construction
 * starts store initialization, and OnInitialized later stores the controller and extensions in
 * static fields and caches product metadata. The can_Buy_* methods gate the Buy_* calls using both
 * the local account flags and store availability. Purchase results come back through
 * ProcessPurchase or OnPurchaseFailed, which record orders and fire the UnityEvents.
 * check_Order_Products rebuilds the account flags from store transaction IDs once the controller
 * exists, and state and message report the latest step for callers to poll.
 */
using UnityEngine;
using System.Collections.Generic; // 字典
using System;
using UnityEngine.Events;
using UnityEngine.Purchasing;

using UnityEngine.Purchasing.Extension;


// Deriving the Store Listener
public class IAPManager : IStoreListener {
	
	/// <summary>
	/// Backing field for Instance; it is created on first access.
	/// </summary>
	public static IAPManager m_Instance;

	// Unity IAP objects 
	private static IStoreController m_StoreController;          // The Unity Purchasing system.
	/// <summary>
	/// Static, so a new IAPManager sees the controller and extensions set by an earlier one.
	/// </summary>
	private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.


	/// <summary>
	/// Last step reached in init, buy or restore; callers read it rather than receiving return
	/// values.
	/// </summary>
	public IAPManager_STATE state ;
	/// <summary>
	/// Id passed to the most recent BuyProductID call, set even when that purchase cannot start.
	/// </summary>
	public string curBuyProduct ;
	public string message ;


	// 將要掛上的function
	public UnityEvent onBuy_ah2_1_cafe_ok = new UnityEvent();
	public UnityEvent onBuy_ah2_team_cafe_ok = new UnityEvent();
	public UnityEvent onBuy_ah2_like_game_ok = new UnityEvent();
	public UnityEvent onBuy_ah2_no_ads_ok = new UnityEvent();
	/// <summary>
	/// Receives the store-specific product id and a readable reason.
	/// </summary>
	public PurchaseFailure_UnityEvent OnBuy_Failed = new PurchaseFailure_UnityEvent(); 
	public UnityEvent onError = new UnityEvent();
	

	

	public static string PRODUCT_ID_AH2_1_CAFE = "ah2_1_cafe";
	public static string PRODUCT_ID_AH2_TEAM_CAFE = "ah2_team_cafe";
	public static string PRODUCT_ID_AH2_LIKE_GAME = "ah2_like_game";
	public static string PRODUCT_ID_AH2_NO_ADS = "ah2_no_ads";

	


	/// <summary>
	/// Filled only in OnInitialized, so it stays empty until the store is ready.
	/// </summary>
	public Dictionary<string, ProductMetadata> ProductDics ;


	public IAPManager() 
	{
		// When the static controller is already set, the whole block is skipped, and ProductDics,
		// message and state keep their defaults.
		if (m_StoreController == null)
		{
			ProductDics = new Dictionary<string, ProductMetadata>();
			this.message = string.Empty ;
			this.state = IAPManager_STATE.none ;
			this.InitializePurchasing();
		}
	}


	public static IAPManager Instance { get { return get_Instance_IAPManager() ; } }
	static IAPManager get_Instance_IAPManager()
	{
		if(m_Instance == null)
		{
			m_Instance = new IAPManager();
			// Initialization finishes through the OnInitialized callback, so this check does
			// nothing unless the controller is already set.
			m_Instance.init();
		}
		return m_Instance;
	}

	void init()
	{
		check_Order_Products();
	}


	// ================================================


	
	public void InitializePurchasing() 
	{
		if (IsInitialized())
		{
			// Already initialized: only the state is refreshed and no second Initialize is
			// started.
			this.state = IAPManager_STATE.init_ok ;
			return;
		}
	
		this.state = IAPManager_STATE.init_start ;

		//   将产品添加到生产线内。
		var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

		builder.AddProduct(PRODUCT_ID_AH2_1_CAFE, ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_ID_AH2_TEAM_CAFE, ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_ID_AH2_LIKE_GAME, ProductType.NonConsumable);
		builder.AddProduct(PRODUCT_ID_AH2_NO_ADS, ProductType.NonConsumable);


		// Passes this object as the listener, so OnInitialized or OnInitializeFailed is called on
		// it later.
		UnityPurchasing.Initialize(this, builder);
	}
	

	/// <summary>
	/// Both references are set together in OnInitialized, so they are either both set or both null.
	/// </summary>
	private bool IsInitialized() { return m_StoreController != null && m_StoreExtensionProvider != null; }



	// ================================================
	// ================================================


	public bool can_Buy_1_Cafe()
	{
		// A recorded purchase blocks a rebuy before the store is asked.
		if(GlobalSetting.core.account.buy_1_cafe > 0)
		{
			return false;
		}
		return this.canBuyProductID(IAPManager.PRODUCT_ID_AH2_1_CAFE);
	}
	
	public bool can_Buy_Team_Cafe()
	{
		if(GlobalSetting.core.account.buy_team_cafe > 0)
		{
			return false;
		}
		return this.canBuyProductID(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
	}
	
	public bool can_Buy_Like_Game()
	{
		if(GlobalSetting.core.account.buy_like_game > 0)
		{
			return false;
		}
		return this.canBuyProductID(IAPManager.PRODUCT_ID_AH2_LIKE_GAME);
	}

	
	
	public bool can_Buy_no_Ads()
	{
		// Owning any of the four products blocks the no-ads purchase as well.
		if(GlobalSetting.core.account.buy_1_cafe > 0)
		{
			return false;
		}
		if(GlobalSetting.core.account.buy_team_cafe > 0)
		{
			return false;
		}
		if(GlobalSetting.core.account.buy_like_game > 0)
		{
			return false;
		}
		if(GlobalSetting.core.account.buy_no_ads > 0)
		{
			return false;
		}
		return this.canBuyProductID(IAPManager.PRODUCT_ID_AH2_NO_ADS);
	}

	
	
	// ================================================
	
	public void check_Order_Products()
	{
		
		if(this.IsInitialized())
		{
			// Clears all orders before re-adding one per product that has a transaction ID, so
			// repeated calls do not stack entries.
			GlobalSetting.core.account_Orders.clean();
			
			check_transaction_Buy_1_Cafe(); 
			check_transaction_Buy_Team_Cafe(); 
			check_transaction_Buy_Like_Game(); 
			check_transaction_Buy_no_Ads(); 
		}
	}
	
	
	
	private void check_transaction_Buy_1_Cafe()
	{
		Product product = m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_1_CAFE);
		// The store's transaction ID is the source of truth: with one the flag is raised to at
		// least 1, without one it is reset to 0.
		if(product!=null && product.transactionID != null )
		{
			GlobalSetting.core.newOrder(product.transactionID, IAPManager.PRODUCT_ID_AH2_1_CAFE);
			if(GlobalSetting.core.account.buy_1_cafe < 1)
				GlobalSetting.core.account.buy_1_cafe = 1;
		}else{ 
			GlobalSetting.core.account.buy_1_cafe = 0;
		}
	}
	
	private void check_transaction_Buy_Team_Cafe()
	{
		Product product = m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
		if(product!=null && product.transactionID != null )
		{
			GlobalSetting.core.newOrder(product.transactionID, IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
			if(GlobalSetting.core.account.buy_team_cafe < 1)
				GlobalSetting.core.account.buy_team_cafe = 1;
		}else{
			GlobalSetting.core.account.buy_team_cafe = 0;
		}
	}
	
	private void check_transaction_Buy_Like_Game()
	{
		Product product = m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_LIKE_GAME);
		if(product!=null && product.transactionID != null )
		{
			GlobalSetting.core.newOrder(product.transactionID, IAPManager.PRODUCT_ID_AH2_LIKE_GAME);
			if(GlobalSetting.core.account.buy_like_game < 1)
				GlobalSetting.core.account.buy_like_game = 1;
		}else{
			GlobalSetting.core.account.buy_like_game = 0;
		}
	}
	
	private void check_transaction_Buy_no_Ads()
	{
		Product product = m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_NO_ADS);
		if(product!=null && product.transactionID != null )
		{
			GlobalSetting.core.newOrder(product.transactionID, IAPManager.PRODUCT_ID_AH2_NO_ADS);
			if(GlobalSetting.core.account.buy_no_ads < 1)
				GlobalSetting.core.account.buy_no_ads = 1;
		}else{
			GlobalSetting.core.account.buy_no_ads = 0;
		}
	}

	
	// ================================================
	
	
	public void Buy_1_Cafe() 
	{
		// Each Buy_* call goes through its can_Buy_* check, so owned or unavailable products never
		// reach BuyProductID.
		if (this.can_Buy_1_Cafe() == false) { return; }
		this.BuyProductID(IAPManager.PRODUCT_ID_AH2_1_CAFE);
	}

	public void Buy_Team_Cafe() 
	{
		if (this.can_Buy_Team_Cafe() == false) { return; }
		this.BuyProductID(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE);
	}

	public void Buy_Like_Game() 
	{
		if (this.can_Buy_Like_Game() == false) { return; }
		this.BuyProductID(IAPManager.PRODUCT_ID_AH2_LIKE_GAME);
	}

	public void Buy_no_Ads() 
	{
		if (this.can_Buy_no_Ads() == false) { return; }
		this.BuyProductID(IAPManager.PRODUCT_ID_AH2_NO_ADS);
	}
	
	
	// ================================================
	
	
	public string[] DSP_PRODUCT_ID_AH2_1_CAFE() { return getProductDsp(IAPManager.PRODUCT_ID_AH2_1_CAFE); }
	/// <summary>
	/// Each DSP_* call returns getProductDsp's five strings, or null before the metadata is cached.
	/// </summary>
	public string[] DSP_PRODUCT_ID_AH2_TEAM_CAFE() { return getProductDsp(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE); }
	public string[] DSP_PRODUCT_ID_AH2_LIKE_GAME() { return getProductDsp(IAPManager.PRODUCT_ID_AH2_LIKE_GAME); }
	public string[] DSP_PRODUCT_ID_AH2_NO_ADS() { return getProductDsp(IAPManager.PRODUCT_ID_AH2_NO_ADS); }
	
	
	
	public ProductMetadata GetProductData(string productId)
	{
		ProductMetadata product = null;
		
		if (this.IsInitialized()) {
			// The indexer throws KeyNotFoundException for an id that is not one of the four cached
			// products.
			product = this.ProductDics[productId] ;
		}
		
		// Null when the store has not initialized yet.
		return product ;
	}
	
	
	
	// ================================================
	// ================================================
	// ================================================
	
	
	// 是否可容購買
	private bool canBuyProductID(string productId)
	{
		bool b = false;
		// 如果建立成功
		if (this.IsInitialized()) {
			
			// 尋找product
			Product product = m_StoreController.products.WithID(productId);
			
			// Missing products and products the store marks unavailable both give false.
			if (product != null && product.availableToPurchase) 
				b = true;
		}
		
		return b;
		
	}
	
	// 購買商品 datamember      
	private void BuyProductID(string productId) {
		// State and curBuyProduct are set before any checks, so a failed attempt still shows which
		// product was tried.
		message = "buy : " + productId ;
		this.state = IAPManager_STATE.buy_start ;
		this.curBuyProduct = productId ;

		if (this.IsInitialized()) {
			// ... look up the product and ensure it's purchasable:
			Product product = m_StoreController.products.WithID(productId);
			
			// If the look up found a product for this device's store and that product is ready to be sold ... 
			if (product != null && product.availableToPurchase) {
				// The purchase runs asynchronously and ends in ProcessPurchase or
				// OnPurchaseFailed.
				message = string.Format("購買商品_asychronously: '{0}", product.definition.id);

				// asynchronously.
				// Notice how we use the general product identifier in spite of this ID being store-specific.
				m_StoreController.InitiatePurchase(product);

			}else{
				message = "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase" + productId ;
				// Store ready but product missing or unavailable.
				this.state = IAPManager_STATE.buy_fail ;
			}
		}
		else
		{
			message = "(" + productId + ")BuyProductID FAIL. Not initialized.";
			// Store not initialized yet, so no purchase is attempted.
			this.state = IAPManager_STATE.init_none ;
		}
	}
	


	
	public void RestorePurchases()
	{
		if (this.IsInitialized() == false)
		{
			message = "RestorePurchases FAIL. Not initialized.";
			Debug.Log(message);
			this.state = IAPManager_STATE.init_none ;
			return;
		}
		
		// If we are running on an Apple device ... 
		if (Application.platform == RuntimePlatform.IPhonePlayer ||
		    Application.platform == RuntimePlatform.OSXPlayer)
		{
			Debug.Log("RestorePurchases started ...");
			
			// Fetch the Apple store-specific subsystem.
			var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();


			// 檢查自定義的al 是否為null
			if (al == null)
				al = ((result) =>
				{
					// The first phase of restoration. If no more responses are received on ProcessPurchase then 
					// no purchases are available to be restored.
					Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
				});

			// Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
			// the Action<bool> onTransactionsRestored iOS StoreKit method.
			// 開始進行恢復訂購的不同步處理。 預期在 
			// the Action<bool> onTransactionsRestored 回應確認 / iOS StoreKit method
			apple.RestoreTransactions(al);

		}
		else {
			// Only iPhone and macOS players restore; other platforms just log.
			Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
		}
	}
	/// <summary>
	/// Shared restore callback, created on the first RestorePurchases call on an Apple platform.
	/// </summary>
	static Action<bool> al ;

	//  
	// --- IStoreListener
	//
	

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
		
		// Purchasing has succeeded initializing. Collect our Purchasing references.
		message = "OnInitialized: PASS";
		
		// Overall Purchasing system, configured with products for this application.
		m_StoreController = controller;
		// Store specific subsystem, for accessing device-specific store features.
		m_StoreExtensionProvider = extensions; //  store-specific - TransactionLog state <- True/包含 (唯讀)
		
		// Dictionary.Add throws if the key already exists, so the cache expects a single
		// OnInitialized per instance.
		ProductDics.Add(IAPManager.PRODUCT_ID_AH2_1_CAFE, m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_1_CAFE).metadata ) ;
		ProductDics.Add(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE, m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_TEAM_CAFE).metadata ) ;
		ProductDics.Add(IAPManager.PRODUCT_ID_AH2_LIKE_GAME, m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_LIKE_GAME).metadata ) ;
		ProductDics.Add(IAPManager.PRODUCT_ID_AH2_NO_ADS, m_StoreController.products.WithID(IAPManager.PRODUCT_ID_AH2_NO_ADS).metadata ) ;


		dumpProducts();
		// init_ok is set only after the cache is filled, so a caller that sees it can read product
		// data.
		this.state = IAPManager_STATE.init_ok ;
		
	}


	
	


    private string[] getProductDsp(string ProductID){
        ProductMetadata product_data = null ;
		// TryGetValue avoids the exception that the indexer in GetProductData would throw for an
		// unknown id.
		this.ProductDics.TryGetValue(ProductID, out product_data) ;
		string[] items = null;
        if(product_data == null) 
		{
			return items;
		}

        // Order of entries: 0 price text, 1 description, 2 ISO currency code, 3 numeric price, 4
        // title.
        items = new string[5];
        items[0] = product_data.localizedPriceString; // "TWD $6"
        items[1] = product_data.localizedDescription; // 描述 - 驗證可用
        items[2] = product_data.isoCurrencyCode; // "TWD"
        items[3] = product_data.localizedPrice.ToString(); // "6"

        items[4] = product_data.localizedTitle;
         
        return items;
    }
    
    
    private void dumpProducts(  ) {
        foreach(KeyValuePair<string, ProductMetadata> kv in ProductDics){
        }
    }
    
	// 連線或載入時的自訂訊息值
    public void OnInitializeFailed(InitializationFailureReason error){	state = IAPManager_STATE.init_fail ;
        // Purchasing set-up has not succeeded. Check error for reason. Consider sharing this reason with the user.
		message = "OnInitializeFailed InitializationFailureReason:" + error ; 
    }


	// ---------------------------------
	//  購買成功
	// ---------------------------------
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args) {
		
		// Ordinal comparison matches product ids exactly, with case counted.
		if(string.Equals(args.purchasedProduct.definition.id, IAPManager.PRODUCT_ID_AH2_1_CAFE, StringComparison.Ordinal))
		{
			message = "購買成功 ( PRODUCT_ID_AH2_1_CAFE ) ";
			this.state = IAPManager_STATE.buy_ok ;
			// Records the order and fires the event; the account buy_* flags are not changed here.
			GlobalSetting.core.newOrder(args.purchasedProduct.transactionID, IAPManager.PRODUCT_ID_AH2_1_CAFE); 
			this.onBuy_ah2_1_cafe_ok.Invoke();
		}
		else if(string.Equals(args.purchasedProduct.definition.id, IAPManager.PRODUCT_ID_AH2_TEAM_CAFE, StringComparison.Ordinal))
		{
			message = "購買成功 ( PRODUCT_ID_AH2_TEAM_CAFE ) ";
			this.state = IAPManager_STATE.buy_ok ;
			GlobalSetting.core.newOrder(args.purchasedProduct.transactionID, IAPManager.PRODUCT_ID_AH2_TEAM_CAFE); 
			this.onBuy_ah2_team_cafe_ok.Invoke();
		}
		else if(string.Equals(args.purchasedProduct.definition.id, IAPManager.PRODUCT_ID_AH2_LIKE_GAME, StringComparison.Ordinal))
		{
			message = "購買成功 ( PRODUCT_ID_AH2_LIKE_GAME ) ";
			this.state = IAPManager_STATE.buy_ok ;
			GlobalSetting.core.newOrder(args.purchasedProduct.transactionID, IAPManager.PRODUCT_ID_AH2_LIKE_GAME); 
			this.onBuy_ah2_like_game_ok.Invoke();
		}
		else if(string.Equals(args.purchasedProduct.definition.id, IAPManager.PRODUCT_ID_AH2_NO_ADS, StringComparison.Ordinal))
		{
			message = "購買成功 ( PRODUCT_ID_AH2_NO_ADS ) ";
			this.state = IAPManager_STATE.buy_ok ;
			GlobalSetting.core.newOrder(args.purchasedProduct.transactionID, IAPManager.PRODUCT_ID_AH2_NO_ADS); 
			this.onBuy_ah2_no_ads_ok.Invoke();
		}else{
			message = "購買失敗 ， 未知的商品代碼 ( " + args.purchasedProduct.definition.id + " ) " ;
			this.state = IAPManager_STATE.buy_fail_no_pproduct ;
			this.onError.Invoke();
		}
		
		// Complete is returned for every product, known or unknown.
		return PurchaseProcessingResult.Complete;
	}
	



	// ---------------------------------
	//  購買失敗
	// ---------------------------------
	public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason) 	{
        this.message = string.Format("OnPurchaseFailed: FAIL.  '{0}', Reason: {1}", product.definition.storeSpecificId, failureReason) ;
		this.state = IAPManager_STATE.buy_fail ;

		string msg = string.Empty; 
		switch (failureReason) {
		// Maps each failure reason to the text passed to OnBuy_Failed; a reason not listed leaves
		// msg empty.
		case PurchaseFailureReason.PurchasingUnavailable: 
			msg = "PurchasingUnavailable"; 
			break ;
		case PurchaseFailureReason.ExistingPurchasePending:
			msg = "ExistingPurchasePending";
			break ;
		case PurchaseFailureReason.ProductUnavailable:
			msg = "ProductUnavailable";
			break ;
		case PurchaseFailureReason.SignatureInvalid:
			msg = "SignatureInvalid";
			break ;
		case PurchaseFailureReason.UserCancelled:
			msg = "用戶取消購買";
			break ;
		case PurchaseFailureReason.PaymentDeclined:
			msg = "PaymentDeclined";
			break ;
		case PurchaseFailureReason.DuplicateTransaction:
			msg = "已經購買過，無法重複訂購!";
			// A duplicate means the store already holds the purchase, so orders and flags are
			// rebuilt from store data.
			this.check_Order_Products();
			break ;
		case PurchaseFailureReason.Unknown:
			msg = "Unknown";
			break ;
		}	
		
		// Listeners get the store-specific id, which may differ from the product ids used
		// elsewhere in this class.
		this.OnBuy_Failed.Invoke(product.definition.storeSpecificId, msg);
	}
}
