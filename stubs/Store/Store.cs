// Stand-in for the store plugin: a catalogue of one currency and goods, balances kept in the saved
// preferences, goods bought with currency or, through the billing stand-in, with real money.
using System;
using System.Linq;
using UnityEngine;

namespace Soomla.Store
{
    public class VirtualItem
    {
        public string ID;
        public string Name;
    }

    public class VirtualCurrency : VirtualItem
    {
        public VirtualCurrency(string name, string itemId)
        {
            Name = name;
            ID = itemId;
        }
    }

    public class PurchaseType
    {
    }

    public class PurchaseWithVirtualItem : PurchaseType
    {
        public readonly string TargetItemId;
        public readonly int Amount;

        public PurchaseWithVirtualItem(string targetItemId, int amount)
        {
            TargetItemId = targetItemId;
            Amount = amount;
        }
    }

    public class PurchaseWithMarket : PurchaseType
    {
        public readonly string ProductId;
        public readonly double Price;

        public PurchaseWithMarket(string productId, double price)
        {
            ProductId = productId;
            Price = price;
        }
    }

    public class PurchasableVirtualItem : VirtualItem
    {
        public PurchaseType PurchaseType;
    }

    /// <summary>
    /// A good that is owned for good once bought.
    /// </summary>
    public class LifetimeVG : PurchasableVirtualItem
    {
        public LifetimeVG(string name, string itemId, PurchaseType purchaseType)
        {
            Name = name;
            ID = itemId;
            PurchaseType = purchaseType;
        }
    }

    public interface IStoreAssets
    {
        VirtualCurrency[] GetCurrencies();
        PurchasableVirtualItem[] GetGoods();
    }

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId) : base("not enough " + itemId)
        {
        }
    }

    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string itemId) : base("no item " + itemId)
        {
        }
    }

    /// <summary>
    /// The same handler subscribed again is kept once.
    /// </summary>
    public static class StoreEvents
    {
        static Action initialized, restoreStarted;
        static Action<int> unexpectedError;
        static Action<VirtualCurrency, int, int> balanceChanged;
        static Action<bool> restoreFinished;
        static Action<PurchasableVirtualItem, string> purchased;
        static Action<PurchasableVirtualItem> cancelled;

        public static event Action OnSoomlaStoreInitialized { add { initialized -= value; initialized += value; } remove { initialized -= value; } }
        public static event Action<int> OnUnexpectedStoreError { add { unexpectedError -= value; unexpectedError += value; } remove { unexpectedError -= value; } }
        public static event Action<VirtualCurrency, int, int> OnCurrencyBalanceChanged { add { balanceChanged -= value; balanceChanged += value; } remove { balanceChanged -= value; } }
        public static event Action OnRestoreTransactionsStarted { add { restoreStarted -= value; restoreStarted += value; } remove { restoreStarted -= value; } }
        public static event Action<bool> OnRestoreTransactionsFinished { add { restoreFinished -= value; restoreFinished += value; } remove { restoreFinished -= value; } }
        public static event Action<PurchasableVirtualItem, string> OnItemPurchased { add { purchased -= value; purchased += value; } remove { purchased -= value; } }
        public static event Action<PurchasableVirtualItem> OnMarketPurchaseCancelled { add { cancelled -= value; cancelled += value; } remove { cancelled -= value; } }

        internal static void Initialized() { initialized?.Invoke(); }
        internal static void BalanceChanged(VirtualCurrency c, int balance, int added) { balanceChanged?.Invoke(c, balance, added); }
        internal static void RestoreStarted() { restoreStarted?.Invoke(); }
        internal static void RestoreFinished(bool success) { restoreFinished?.Invoke(success); }
        internal static void Purchased(PurchasableVirtualItem item) { purchased?.Invoke(item, ""); }
        internal static void Cancelled(PurchasableVirtualItem item) { cancelled?.Invoke(item); }
    }

    public static class SoomlaStore
    {
        internal static VirtualCurrency[] currencies;
        internal static PurchasableVirtualItem[] goods;
        static bool restored;

        public static bool Initialized { get; private set; }

        public static void Initialize(IStoreAssets storeAssets)
        {
            currencies = storeAssets.GetCurrencies();
            goods = storeAssets.GetGoods();
            Initialized = true;
            StoreEvents.Initialized();
        }

        /// <summary>
        /// Nothing was ever bought with real money here, so nothing is restored.
        /// </summary>
        public static void RestoreTransactions()
        {
            StoreEvents.RestoreStarted();
            restored = true;
            StoreEvents.RestoreFinished(true);
        }

        public static bool TransactionsAlreadyRestored()
        {
            return restored;
        }

        internal static void Reset()
        {
            Initialized = false;
            restored = false;
            Billing.answersPaid = false;
        }
    }

    public static class StoreInventory
    {
        static string Key(string itemId)
        {
            return "store_balance_" + itemId;
        }

        public static int GetItemBalance(string itemId)
        {
            return PlayerPrefs.GetInt(Key(itemId));
        }

        public static void GiveItem(string itemId, int amount)
        {
            int balance = GetItemBalance(itemId) + amount;
            PlayerPrefs.SetInt(Key(itemId), balance);
            // Only currency balances raise an event here; the plugin's separate event for goods'
            // balances has nothing matching it in this class.
            var currency = SoomlaStore.currencies.FirstOrDefault(c => c.ID == itemId);
            if (currency != null)
            {
                StoreEvents.BalanceChanged(currency, balance, amount);
            }
        }

        public static void TakeItem(string itemId, int amount)
        {
            GiveItem(itemId, -amount);
        }

        public static void BuyItem(string itemId)
        {
            var item = SoomlaStore.goods.FirstOrDefault(g => g.ID == itemId);
            if (item == null)
            {
                throw new VirtualItemNotFoundException(itemId);
            }
            // A good priced in currency is paid from that balance; any other price counts as real
            // money and is settled by Billing.answersPaid instead of a store dialog.
            if (item.PurchaseType is PurchaseWithVirtualItem price)
            {
                if (GetItemBalance(price.TargetItemId) < price.Amount)
                {
                    throw new InsufficientFundsException(price.TargetItemId);
                }
                TakeItem(price.TargetItemId, price.Amount);
            }
            else if (!Billing.answersPaid)
            {
                StoreEvents.Cancelled(item);
                return;
            }
            GiveItem(itemId, 1);
            StoreEvents.Purchased(item);
        }
    }

    /// <summary>
    /// Stand-in for the app store's billing: every purchase with real money is cancelled, unless a
    /// test says the buyer pays.
    /// </summary>
    public static class Billing
    {
        public static bool answersPaid;
    }
}
