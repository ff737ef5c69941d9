namespace Fenralor.Utils.Serialization
{
    /// <summary>
    /// One serialized entry, handed to the custom data drawer whose tags match it.
    /// </summary>
    public class DataEntry
    {
    }
}
