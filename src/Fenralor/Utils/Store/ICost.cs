namespace Fenralor.Utils.Store
{
    /// <summary>
    /// A price that an ICostPayer can attempt to pay.
    /// </summary>
    public interface ICost
    {
    }
}
