/*
 * Wraps Unity IAP for consumable products and links it to the game server. SingleTonInit reads
 * shop rows for one market, registers each iap_id as a consumable and starts UnityPurchasing. The
 * store callbacks then store the shared controller and report back through the public
 * OnInitialized, OnInitializeFailed and OnProcessPurchase delegates. A purchase begins with
 * IAPReady, which asks the server first and only then calls onPurchaseSelected to open the store
 * flow. After the store reports, PostProcessPurchase extracts the receipt and IAPDone sends it to
 * the server. storeController and sProductIds are static, so they are shared across components.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Analytics;
using Network;
using Network.Protocols;
using UnityEngine.UI;
using System.Collections.Generic;

public class IAPManager : MonoBehaviour, IStoreListener
{
	/// <summary>
	/// Only the first Awake sets this; later components leave the existing reference untouched.
	/// </summary>
	public static IAPManager instance = null;

    /// <summary>
    /// Null until the store's OnInitialized callback runs; every query and purchase method checks
    /// it, so calls made earlier yield false, an empty array or placeholder text.
    /// </summary>
    private static IStoreController storeController;

    /// <summary>
    /// IDs registered at initialization; onPurchaseSelected and ProcessPurchase act only on IDs
    /// found in this array.
    /// </summary>
    private static string[] sProductIds;

    public Action OnInitialized = null;
    public Action<string> OnInitializeFailed = null;
    public Action<bool, string> OnProcessPurchase = null;

    private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

    private void Destroy()
	{
        instance = null;
    }

    /// <summary>
    /// Does nothing once storeController is set.
    /// </summary>
    public void SingleTonInit()
    {
        if (storeController == null)
        {
            string market = "G";

            // The market match ignores case; a null table becomes an empty list, so initialization
            // still runs with zero products.
            List<Data_ShopInfo> shopTable = DataManager.Instance.GetDataTable<Data_ShopInfo>(x => { return x.app_market.Equals(market, StringComparison.OrdinalIgnoreCase); });
            if (shopTable == null)
            {
                shopTable = new List<Data_ShopInfo>();
            }

            List<string> iap_ids = new List<string>();
            shopTable.ForEach(x =>
            {
                iap_ids.Add(x.iap_id);
            });
            sProductIds = iap_ids.ToArray();

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
            for (int i = 0; i < sProductIds.Length; ++i)
            {
                // Each ID maps to itself under the Google Play store name, so the store SKU must
                // equal the table's iap_id.
                builder.AddProduct(sProductIds[i], ProductType.Consumable, new IDs()
                {
                    { sProductIds[i], GooglePlay.Name },
                });
            }
            // Asynchronous: the outcome arrives later through the listener methods below.
            UnityPurchasing.Initialize(this, builder);
        }
    }

    void IStoreListener.OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        if (OnInitialized != null)
        {
            OnInitialized();
        }
    }

    void IStoreListener.OnInitializeFailed(InitializationFailureReason error)
    {
        if (OnInitializeFailed != null)
        {
            string msg = "OnInitializeFailed : " + error;
            OnInitializeFailed(msg);
        }
    }

    /// <summary>
    /// Linear, case-sensitive match: "gem_100" against a registered "Gem_100" returns false without
    /// contacting the store. True means the purchase was started, not completed.
    /// </summary>
    public bool onPurchaseSelected(string id)
    {
        bool procceed = false;
        if (storeController != null)
        {
            for (int i = 0; i < sProductIds.Length; ++i)
            {
                string item = sProductIds[i];
                if (id.Equals(item))
                {
                    storeController.InitiatePurchase(item);
                    procceed = true;
                    break;
                }
            }
        }

        return procceed;
    }

    PurchaseProcessingResult IStoreListener.ProcessPurchase(PurchaseEventArgs e)
    {
        bool validPurchase = true;
        // Validate throws IAPSecurityException when the receipt fails checking against the tangle
        // data and this app's identifier.
        var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
        try
        {
            // On Google Play, result has a single product ID.
            // On Apple stores, receipts contain multiple products.
            var result = validator.Validate(e.purchasedProduct.receipt);
            for (int i = 0; i < result.Length; ++i)
            {
                // One analytics transaction per receipt entry, each using the purchased product's
                // price and currency.
                Analytics.Transaction(result[i].productID, e.purchasedProduct.metadata.localizedPrice, e.purchasedProduct.metadata.isoCurrencyCode, result[i].transactionID, null);
            }
        }
        catch (IAPSecurityException)
        {
            validPurchase = false;
        }

        if (validPurchase)
        {
            // The success callback fires once per entry in sProductIds equal to the purchased ID;
            // an unregistered ID fires no callback.
            ArrayUtil.ForEach(sProductIds, (x) =>
            {                
                if (x.Equals(e.purchasedProduct.definition.id) && OnProcessPurchase != null)
                {
                    OnProcessPurchase(true, e.purchasedProduct.definition.id);
                }
            });
        }
        else
        {
            // 보안 위반의 경우
            if (OnProcessPurchase != null)
            {
                OnProcessPurchase(false, "구매 실패 : 비정상 결제");
            }
        }
        // Complete is returned for valid and invalid receipts alike, so the store treats the
        // transaction as finished; server reporting is left to PostProcessPurchase.
        return PurchaseProcessingResult.Complete;
    }

    void IStoreListener.OnPurchaseFailed(Product i, PurchaseFailureReason error)
    {
        // User cancellations are dropped silently; any other reason is forwarded as a failure with
        // the reason appended.
        if (error != PurchaseFailureReason.UserCancelled)
        {
            string msg = "구매 실패 : " + error;
            if (OnProcessPurchase != null)
            {
                OnProcessPurchase(false, msg);
            }
        }
    }

    /// <summary>
    /// Server gate before the store purchase; result receives success or an error code string.
    /// </summary>
    public void IAPReady(string product_id, Action<bool, string> result)
    {
        P_IapReady.Req req = new P_IapReady.Req();
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        req.iap_id = product_id;
        NetInterfaceApi.instance.IapReady(req, (P_IapReady.ResCallback pRes) =>
        {
            if (pRes.result != ENET_ERRORCODE.OK)
            {
                if (result != null)
                {
                    // With EC_NEED_UPGRADE the result callback is not invoked; instead a popup
                    // opens the store page on confirm.
                    if(pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                    {
                        Popup.OneButton popup = new Popup.OneButton
                        {
                            Title = "UI_VersionUpdate ",
                            Message = "Sys_popup_versionUpdate",
                            Monetary = null,
                            FirstBtn_Txt = "UI_Confirm",
                        };
                        popup.Popup(ok =>
                        {
                            Application.OpenURL(@"https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                        });
                        PopupManager.Instance.Push(popup, true);
                    }
                    else
                    {
                        result(false, pRes.result.ToString());
                    }
                }
                return;
            }

            // Reached only after the server answered OK; false here means the store is not
            // initialized or the ID is unregistered.
            if (onPurchaseSelected(product_id))
            {
                string msg = "구매 진행중 : " + product_id;
                if (result != null)
                {
                    result(true, msg);
                }
            }
            else
            {
                string msg = "구매 실패 : 결제 기능 초기화 실패 : " + product_id;
                if (result != null)
                {
                    result(false, msg);
                }
            }
        });
    }

    /// <summary>
    /// Sends the receipt to the server and, on success, reports back and queues a confirmation
    /// popup.
    /// </summary>
    public void IAPDone(string receipt, string store, Action<bool, string> result)
    {
        // Current gold and cash are captured before the request so the success popup's confirm can
        // apply them through SettingMonetary.
        if(UI_top.instance != null)
        {
            UI_top.instance.pre_gold = UI_top.instance.SettingGold();
            UI_top.instance.pre_cash = UI_top.instance.SettingCash();
        }       

        P_IapDone.Req req = new P_IapDone.Req();
        req.store = store;
        req.receiptdata = receipt;
        req.user_seq = Singleton<GameInstance>.instance.myInfo.user_seq;
        NetInterfaceApi.instance.IapDone(req, (P_IapDone.ResCallback pRes) =>
        {
            if (pRes.result != ENET_ERRORCODE.OK)
            {
                if (result != null)
                {
                    if (pRes.result == ENET_ERRORCODE.EC_NEED_UPGRADE)
                    {
                        Popup.OneButton popup = new Popup.OneButton
                        {
                            Title = "UI_VersionUpdate ",
                            Message = "Sys_popup_versionUpdate",
                            Monetary = null,
                            FirstBtn_Txt = "UI_Confirm",
                        };
                        popup.Popup(ok =>
                        {
                            Application.OpenURL(@"https://play.google.com/store/apps/details?id=com.belbetec.projectpp");
                        });
                        PopupManager.Instance.Push(popup, true);
                    }
                    else
                    {
                        result(false, pRes.result.ToString());
                    }
                }
                return;
            }

            // The success popup is shown only when a result callback was supplied.
            if (result != null)
            {
                result(true, pRes.result.ToString());
                Popup.OneButton popup = new Popup.OneButton
                {
                    Title = "UI_Noti",
                    Message = "Sys_popup_Purchase_Success",
                    Monetary = null,
                    FirstBtn_Txt = "UI_Confirm",
                };
                popup.Popup(ok =>
                {
                    if (UI_top.instance != null)
                    {
                        UI_top.instance.SettingMonetary(UI_top.instance.pre_gold, UI_top.instance.pre_cash);
                    }
                });
                if(PopupManager.Instance != null)
                {
                    PopupManager.Instance.Push(popup, true);
                }
            }
        });
    }

    /// <summary>
    /// When the ID is not among the store's products nothing is sent and resultAction is never
    /// called.
    /// </summary>
    public void PostProcessPurchase(string id, string store, Action<bool, string> resultAction)
    {
        Product[] products = instance.AllProducts();
        Product p = ArrayUtil.Find(products, (x) => { return x.definition.id.Equals(id); });
        if (p != null)
        {
            // The product ID itself is sent as the receipt on non-Android platforms or when
            // unwrapping fails.
            string json = id;
            if (Application.platform == RuntimePlatform.Android)
            {
                // The Unity receipt JSON carries a Payload string that is itself JSON; its "json"
                // field is the value sent to the server. A missing key or failed cast inside the
                // try is swallowed, keeping the fallback.
                var googleReceipt = (Dictionary<string, object>)MiniJson.JsonDecode(p.receipt);
                if (googleReceipt != null)
                {
                    try
                    {
                        string payload = (string)googleReceipt["Payload"];
                        var playstorePayload = MiniJson.JsonDecode(payload) as Dictionary<string, object>;
                        json = (string)playstorePayload["json"];
                    }
                    catch(Exception)
                    {

                    }
                }
            }

            IAPDone(json, store, (bool sucess, string result) =>
            {
                if(resultAction != null)
                {
                    resultAction(sucess, result);
                }
            });
        }
    }

    public Product[] AllProducts()
    {
        // An empty array before initialization lets callers iterate without a null check.
        Product[] empty = new Product[] { };
        if(storeController != null)
        {
            empty = storeController.products.all;
        }

        return empty;
    }

    public string FindDesc(string productId)
    {
        // Returns the localized price string, or this placeholder when the store is not
        // initialized, the product is absent or it has no metadata.
        string desc = "product nothing";
        if(storeController != null)
        {
            Product item = ArrayUtil.Find(storeController.products.all, x => { return x.definition.id == productId; });
            if (item != null)
            {
                if (item.metadata != null)
                {
                    desc = item.metadata.localizedPriceString;
                }
            }
        }

        return desc;
    }
}
