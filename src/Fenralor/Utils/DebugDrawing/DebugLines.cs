/*
 * Collects debug text lines in static storage that every instance shares. Lines added with Add
 * last only until the next Update on any instance, while keyed lines set with SetFixed persist and
 * are replaced by key.
 */
namespace Fenralor.Utils.DebugDrawing
{
    using System.Collections.Generic;
   
    using UnityEngine;

    public class DebugLines : MonoBehaviour
    {
        static List<string> debugLines = new List<string>();
        static Dictionary<string, string> debugLinesFixed = new Dictionary<string, string>();

        void Update()
        {
            debugLines.Clear();
        }

        public static void SetFixed(string key, string line)
        {
            debugLinesFixed[key] = line;
        }

        public static void Add(string line)
        {
            debugLines.Add(line);
        }
    }
}
