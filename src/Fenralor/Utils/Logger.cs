/*
 * Keeps a process-wide set of enabled tags, seeded by reflection with the public const strings of
 * LogTag, and writes error messages to the Unity console only for tags in that set. Tags can be
 * added or removed at any time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Fenralor.Utils
{
    /// <summary>
    /// The tags the framework logs under.
    /// </summary>
    public static class LogTag
    {
        public const string System = "[System]";
        public const string UI = "[UI]";
        public const string Analytics = "[Analytics]";

        public static IEnumerable<string> GetAvailableTypes()
        {
            // IsLiteral keeps only const fields, so each public const string added to LogTag joins
            // the starting filter.
            return typeof(LogTag).GetFields(BindingFlags.Public | BindingFlags.Static)
                .Where(field => field.IsLiteral).Select(field => (string) field.GetValue(null));
        }
    }

    /// <summary>
    /// Tagged logging: a message is written only while its tag is in the filter, which starts with every tag.
    /// </summary>
    public static class Logger
    {
        private static readonly HashSet<string> filter = new HashSet<string>(LogTag.GetAvailableTypes());

        public static void AddTagToFilter(string tag)
        {
            filter.Add(tag);
        }

        public static void RemoveTagFromFilter(string tag)
        {
            filter.Remove(tag);
        }

        public static bool CheckFilterContains(string tag)
        {
            return filter.Contains(tag);
        }

        public static void LogError(string tag, object context, string message, object extra = null)
        {
            if (CheckFilterContains(tag))
            {
                // For example, tag "[UI]", a DebugMenuBaseGUIService context, message "failed" and
                // extra 3 give "[UI] DebugMenuBaseGUIService: failed (3)".
                UnityEngine.Debug.LogError(tag + " " + (context != null ? context.GetType().Name + ": " : "") + message + (extra != null ? " (" + extra + ")" : ""));
            }
        }
    }
}
