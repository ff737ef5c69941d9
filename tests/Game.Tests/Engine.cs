using Fenralor.Utils.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The engine and the service locator are static: tests that use them run one at a time.
    /// </summary>
    [CollectionDefinition("Engine", DisableParallelization = true)]
    public class EngineCollection
    {
    }

    public static class Engine
    {
        /// <summary>
        /// A fresh locator and an empty engine.
        /// </summary>
        public static void Clean()
        {
            GlobalServiceLocator.Instance.Dispose();
            EngineLoop.Reset();
        }
    }
}
