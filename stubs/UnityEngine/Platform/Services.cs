// Stand-in for UnityEngine's RemoteSettings, UnityEngine.AI.NavMeshAgent, UnityEngine.Purchasing.Product and UnityEngine.VR.VRSettings: the engine can't run here; plain values for the project's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Values the game's server would send; here the host sets them (none by default).</summary>
    public static class RemoteSettings
    {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        /// <summary>The value for the key, or defaultValue when the host set none.</summary>
        public static int GetInt(string key, int defaultValue) => ints.TryGetValue(key, out int v) ? v : defaultValue;

        /// <summary>Host-side: sets a value as if received from the server.</summary>
        public static void SetInt(string key, int value) { ints[key] = value; }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Path-finding agent; no navigation mesh here.</summary>
    public sealed class NavMeshAgent : Behaviour { }
}

namespace UnityEngine.Purchasing
{
    /// <summary>A store product (passed to purchase callbacks).</summary>
    public class Product { }
}

namespace UnityEngine.VR
{
    public static class VRSettings
    {
        /// <summary>No VR device here (host-settable).</summary>
        public static bool enabled { get; set; }
    }
}
