/*
 * A prefab setting with an id that accepts data of its declared DataType.
 */
using System;
using UnityEngine;

namespace Fenralor.Utils
{
    public interface IFenralorPrefabSetting
    {
        Type DataType { get; }
        void SetData(object data);

        string Id { get; }
    }

}
