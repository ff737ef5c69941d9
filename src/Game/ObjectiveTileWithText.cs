/*
 * Extends the objective tile with localization parameters and access to its icon's rect.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;
using UnityEngine.EventSystems;

namespace Game
{
    public class ObjectiveTileWithText : ObjectiveTile
    {
        [SerializeField]
        private LocalizationParamsManager[] localizedParams;

        public RectTransform IconTransform
        {
            // Gives null when the icon's transform is not a RectTransform.
            get { return icon.transform as RectTransform; }
        }

        public void PassParameter(string paramName, string paramValue)
        {
            // Every params manager gets the same parameter value.
            for (int i = 0, count = localizedParams.Length; i < count; ++i)
            {
                LocalizationParamsManager loc = localizedParams[i];
                loc.SetParameterValue(paramName, paramValue);
            }
        }
    }
}
