using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Switches, doors, electricity, lasers and data points, played on the example's level files
    /// (example/levels) as the example builds them; the camera looks north, so a swipe up goes +z.
    /// </summary>
    [Collection("Engine")]
    public class SwitchElectricityTests : IDisposable
    {
        private readonly List<object> events = new List<object>();

        private static Player Player { get { return GlobalServiceLocator.Instance.Get<Player>(); } }
        private static LevelGraph Graph { get { return GlobalServiceLocator.Instance.Get<World>().Graph; } }
        private static Vector3 PlayerAt { get { return Player.CurrentNode.SurfacePosition; } }

        /// <summary>
        /// Loads a level file of the example, with some of its lines changed (TYPE X Y Z to the new line).
        /// </summary>
        private void Load(string file, params string[] changes)
        {
            Engine.Clean();
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "example", "levels")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            string[] lines = File.ReadAllLines(Path.Combine(dir, "example", "levels", file + ".txt"))
                .Select(l => changes.FirstOrDefault(c => Key(c) == Key(l)) ?? l).ToArray();
            SceneManager.RegisterSceneBuilder(file, () => LevelScene.Build(lines));
            SceneManager.LoadScene(file);
            GlobalServiceLocator.Instance.Get<GlobalEvents>().SubscribeToAnyEvent(events.Add);
            Application.logMessageReceived += Fail;
            EngineLoop.Step(3);
        }

        /// <summary>
        /// An exception the frame loop logs fails the test.
        /// </summary>
        private static void Fail(string text, string stack, LogType type)
        {
            Assert.True(type != LogType.Exception, text + "\n" + stack);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Fail;
        }

        private static string Key(string line)
        {
            return string.Join(" ", line.Split(' ').Take(4));
        }

        private static void Swipe(float x, float y)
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

        private static void Tap(string name)
        {
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(EngineLoop.Find(name).transform.position));
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step(60);
        }

        private static T Element<T>(string name) where T : Component
        {
            return EngineLoop.Find(name).GetComponent<T>();
        }

        [Fact]
        public void ASwitchOpensItsDoor()
        {
            Load("SwitchDoor");
            Tap("ElectricalSwitch@0,0.5,0.5");
            Assert.True(Element<ElectricalDoor>("ElectricalDoor@1.5,0.5,0").IsOn);
            Swipe(1, 0);
            Swipe(1, 0);
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
        }
    }
}
