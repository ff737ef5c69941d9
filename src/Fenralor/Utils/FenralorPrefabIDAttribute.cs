/*
 * A Unity property attribute that carries one subject string, fixed when it is constructed.
 */
using UnityEngine;

namespace Fenralor.Utils
{
    public class FenralorPrefabIDAttribute : PropertyAttribute
    {
        public readonly string Subject;

        public FenralorPrefabIDAttribute(string subject)
        {
            Subject = subject;
        }
    }
}
