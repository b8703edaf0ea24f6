/*
 * Checks StoreManager through a listener that implements its balance, insufficient-balance,
 * purchase and restore handlers and logs each call as text. Listen starts a fresh game, whose
 * balance is 1000, before registering the listener.
 */
using System.Collections.Generic;
using Soomla.Store;
using UnityApp.Store;
using UnityEngine;
using Xunit;

public class StoreTests
{
    class Listener : MonoBehaviour, IStoreBalanceChangeHandler, IStoreBalanceInsufficientHandler, IStoreItemPurchaseHandler, IStoreTransactionRestoreHandler
    {
        public List<string> heard = new List<string>();
        public void OnStoreBalanceChanged(int balance, int amountAdded) { heard.Add("balance " + balance + " " + amountAdded); }
        public void OnStoreBalanceInsufficient(int currentBalance) { heard.Add("insufficient"); }
        public void OnStoreItemPurchased(bool success, string itemId) { heard.Add("purchased " + success + " " + itemId); }
        public void OnStoreTransactionRestored(bool success) { heard.Add("restored " + success); }
    }

    static Listener Listen()
    {
        Game.Start();
        var listener = new GameObject("listener").AddComponent<Listener>();
        StoreManager.SetEventListener(listener);
        return listener;
    }

    [Fact]
    public void AddAndDeductTellTheNewBalanceAndTheAmount()
    {
        var listener = Listen();
        // Worked trace from 1000: adding 30 gives 1030, deducting 20 gives 1010 with amount -20,
        // and adding -10 gives 1000. Adding 0 raises no event.
        StoreManager.AddBalance(30);
        StoreManager.DeductBalance(20);
        StoreManager.AddBalance(-10);
        StoreManager.AddBalance(0);
        Assert.Equal(new[] { "balance 1030 30", "balance 1010 -20", "balance 1000 -10" }, listener.heard);
    }

    [Fact]
    public void BuyingTakesThePriceOrTellsTheBalanceIsShortAndRemoveAdsStaysUnpaid()
    {
        var listener = Listen();
        var results = new List<bool>();
        // Buying green for 20 succeeds and leaves 980. After that balance is emptied, buying blue
        // reports insufficient and fails, both with a price and without one.
        StoreManager.BuyItem("green", 20, results.Add);
        Assert.True(StoreManager.HasBought("green"));
        Assert.Equal(980, StoreManager.GetBalance());

        StoreManager.DeductBalance(980);
        StoreManager.BuyItem("blue", 25, results.Add);
        StoreManager.BuyItem("blue", results.Add);
        Assert.False(StoreManager.HasBought("blue"));

        StoreManager.AddBalance(1000);
        // Even with the balance topped up, the remove-ads item reports a failed purchase and is
        // not owned.
        StoreManager.BuyItem("com.ralvetro.boowee.removead", results.Add);
        Assert.False(StoreManager.HasBought("com.ralvetro.boowee.removead"));
        // The callback list shows one success followed by three failures, in call order.
        Assert.Equal(new[] { true, false, false, false }, results);
        Assert.Contains("insufficient", listener.heard);
        Assert.Contains("purchased True green", listener.heard);
        Assert.Contains("purchased False com.ralvetro.boowee.removead", listener.heard);
    }

    [Fact]
    public void RestoreReportsToTheRestoreHandler()
    {
        var listener = Listen();
        // One restore call raises exactly one successful restore event and marks transactions as
        // restored.
        StoreManager.RestoreTransactions();
        Assert.Equal(new[] { "restored True" }, listener.heard);
        Assert.True(StoreManager.TransactionsAlreadyRestored());
    }

    [Fact]
    public void DefaultLastUsedAndRandomItemsFollowOwnership()
    {
        Listen();
        // Red is made last-used and owned before being set as default. Setting green as default
        // then replaces it, while setting classic as default leaves green as last-used.
        StoreManager.SetLastUseItemId(StoreName.Character, "red");
        StoreManager.GiveItem("red", 1);
        StoreManager.SetItemAsDefault(StoreName.Character, "red");
        Assert.Equal("red", ((Character)StoreManager.GetLastUseItem(StoreName.Character)).id);
        StoreManager.SetItemAsDefault(StoreName.Character, "green");
        Assert.Equal("green", StoreManager.GetLastUseItemId(StoreName.Character));
        StoreManager.SetItemAsDefault(StoreName.Character, "classic");
        Assert.Equal("green", StoreManager.GetLastUseItemId(StoreName.Character));

        // Each of ten draws returns blue. Once blue is given as well, GetRandomItem returns null.
        for (int i = 0; i < 10; i++)
        {
            Assert.Equal("blue", StoreManager.GetRandomItem(StoreName.Character).GetId());
        }
        StoreManager.GiveItem("blue", 1);
        Assert.Null(StoreManager.GetRandomItem(StoreName.Character));
    }
}
