namespace UnityApp.Store
{
    public interface IStoreInitializeHandler
    {
        void OnStoreInitialize();
    }

    public interface IStoreBalanceChangeHandler
    {
        void OnStoreBalanceChanged(int balance, int amountAdded);
    }

    public interface IStoreBalanceInsufficientHandler
    {
        void OnStoreBalanceInsufficient(int currentBalance);
    }

    public interface IStoreItemPurchaseHandler
    {
        void OnStoreItemPurchased(bool success, string itemId);
    }

    public interface IStoreTransactionRestoreHandler
    {
        void OnStoreTransactionRestored(bool success);
    }

    public interface IStoreErrorHandler
    {
        void OnStoreError();
    }
}
