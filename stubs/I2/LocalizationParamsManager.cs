// Stand-in for I2 Localization's LocalizationParamsManager: the asset can't be had here; keeps named values that the Localize beside it fills in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace I2.Loc
{
    public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
    {
        [Serializable]
        public struct ParamValue
        {
            public string Name;
            public string Value;
        }

        [SerializeField] private List<ParamValue> _Params = new List<ParamValue>();

        public string GetParameterValue(string Param)
        {
            int i = _Params.FindIndex(p => p.Name == Param);
            return i < 0 ? null : _Params[i].Value;
        }

        /// <summary>Sets the value; with localize, the Localize beside it shows the text again at once.</summary>
        public void SetParameterValue(string ParamName, string ParamValue, bool localize = true)
        {
            _Params.RemoveAll(p => p.Name == ParamName);
            _Params.Add(new ParamValue { Name = ParamName, Value = ParamValue });
            if (localize) GetComponent<Localize>()?.OnLocalize();
        }
    }
}
