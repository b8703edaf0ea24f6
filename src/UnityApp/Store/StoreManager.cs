/*
 * Static wrapper over the Soomla store that keeps the game's stores, one event listener and one
 * purchase callback in shared static state. Initialize subscribes to Soomla's init, error and
 * balance events and starts SoomlaStore. When Soomla reports ready, each store registered through
 * AddStores gets its list index, then the init callback, the listener and a one-time 1000-unit
 * currency grant run in that order. Purchase and restore events are hooked on the first BuyItem or
 * RestoreTransactions call and forwarded to the listener's handler interfaces and to the latest
 * buy callback. Balance calls use the fixed "currency" item id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityApp.Foundation;
using Soomla.Store;

namespace UnityApp.Store
{
    public sealed class StoreManager
    {
        private static bool init = false;
        private static Action initCallback;
        /// <summary>
        /// Every lookup below indexes this by (int)StoreName, so its order must match the StoreName
        /// values; AddStores must set it before Soomla reports initialization, because
        /// OnSoomlaStoreInitialized reads its Count.
        /// </summary>
        private static List<IStore> storeList;
        private static int totalStore;
        private static IStoreInitializeHandler storeInitializeEventHander;
        private static IStoreBalanceChangeHandler storeBalanceChangeEventHander;
        private static IStoreBalanceInsufficientHandler storeBalanceInsufficientEventHander;
        private static IStoreItemPurchaseHandler storeItemPurchaseEventHandler;
        private static IStoreTransactionRestoreHandler storeTransactionRestoreEventHandler;
        private static IStoreErrorHandler storeErrorEventHandler;

        private const string CURRENCY = "currency";
        private const string ADD_INIT_AMOUNT = "add_init_amount";
        private static bool shouldAddInitAmount;

        public static bool IsInit()
        {
            return init;
        }

        // call me in Awake() or Start()
        public static void Initialize(Action callback = null, int initialBalance = 0)
        {
            // initialBalance only gates the grant; the amount added is fixed in
            // OnSoomlaStoreInitialized. PlayerPrefs.GetInt returns 0 for a missing key, so a fresh
            // install passing 5 sets this true.
            shouldAddInitAmount = initialBalance > 0 && PlayerPrefs.GetInt(ADD_INIT_AMOUNT) == 0;

            initCallback = callback;
            
            // Call Initialize once: each call adds these handlers again, and a second call makes
            // every event reach its handler twice.
            StoreEvents.OnSoomlaStoreInitialized += OnSoomlaStoreInitialized;
            StoreEvents.OnUnexpectedStoreError += OnUnexpectedStoreError;
            StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;

            if (!SoomlaStore.Initialized)
            {
                SoomlaStore.Initialize(new SoomlaAssets());
            }
        }

        public static string GetCurrencyID()
        {
            return CURRENCY;
        }

        public static void SetEventListener(MonoBehaviour listener)
        {
            // as yields null for each handler interface the listener does not implement, so those
            // events go unreported; a later call replaces all six slots, leaving one listener at a
            // time.
            storeInitializeEventHander = listener as IStoreInitializeHandler;
            storeBalanceChangeEventHander = listener as IStoreBalanceChangeHandler;
            storeBalanceInsufficientEventHander = listener as IStoreBalanceInsufficientHandler;
            storeItemPurchaseEventHandler = listener as IStoreItemPurchaseHandler;
            storeTransactionRestoreEventHandler = listener as IStoreTransactionRestoreHandler;
            storeErrorEventHandler = listener as IStoreErrorHandler;
        }

        private static void OnSoomlaStoreInitialized()
        {
            init = true;
            totalStore = storeList.Count;

            for (int i = 0; i < totalStore; i++)
            {
                // Each store receives its list index, the same value the StoreName casts elsewhere
                // use to find it.
                storeList[i].GenerateKey(i);
            }

            if (initCallback != null)
            {
                initCallback();
            }

            if (storeInitializeEventHander != null)
            {
                storeInitializeEventHander.OnStoreInitialize();
            }

            // The grant runs after the callback and listener, so balance reads made inside them
            // see the pre-grant amount; the PlayerPrefs flag stops it repeating on later launches.
            if (shouldAddInitAmount)
            {
                AddBalance(1000);
                shouldAddInitAmount = false;
                PlayerPrefs.SetInt(ADD_INIT_AMOUNT, 1);
            }
        }

        private static void OnCurrencyBalanceChanged(VirtualCurrency arg1, Int32 balance, Int32 amountAdded)
        {
            // The currency argument is not checked, so a change to any currency is forwarded with
            // its new balance and delta.
            if (storeBalanceChangeEventHander != null)
            {
                storeBalanceChangeEventHander.OnStoreBalanceChanged(balance, amountAdded);
            }
        }

        private static bool registeredRestoreTransactionEvents = false;
        private static bool registeredPurchaseEvents = false;

        private static void OnRestoreTransactionsStarted()
        {
        }

        private static void OnItemPurchased(PurchasableVirtualItem pv, string s)
        {
            if (storeItemPurchaseEventHandler != null)
            {
                storeItemPurchaseEventHandler.OnStoreItemPurchased(true, pv.ID);
            }
            // The listener and the latest buyCallback both hear of each purchase event.
            StoreItemPurchasedCallback(true, pv.ID);
        }

        private static void OnMarketPurchaseCancelled(PurchasableVirtualItem pv)
        {
            if (storeItemPurchaseEventHandler != null)
            {
                storeItemPurchaseEventHandler.OnStoreItemPurchased(false, pv.ID);
            }
            StoreItemPurchasedCallback(false, pv.ID);
        }

        private static void OnRestoreTransactionsFinished(bool success)
        {
            if (storeTransactionRestoreEventHandler != null)
            {
                storeTransactionRestoreEventHandler.OnStoreTransactionRestored(success);
            }
        }

        private static void OnUnexpectedStoreError(Int32 error)
        {
            if (storeErrorEventHandler != null)
            {
                storeErrorEventHandler.OnStoreError();
            }
        }

        // add balance
        public static void GiveItem(string itemId, int amount)
        {
            StoreInventory.GiveItem(itemId, amount);
        }

        // add balance
        public static void AddBalance(int amount)
        {
            // The sign chooses the call: 50 gives 50, -50 takes Mathf.Abs(-50) = 50, and 0 does
            // nothing.
            if (amount > 0)
            {
                GiveItem(CURRENCY, amount);
            }
            else if (amount < 0)
            {
                TakeItem(CURRENCY, Mathf.Abs(amount));
            }
        }

        // subtract balance
        public static void DeductBalance(int amount)
        {
            TakeItem(CURRENCY, amount);
        }

        public static void TakeItem(string itemId, int amount)
        {
            StoreInventory.TakeItem(itemId, amount);
        }

        public static int GetBalance()
        {
            return GetItemBalance(CURRENCY);
        }

        public static int GetBalance(string itemId)
        {
            return StoreInventory.GetItemBalance(itemId);
        }

        public static int GetItemBalance(string itemId)
        {
            return StoreInventory.GetItemBalance(itemId);
        }

        public static bool HasBought(string itemId, int threshold, bool raiseOnBalanceInsufficientEvent = true)
        {
            // threshold only decides whether the insufficient-balance event fires; the result
            // depends on the item balance alone. E.g. currency 80, threshold 100 and item balance
            // 1 raise the event with 80 and return true.
            int currencyBalance = GetItemBalance(CURRENCY);
            int itemBalance = GetItemBalance(itemId);

            if (currencyBalance < threshold)
            {
                if (storeBalanceInsufficientEventHander != null)
                {
                    storeBalanceInsufficientEventHander.OnStoreBalanceInsufficient(currencyBalance);
                }
            }

            return itemBalance >= 1;
        }

        public static bool HasBought(string itemId)
        {
            // Returns false until Soomla is initialized, without querying the inventory.
            if (SoomlaStore.Initialized)
            {
                return StoreInventory.GetItemBalance(itemId) >= 1;
            }

            return false;
        }

        public static bool TransactionsAlreadyRestored()
        {
            return SoomlaStore.TransactionsAlreadyRestored();
        }

        private static Action<bool> buyCallback = null;

        public static void BuyItem(string itemId, int priceThreshold, Action<bool> callback = null)
        {
            // buyCallback is one shared slot, so a second BuyItem before the first resolves
            // replaces the earlier callback.
            RegisterPurchaseEvents();
            buyCallback = callback;

            int currencyBalance = GetItemBalance(CURRENCY);
            int itemBalance = GetItemBalance(itemId);

            // Below priceThreshold no purchase is attempted and failure is reported synchronously
            // within this call.
            if (currencyBalance < priceThreshold)
            {

                if (storeBalanceInsufficientEventHander != null)
                {
                    storeBalanceInsufficientEventHander.OnStoreBalanceInsufficient(itemBalance);
                }
                if (storeItemPurchaseEventHandler != null)
                {
                    storeItemPurchaseEventHandler.OnStoreItemPurchased(false, itemId);
                }
                StoreItemPurchasedCallback(false, itemId);
            }
            else
            {
                // An exception from StoreInventory.BuyItem is reported as a failed purchase
                // instead of propagating; success arrives later through OnItemPurchased.
                try
                {
                    StoreInventory.BuyItem(itemId);
                }
                catch (Exception)
                {
                    if (storeItemPurchaseEventHandler != null)
                    {
                        storeItemPurchaseEventHandler.OnStoreItemPurchased(false, itemId);
                    }
                    StoreItemPurchasedCallback(false, itemId);
                }
            }
        }

        public static void BuyItem(string itemId, Action<bool> callback = null)
        {
            RegisterPurchaseEvents();
            buyCallback = callback;

            try
            {
                StoreInventory.BuyItem(itemId);
            }
            catch (Exception)
            {
                if (storeItemPurchaseEventHandler != null)
                {
                    storeItemPurchaseEventHandler.OnStoreItemPurchased(false, itemId);
                }
                StoreItemPurchasedCallback(false, itemId);
            }
        }

        private static void StoreItemPurchasedCallback(bool success, string itemId)
        {
            // buyCallback is not cleared after use, so later purchase or cancel events still call
            // the last callback set.
            if (buyCallback != null)
            {
                buyCallback(success);
            }
        }

        public static void SetItemAsDefault(StoreName store, string id)
        {
            // Only an item with a zero balance is given one unit and recorded as last used; an
            // owned item leaves the saved last-used id unchanged.
            if (!HasBought(id))
            {
                GiveItem(id, 1);
                SetLastUseItemId(store, id);
            }
        }

        private static List<IStoreItem> unPurchasedItems = new List<IStoreItem>();

        public static IStoreItem GetRandomItem(StoreName store)
        {
            // The list is reused across calls, so its contents reflect only the latest call.
            unPurchasedItems.Clear();
            List<IStoreItem> items = storeList[(int)store].GetItems();
            int itemsLen = items.Count;
            for (int i = 0; i < itemsLen; i++)
            {
                if (!HasBought(items[i].GetId()))
                {
                    unPurchasedItems.Add(items[i]);
                }
            }

            int unPurchasedItemsLen = unPurchasedItems.Count;
            if (unPurchasedItemsLen > 0)
            {
                // Random.Range with int bounds excludes the upper bound, so the index runs 0 to
                // count-1; null means no item counted as unbought.
                return unPurchasedItems[UnityEngine.Random.Range(0, unPurchasedItemsLen)];
            }
            else
            {
                return null;
            }
        }

        public static void SetLastUseItemId(StoreName store, string id)
        {
            PlayerPrefs.SetString(storeList[(int)store].GetKey(), id);
        }

        public static string GetLastUseItemId(StoreName store)
        {
            return PlayerPrefs.GetString(storeList[(int)store].GetKey());
        }

        public static IStoreItem GetLastUseItem(StoreName store)
        {
            string lastUseItemId = GetLastUseItemId(store);

            // When no id has been saved for the store, the lookup is skipped and null returned.
            if (!string.IsNullOrEmpty(lastUseItemId))
            {
                return GetItem(store, lastUseItemId);
            }

            return null;
        }

        public static IStoreItem GetItem(StoreName store, string id)
        {
            List<IStoreItem> items = storeList[(int)store].GetItems();
            int itemsLen = items.Count;
            for (int i = 0; i < itemsLen; i++)
            {
                // The first item whose id equals id is returned; no match gives null.
                if (items[i].GetId().Equals(id))
                {
                    return items[i];
                }
            }

            return null;
        }

        public static IStore GetStore(StoreName store)
        {
            return storeList[(int)store];
        }

        public static List<IStore> GetStores()
        {
            return storeList;
        }

        public static void AddStores(List<IStore> stores)
        {
            storeList = stores;
        }

        public static void RestoreTransactions()
        {
            RegisterRestoreTransactionEvents();
            SoomlaStore.RestoreTransactions();
        }

        private static void RegisterRestoreTransactionEvents()
        {
            // The flag makes the subscriptions happen once however often RestoreTransactions is
            // called.
            if (!registeredRestoreTransactionEvents)
            {
                registeredRestoreTransactionEvents = true;
                StoreEvents.OnRestoreTransactionsStarted += OnRestoreTransactionsStarted;
                StoreEvents.OnRestoreTransactionsFinished += OnRestoreTransactionsFinished;
            }
        }

        private static void RegisterPurchaseEvents()
        {
            if (!registeredPurchaseEvents)
            {
                registeredPurchaseEvents = true;
                StoreEvents.OnItemPurchased += OnItemPurchased;
                StoreEvents.OnMarketPurchaseCancelled += OnMarketPurchaseCancelled;
            }
        }
    }
}
