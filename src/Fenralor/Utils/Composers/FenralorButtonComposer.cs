using Fenralor.Onboarding;
using Fenralor.Utils;
using Fenralor.Utils.UI.Composers;
using UnityEngine;
using Fenralor.Onboarding.UI;
using Fenralor.Core.Common;
using Fenralor.Scene.Scripts.Fenralor.CoreComponents;
using Fenralor.Utils.Commands;
using Fenralor.Utils.Services;
using UI;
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
