namespace Fenralor.Utils.Data
{
    /// <summary>
    /// Interface that represents an object that gives a float value when gotten
    /// </summary>
    public interface IFloatReference
    {
        float Value { get; }
    }

}
