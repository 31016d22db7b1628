using System;
using UnityEngine.Purchasing;

/// <summary>
/// In-app purchases through the platform store. A paid item is granted by PlayerDataManager.
/// </summary>
public class IapManager : Singleton<IapManager>
{
    private const int RUBY_PACK_CASH_STORE_ITEM_INDEX = 0;

    public DefCashStoreItem rubyPackCashStoreItemDef
    {
        get
        {
            return Singleton<DefDataManager>.Instance.GetCashStoreItemDef(RUBY_PACK_CASH_STORE_ITEM_INDEX);
        }
    }

    /// <summary>
    /// onFinished gets true when the store took the payment.
    /// </summary>
    public void PurchaseItem(DefCashStoreItem def, Action<bool> onFinished)
    {
        Session.Log("IapManager.PurchaseItem {0}", def.productId);
        Store.Purchase(def.productId, success => {
            Session.Log("IapManager purchase of {0} finished: {1}", def.productId, success);
            if (success)
            {
                Singleton<PlayerDataManager>.Instance.PurchaseCashStoreItem(def);
                if (Constants.LOG_ANALYTICS)
                {
                    Singleton<AnalyticsManager>.Instance.LogInAppPurchase(def, def.productId, (decimal)def.price, def.currency);
                }
            }
            if (onFinished != null)
            {
                onFinished(success);
            }
        });
    }
}
