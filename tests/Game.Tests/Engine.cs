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

        /// <summary>
        /// The level's camera at that position, looking north and down.
        /// </summary>
        public static void LevelCamera(Vector3 position)
        {
            var camera = new GameObject("LevelCamera");
            camera.transform.position = position;
            camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            camera.AddComponent<Camera>();
            camera.AddComponent<Game.LevelCamera>();
        }

        /// <summary>
        /// A mouse drag of 200 pixels from the middle of the screen, then the time a move takes.
        /// </summary>
        public static void Swipe(float x, float y)
        {
            var start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
            Input.SetMousePosition(start);
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMousePosition(start + new Vector3(x, y, 0f) * 200f);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step(60);
        }
    }
}
