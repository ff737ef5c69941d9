namespace Fenralor.Utils.Injection
{
    /// <summary>
    /// An interface for objects that require to draw gizmos.
    /// </summary>
    public interface IGizmo
    {
        /// <summary>
        /// Called when gizmos are drawn.
        /// </summary>
        void OnDrawGizmo();
    }
}
