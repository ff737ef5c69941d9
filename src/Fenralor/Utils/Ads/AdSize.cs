namespace Fenralor.Utils.Ads
{
    /// <summary>
    /// The size of a banner an IBannerProvider is asked for.
    /// </summary>
    public class AdSize
    {
    }
}
