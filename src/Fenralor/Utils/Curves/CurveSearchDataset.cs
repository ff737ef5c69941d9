namespace Fenralor.Utils.Curves
{
    /// <summary>
    /// The result of a closest-point search on a curve.
    /// </summary>
    public class CurveSearchDataset
    {
    }
}
