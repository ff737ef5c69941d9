/*
 * Data point element with an animator, a persistent ID and a settable used flag.
 */
using UnityEngine;
using Fenralor.Utils.Animations;

namespace Game
{
    public interface IDataPoint : IPuzzleObjectProperty, IGizmo
    {
        AnimatorWrapper AnimatorWrapper { get; }
        string PersistentID { get; }
        bool Used { get; set; }
    }
}
