/*
 * Three choices for serialization: any, exposed or unexposed.
 */
namespace Fenralor.Utils.Serialization
{
    public enum PassType
    {
        Any,
        Exposed,
        Unexposed
    }
}
