using System;
using System.Linq;
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Tests played on the example's level files (example/levels) as the example builds them, each as
    /// the scene of a mission started as the game starts it. The camera looks north: a swipe up goes
    /// +z. An exception the frame loop logs fails the test.
    /// </summary>
    public abstract class LevelFileTests : IDisposable
    {
        protected const string BUTTON = "InteractionButton(Clone)";

        protected readonly List<object> events = new List<object>();
        /// <summary>The clips played since the level was loaded.</summary>
        protected readonly List<string> played = new List<string>();

        protected static Player Player { get { return GlobalServiceLocator.Instance.Get<Player>(); } }
        protected static Vector3 PlayerAt { get { return Player.CurrentNode.SurfacePosition; } }

        /// <summary>
        /// Plays a level file; each of the lines given replaces the file's line of the same TYPE X Y Z,
        /// or is added to it.
        /// </summary>
        protected void Load(string file, string mission, params string[] changes)
        {
            Play(file, mission, lines => lines.Select(l => changes.FirstOrDefault(c => Key(c) == Key(l)) ?? l)
                .Concat(changes.Where(c => !lines.Any(l => Key(l) == Key(c)))).ToArray());
        }

        /// <summary>
        /// Plays a level file, its lines changed by edit.
        /// </summary>
        protected void Play(string file, string mission, Func<string[], string[]> edit)
        {
            Application.logMessageReceived -= Fail;
            AudioSource.Played -= OnPlayed;
            Engine.PlayLevel(file, mission, edit, events);
            Application.logMessageReceived += Fail;
            AudioSource.Played += OnPlayed;
            EngineLoop.Step(3);
        }

        private void OnPlayed(AudioSource source)
        {
            played.Add(source.clip.name);
        }

        private static string Key(string line)
        {
            return string.Join(" ", line.Split(' ').Take(4));
        }

        private static void Fail(string text, string stack, LogType type)
        {
            Assert.True(type != LogType.Exception, text + "\n" + stack);
        }

        public void Dispose()
        {
            Application.logMessageReceived -= Fail;
            AudioSource.Played -= OnPlayed;
        }

        protected static void Tap(string name)
        {
            Tap(At(name));
        }

        /// <summary>
        /// A tap on the screen where that point of the world shows.
        /// </summary>
        protected static void Tap(Vector3 point)
        {
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(point));
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step(60);
        }

        protected static Vector3 At(string name)
        {
            return EngineLoop.Find(name).transform.position;
        }

        protected static T Element<T>(string name) where T : Component
        {
            return EngineLoop.Find(name).GetComponent<T>();
        }
    }
}
