using System.Linq;
using Fenralor.Utils;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Fenralor.Utils.Composers
{
    /// <summary>
    /// This is a MonoBehaviour component that aides in composing very complicated components together. The idea is that
    /// each concrete class extending from this Composer should have programmatic logic to build prefabs so they can
    /// be swapped in and out of places to reduce the number of actual prefabs that people need to maintain.
    /// </summary>
    [ExecuteInEditMode]
    public abstract class FenralorComposer : MonoBehaviour
    {
        /// <summary>
        /// Public, so Unity serializes it and shows it in the inspector.
        /// </summary>
        public bool Lock;
    }
}
