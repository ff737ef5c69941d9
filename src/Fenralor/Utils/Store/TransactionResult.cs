namespace Fenralor.Utils.Store
{
    /// <summary>
    /// The outcome of a store transaction, handed to error handlers and requirement checks.
    /// </summary>
    public class TransactionResult
    {
    }
}
