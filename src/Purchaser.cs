using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

public class Purchaser : MonoBehaviour, IStoreListener
{

    private IStoreController m_Controller;
    private IExtensionProvider m_StoreExtensionProvider;
    public List<string> DayPrices;

	/// <summary>
	/// An index here is the id passed to DoIapPurchase. It also indexes payCashs and DayPrices, so
	/// all three must keep the same order and length.
	/// </summary>
	private string[] payIDs = new string[]
    {
         "100gem",
         "200gem",
         "650gem",
         "1500gem",
         "3500gem",
         "10000gem",

		 "gift1",
		 "gift2",
		 "gift3",

         "noads",
    };

	private int[] payCashs = new int[]{ 6, 12, 30, 68, 98, 198, 198, 328, 648, 18 };


	private Action<int> payAtion;
	private CrossPlatformValidator validator;

    void Awake()
    {
        DayPrices = new List<string>();

        var module = StandardPurchasingModule.Instance();
        var builder = ConfigurationBuilder.Instance(module);

        for (int i = 0; i < payIDs.Length; i++)
        {
            // Every product, including noads, is registered as Consumable.
            builder.AddProduct(payIDs[i], ProductType.Consumable);
        }

        // Initialization is asynchronous, and OnInitialized or OnInitializeFailed is called later.
        UnityPurchasing.Initialize(this, builder);
    }

    void Update()
    {

    }

    //
    //  IAP SDK
    //

    /// <summary>
    /// Unity IAP系统完成初始化后会调用本方法,当所有可选的产品ID，在Unity IAP系统中都处于可购买状态时调用本方法
    /// </summary>
    /// <param name="controller">这是一个侦听用户产品交易事件的方法</param>
    /// <param name="extensions">这是一个特殊平台相关的方法集合，Android里这个 </param>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
        m_StoreExtensionProvider = extensions;

        var apple = extensions.GetExtension<IAppleExtensions>();
        // On iOS and tvOS we can get callback when products that cannot be completed directly by your app.
        // Note that these purchases may be initiated by you, on another device, and even some time ago (long-running transactions).
        apple.RegisterPurchaseDeferredListener(OnDeferred);

        // DayPrices is filled in payIDs order, so DayPrices[i] is the localized price of
        // payIDs[i]. It stays empty until initialization succeeds.
        for (int i = 0; i < payIDs.Length; i++)
        {
            var product = m_Controller.products.WithID(payIDs[i]);
            string pstr = product.metadata.localizedPriceString;
            DayPrices.Add(pstr);
        }
    }

    /// <summary>
    /// 当Unity IAP系统完成初始化失败，调用本方法
    /// </summary>
    /// <param name="error">初始化失败的原因</param>
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                // Ask the user if billing is disabled in device settings.
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                // Developer configuration error; check product metadata.
                Debug.Log("No products available for purchase!");
                break;
        }
    }


    //
    //  IAP Action
    //
    public void DoIapPurchase(int id, Action<int> ation)
    {
        // Only one callback is kept. Starting a second purchase before the first finishes sends
        // every later result to the newer callback.
        payAtion = ation;

        if (m_Controller != null)
        {
            // id must be a valid index into payIDs, otherwise indexing throws
            // IndexOutOfRangeException.
            Product product = m_Controller.products.WithID(payIDs[id]);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log(">>>>>>>>>>start pay");
                m_Controller.InitiatePurchase(product);

                // The analytics pay event is recorded when the purchase starts, not when it
                // completes, using payCashs[id].
                Umeng.GA.Pay(payCashs[id], Umeng.GA.PaySource.Source10, 1d);
            }
            else
            {
                Debug.Log(">>>>>>>>>>fail 1");

                // The callback receives 0 for failure and 1 for success.
                payAtion(0);
            }

        }
        else
        {
            Debug.Log(">>>>>>>>>>fail 2  m_Controller = null");
            payAtion(0);
           
        }
    }

    /// <summary>
    /// 方法通知用户的消费品已经被购买验证过，如果你在这里不更新应用的状态，
    /// 那么Unity IAP将通知到平台储存，所有交易将不再可用，此方法符合CPIProducts 的` billingResult == 0`.
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);
        Debug.Log("Receipt: " + e.purchasedProduct.receipt);
        // Success is reported to the stored callback for any product without looking at its id or
        // receipt. Complete tells the store the transaction is finished.
        payAtion(1);

        return PurchaseProcessingResult.Complete;
    }

    /// <summary>
    /// Unity IAP系统调用此方法指示购买过程中失败，此方法符合CPIProducts`binllingResult !=0 || null == receipt`.
    /// </summary>
    /// <param name="product"></param>
    /// <param name="reason"></param>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Debug.Log("purchase failed of reason : "+reason.ToString());
        payAtion(0);
    }

    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }


    //
    //  CallBack
    //

    public void RestorePurchases(Action cb)
    {
        // If Purchasing has not yet been set up ...
        if (!IsInitialized())
        {
            // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // If we are running on an Apple device ... 
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            // Fetch the Apple store-specific subsystem.
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
            // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result +
                    ". If no further messages, no purchases available to restore.");
                if (result)
                {
                    // cb runs only when the restore succeeds. It does not run on failure or on
                    // other platforms.
                    if (cb != null) cb();
                }
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    // 返回 store controller 是否已经初始化(赋值了)
    private bool IsInitialized()
    {
        // Both fields are set together in OnInitialized.
        return m_Controller != null && m_StoreExtensionProvider != null;
    }
}
