/*
 * A key and a value, both strings, that can be read and written.
 */
using Fenralor.Utils.Data;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils
{
    public interface IGUIDMapper
    {
        string Key { get; set; }
        string Value { get; set; }
    }
}
