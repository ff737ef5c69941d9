/*
 * Describes a 3D curve with an origin, a destination and a length, sampled by time for position
 * and derivative. It can also search for the closest point to a point or a line, and compute a
 * bounding box. Several of these queries take an iteration count chosen by the caller.
 */
using UnityEngine;

namespace Fenralor.Utils.Curves
{
    /// <summary>
    /// Interface representing a simple 3D spatial curve evaluated using 0-1 normalized time
    /// </summary>
    public interface ICurve
    {
        Vector3 origin { get; }
        Vector3 destination { get; }
        float length { get; }
        Vector3 Evaluate(float time);
        Vector3 Derivative(float time);
        float Reparameterize(float time, int iterations);
        CurveSearchDataset ClosestPointOnCurve(Vector3 point, int iterations);
        CurveSearchDataset ClosestPointOnCurve(LineUtils.Line line, int iterations);
        Bounds Boundingbox(int iterations);
        void DrawGizmos(int density, Color? color = null);
    }
}
