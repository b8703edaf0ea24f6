using System.Collections.Generic;
using Soomla.Store;

namespace UnityApp.Store
{
    /// <summary>
    /// The catalogue: the coin currency, one lifetime good per character priced in coins, and the
    /// remove-ads good bought with real money.
    /// </summary>
    public class SoomlaAssets : IStoreAssets
    {
        const string REMOVE_AD = "com.ralvetro.boowee.removead";

        public VirtualCurrency[] GetCurrencies()
        {
            return new[] { new VirtualCurrency("Coins", StoreManager.GetCurrencyID()) };
        }

        public PurchasableVirtualItem[] GetGoods()
        {
            var goods = new List<PurchasableVirtualItem>();
            foreach (IStore store in StoreManager.GetStores())
            {
                foreach (IStoreItem item in store.GetItems())
                {
                    goods.Add(new LifetimeVG(item.GetId(), item.GetId(), new PurchaseWithVirtualItem(StoreManager.GetCurrencyID(), ((Character)item).price)));
                }
            }
            goods.Add(new LifetimeVG("Remove ads", REMOVE_AD, new PurchaseWithMarket(REMOVE_AD, 0.99)));
            return goods.ToArray();
        }
    }
}
