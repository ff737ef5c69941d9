using System;
using System.Collections.Generic;
using System.IO;
using Fenralor.Utils;
using Fenralor.Utils.DebugMenu;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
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
        /// In a clean engine, plays a level file of the example (example/levels), its lines changed by
        /// edit, as the scene of a mission entered through the app flow as the program does (its first
        /// state loads the audio, mission select and loading start the mission, the game state plays
        /// its tracks); every event goes to events.
        /// </summary>
        public static void PlayLevel(string file, string mission, Func<string[], string[]> edit, List<object> events)
        {
            Clean();
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "example", "levels")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string[] lines = edit(File.ReadAllLines(Path.Combine(dir, "example", "levels", file + ".txt")));
            SceneManager.RegisterSceneBuilder(mission, () => LevelScene.Build(lines));
            GlobalServiceLocator.Instance.Get<GlobalEvents>().SubscribeToAnyEvent(events.Add);
            FlowLayerStack stack = AppFlow();
            EngineLoop.Step();
            GlobalServiceLocator.Instance.Get<MissionSelectionService>().SetCurrentMission(GlobalServiceLocator.Instance.Get<MissionDatabase>().GetMission(mission));
            for (int i = 0; i < 3; i++)
            {
                Channel((LayerActivator)stack.Activator.TopLayer).Invoke(new NextEvent());
                EngineLoop.Step();
            }
        }

        /// <summary>
        /// The app flow, as the Main scene starts it.
        /// </summary>
        public static FlowLayerStack AppFlow()
        {
            var stack = new GameObject("Flow").AddComponent<FlowLayerStack>();
            JsonUtility.FromJsonOverwrite("{\"stateMachine\":{\"stateMachineData\":\"AppFlow\"}}", stack);
            return stack;
        }

        /// <summary>
        /// A flow layer's event channel, on which its screens raise their events.
        /// </summary>
        public static IEventDispatcher Channel(LayerActivator layer)
        {
            return layer.InterfaceInjector.GetModule<IDependencyInjector>().GetInjectable<IEventDispatcher>();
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

        /// <summary>
        /// Presses the debug menu's key for a frame, as a user does: the menu opens, or closes when open.
        /// </summary>
        public static void ToggleDebugMenu()
        {
            GlobalServiceLocator.Instance.Get<DebugMenuBaseGUIService>();
            Input.SetKey(KeyCode.BackQuote, true);
            EngineLoop.Step();
            Input.SetKey(KeyCode.BackQuote, false);
            EngineLoop.Step();
        }
    }
}
