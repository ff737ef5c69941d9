using Fenralor.Utils;
using UnityEngine;
using Fenralor.Utils.Services;
using UnityEngine.UI;

namespace Fenralor.Utils.Composers
{
    /// <summary>
    /// Adds no members; it gives the abstract FenralorComposer a concrete type.
    /// </summary>
    public class FenralorButtonComposer : FenralorComposer
    {
    }
}
