/// <summary>
/// Event payload that carries the wallet size and the transaction cost of a hard-currency spend;
/// only the constructor sets either value.
/// </summary>
public class EventArgsHardCurrencySpent : EventManager.BaseEventArgs
{
    public EventArgsHardCurrencySpent(int walletSize, int transactionCost)
    {
        WalletSize = walletSize;
        TransactionCost = transactionCost;
    }

    public int WalletSize
    {
        get;
        private set;
    }

    public int TransactionCost
    {
        get;
        private set;
    }
}
