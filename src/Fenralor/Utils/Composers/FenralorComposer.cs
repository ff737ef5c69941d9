using System.Linq;
using Fenralor.Cashier.UI;
using Fenralor.Cashier.UI.Components;
using Fenralor.Utils;
using UnityEngine;
using Fenralor.Utils.Common;
using Fenralor.Utils.Scripts.Utils.UI.ActionObjects;
using Fenralor.Utils.UI.Composers;
using Fenralor.Utils.Visualization;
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
