/*
 * Checks audio, cameras, environment effects and cutscenes by running the engine frame by frame
 * and watching what plays. AudioSource's static Played and Stopped hooks record clip names into
 * two lists, and events gathers flow state entries, the level's events and, where a test
 * subscribes, every global event. Load and LoadFile start a level file as a mission's scene with
 * optional extra lines. Flow builds a state machine from JSON and runs it through a
 * LayerActivator, as the app flow is run. Each instance starts from a clean engine with its own
 * temporary storage folder, and Dispose unhooks, cleans and deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using Fenralor.Utils.Settings;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Audio, cameras, environment effects and cutscenes, played on the example's level
    /// example/levels/AudioCameraEffects.txt (a walk east: checkpoint, camera area, ambience zone,
    /// door effect, a step down, the exit with its cutscene).
    /// </summary>
    [Collection("Engine")]
    public class AudioCameraEffectTests : IDisposable
    {
        /// <summary>
        /// Shared by Flow's state-entered records, PlayLevel's level events and any global-event
        /// subscription a test adds; Entered searches it.
        /// </summary>
        private readonly List<object> events = new List<object>();
        /// <summary>
        /// Clip names in the order they started, with repeats kept, so counts and order can both be
        /// checked.
        /// </summary>
        private readonly List<string> played = new List<string>();
        private readonly List<string> stopped = new List<string>();
        private readonly string dataPath = Path.Combine(Path.GetTempPath(), "audio-camera-tests-" + Guid.NewGuid().ToString("N"));

        public AudioCameraEffectTests()
        {
            Application.persistentDataPath = dataPath;
            Engine.Clean();
            AudioSource.Played += OnPlayed;
            AudioSource.Stopped += OnStopped;
        }

        public void Dispose()
        {
            AudioSource.Played -= OnPlayed;
            AudioSource.Stopped -= OnStopped;
            Engine.Clean();
            Application.persistentDataPath = null;
            if (Directory.Exists(dataPath))
            {
                Directory.Delete(dataPath, true);
            }
        }

        private void OnPlayed(AudioSource source) { played.Add(source.clip.name); }
        private void OnStopped(AudioSource source) { stopped.Add(source.clip.name); }

        private static T Get<T>() where T : IService { return GlobalServiceLocator.Instance.Get<T>(); }
        private static Camera LevelCamera { get { return Get<LevelCameraService>().Camera; } }
        /// <summary>
        /// The surface position of the player's current node, compared with whole-tile positions
        /// such as (5, 0, 0).
        /// </summary>
        private static Vector3 PlayerAt { get { return Get<Player>().CurrentNode.SurfacePosition; } }

        /// <summary>
        /// A level file of the example (with extra lines) as its mission's scene, started as the game
        /// starts it.
        /// </summary>
        private void Load(params string[] extraLines)
        {
            LoadFile("AudioCameraEffects", "Dubai_01", extraLines);
        }

        private void LoadFile(string file, string mission, params string[] extraLines)
        {
            // Extra lines go after the file's own lines (for example "Level/PointOfInterestArea 2
            // 0 0"); three frames let the level start.
            Engine.PlayLevel(file, mission, lines => lines.Concat(extraLines).ToArray(), events);
            EngineLoop.Step(3);
        }

        private static void WalkEast(int tiles = 1)
        {
            for (int i = 0; i < tiles; i++)
            {
                // One east swipe per tile, each a separate step of the player.
                Engine.Swipe(1f, 0f);
            }
        }

        /// <summary>
        /// A flow of the given states (JSON), run by the layer activator as the app flow is.
        /// </summary>
        private LayerActivator Flow(string json)
        {
            // The JSON overwrites a fresh StateMachineData. The activator resolves actions from
            // the global locator and an injector over it, and every state it activates is added to
            // events as an OnStateEnteredEvent.
            StateMachineData data = ScriptableObject.CreateInstance<StateMachineData>();
            JsonUtility.FromJsonOverwrite(json, data);
            var flow = new LayerActivator(data, GlobalServiceLocator.Instance, new DependencyInjector(GlobalServiceLocator.Instance));
            flow.OnStateActivated += (layer, state) => events.Add(new OnStateEnteredEvent(state));
            flow.Activate();
            // Activate then UpdateLinks(true) start the flow; later events only move it on when
            // UpdateLinks is called again.
            flow.UpdateLinks(true);
            return flow;
        }

        private bool Entered(string state)
        {
            // Matches by state name anywhere in the recorded events, so a state entered earlier
            // still counts.
            return events.OfType<OnStateEnteredEvent>().Any(e => e.State.Name == state);
        }

        [Fact]
        public void TheMissionsTracksPlayInTheGameAndFadeOutAtVictoryAndAUIClickPlaysItsSound()
        {
            Get<MissionSelectionService>().SetCurrentMission(Get<MissionDatabase>().GetMission("Dubai_01"));
            // Game plays the mission's track and loads one audio implementation by its id; a
            // NextEvent links it to Victory, which stops the track.
            LayerActivator flow = Flow("{\"states\":[{\"name\":\"Game\",\"actions\":[{\"$type\":\"Game.PlayMissionTrackAction\"},"
                + "{\"$type\":\"Game.LoadAudioImplAction\",\"audioImplementations\":[\"7a1e3c5b2d4f4e6a9b8c0d1e2f3a4b01\"]}]},"
                + "{\"name\":\"Victory\",\"actions\":[{\"$type\":\"Game.StopMissionTrackAction\"}]}],\"links\":[{\"from\":\"Game\",\"to\":\"Victory\","
                + "\"rules\":[{\"$type\":\"Fenralor.Utils.Flow.FlowEventRule\",\"eventType\":\"Fenralor.Utils.NextEvent\"}]}]}");
            EngineLoop.Step();
            // The mission track starts both its music and ambience clips.
            Assert.Equal(new[] { "MusicDubai", "AmbienceRooftop" }, played);

            Get<GlobalEvents>().Invoke(new UIAudioEvent(UIAudioType.BUTTON_GENERIC));
            Assert.Equal("ButtonClick", played.Last());

            Engine.Channel(flow).Invoke(new NextEvent());
            // The link rule is only checked on UpdateLinks, so it is called after the event.
            flow.UpdateLinks(true);
            EngineLoop.Step(60);
            // The track fades: nothing has stopped after 60 frames, and both clips have stopped
            // after 100.
            Assert.Empty(stopped);
            EngineLoop.Step(40);
            Assert.Equal(new[] { "MusicDubai", "AmbienceRooftop" }, stopped);
        }

        [Fact]
        public void AScreensButtonPlaysTheSoundOfItsAudioType()
        {
            // Collecting every global event lets the button's UIAudioEvent and its audio type be
            // read back.
            Get<GlobalEvents>().SubscribeToAnyEvent(events.Add);
            Engine.AppFlow();
            EngineLoop.Step();
            EngineLoop.Find("DubaiButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
            Assert.Equal("BUTTON_CHAPTER", events.OfType<UIAudioEvent>().Single().AudioType);
            Assert.Equal(new[] { "ButtonClick" }, played);
        }

        [Fact]
        public void AudioSettingOffMutesEverySoundAndSfxOnlyMutesTheMusicEvenWhilePlaying()
        {
            var settings = Get<AudioSettingsService>();
            var music = (AudioTrackImpl)Get<AudioService>().GetOrCreate("AudioTrackImpl", "Music");
            // Music plays through an AudioTrackImpl and the click through AudioPlayer.Blast, so
            // both kinds of source are checked against each setting.
            music.Play(Resources.Load<AudioAsset>("Audio/Assets/MusicDubai"), 0f);
            AudioPlayer click = AudioPlayer.Blast(Resources.Load<AudioAsset>("Audio/Assets/ButtonClick"));
            EngineLoop.Step();
            AudioSource musicSource = EngineLoop.Find("AudioPlayer MusicDubai").GetComponent<AudioSource>();
            Assert.False(musicSource.mute || click.source.mute);

            settings.CurrentSetting = AudioSettingsService.AudioMode.SFX_ONLY;
            EngineLoop.Step();
            // SFX_ONLY mutes the music already playing but not the click; OFF mutes both, and a
            // sound started while OFF starts muted; ON unmutes the music.
            Assert.True(musicSource.mute);
            Assert.False(click.source.mute);

            settings.CurrentSetting = AudioSettingsService.AudioMode.OFF;
            EngineLoop.Step();
            Assert.True(musicSource.mute && click.source.mute);
            Assert.True(AudioPlayer.Blast(Resources.Load<AudioAsset>("Audio/Assets/Checkpoint")).source.mute);

            settings.CurrentSetting = AudioSettingsService.AudioMode.ON;
            EngineLoop.Step();
            Assert.False(musicSource.mute);
        }

        [Fact]
        public void TheCameraFollowsThePlayerAndShakes()
        {
            Load();
            // 300 frames let the camera settle before the walk, so its move east of more than 0.3
            // comes from following the player.
            EngineLoop.Step(300);
            float x = LevelCamera.transform.position.x;
            WalkEast();
            Assert.True(LevelCamera.transform.position.x > x + 0.3f);

            Vector3 still = LevelCamera.transform.position;
            Get<CameraShakeService>().AddShake(20f, 0.5f, this);
            EngineLoop.Step(10);
            // After ten frames of shake, the camera is more than 0.05 from where it stood still.
            Assert.True(Vector3.Distance(still, LevelCamera.transform.position) > 0.05f);
        }

        /// <summary>
        /// The intro flow (example/levels/Intro.txt) plays the first level's cutscene, then its intro
        /// walk, which ends inside a point of interest's area.
        /// </summary>
        [Fact]
        public void TheIntroFlowPlaysItsCutsceneAndItsCameraTurnsToAPointOfInterest()
        {
            // The extra line puts a point-of-interest area at (2, 0, 0), where the intro walk
            // ends.
            LoadFile("Intro", "Dubai_01", "Level/PointOfInterestArea 2 0 0");
            EngineLoop.Step(30);
            Assert.Equal("CS_01_Dubai_C1(Clone)", Camera.main.name);
            Vector3 areaForward = UnityEngine.Object.FindObjectOfType<PointOfInterestArea>().Forward;
            // The angle between the camera and the area's forward is taken while the cutscene
            // camera is main; it must shrink below a quarter once the walk has ended there and the
            // level camera is back.
            float angle = Vector3.Angle(LevelCamera.transform.forward, areaForward);
            EngineLoop.Step(400);
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
            Assert.Equal("LevelCamera", Camera.main.name);
            Assert.True(Vector3.Angle(LevelCamera.transform.forward, areaForward) < angle / 4f);
        }

        [Fact]
        public void InsideItsAreaTheCameraKeepsTheAreasCameraBoundsInFrameInsteadOfFollowing()
        {
            Load();
            // Three tiles reach the camera area, and 200 frames let the camera settle there;
            // walking two more tiles to x = 5 must leave its x within 0.1.
            WalkEast(3);
            EngineLoop.Step(200);
            Vector3 inArea = LevelCamera.transform.position;
            WalkEast(2);
            Assert.Equal(new Vector3(5f, 0f, 0f), PlayerAt);
            Assert.InRange(LevelCamera.transform.position.x - inArea.x, -0.1f, 0.1f);
        }

        [Fact]
        public void WalkingIntoTheDoorEffectsTriggerRunsItsSequence()
        {
            Load();
            PuzzleElement crate = EngineLoop.Find("Crate").GetComponent<PuzzleElement>();
            // The crate is a node of the world graph before the door sequence runs.
            Assert.NotNull(Get<World>().Graph.GetNode(crate));
            // Six tiles bring the player onto the trigger at (6, 0, 0): the door opens, creaks and
            // sparks, and dust is spawned under the trigger's object.
            WalkEast(6);
            Animator door = EngineLoop.Find("Door").GetComponent<Animator>();
            Assert.True(door.GetCurrentAnimatorStateInfo(0).IsName("Open"));
            Assert.Contains("DoorCreak", played);
            Assert.True(EngineLoop.Find("Sparks").GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(EngineLoop.Find("DoorEffect@6,0,0").transform, EngineLoop.Find("Dust(Clone)").transform.parent);
            EngineLoop.Step(30);
            // 30 frames later the crate is gone from both the scene and the graph.
            Assert.Null(EngineLoop.Find("Crate"));
            Assert.Null(Get<World>().Graph.GetNode(crate));
        }

        [Fact]
        public void AnImpactSpawnsItsSurfacesEffectOnlyForALayerOfTheEffectsMask()
        {
            // The service is built and started directly with the global events and the surface
            // effect library, and stopped at the end.
            var impacts = new ImpactEffectService(Get<GlobalEvents>(), Get<SurfaceImpactEffectLibrary>());
            impacts.Start();
            Action<int, SurfaceIdentifiers> impact = (layer, surface) =>
            {
                var info = new InteractionInfo();
                info.AddInfoComponent(new ImpactInfo(layer, true, null, surface, new Vector3(1f, 0f, 2f)));
                Get<GlobalEvents>().Invoke(new ImpactEvent(info));
            };
            impact(5, SurfaceIdentifiers.Stone);
            impact(9, SurfaceIdentifiers.Wood);
            // Neither the layer-5 stone impact nor the layer-9 wood impact spawns dust; the
            // layer-9 stone one spawns it at the impact point.
            Assert.Null(EngineLoop.Find("Dust(Clone)"));
            impact(9, SurfaceIdentifiers.Stone);
            Assert.Equal(new Vector3(1f, 0f, 2f), EngineLoop.Find("Dust(Clone)").transform.position);
            impacts.Stop();
        }

        [Fact]
        public void ACutscenePlaysWithItsCameraAndMusicStopsTheMissionMusicThenGivesControlBack()
        {
            // A level camera at the origin is there for control to return to once the cutscene
            // ends.
            Engine.LevelCamera(Vector3.zero);
            Get<CutsceneAudioService>();
            Get<GlobalEvents>().SubscribeToAnyEvent(events.Add);
            Get<MissionSelectionService>().SetCurrentMission(Get<MissionDatabase>().GetMission("Dubai_01"));
            // Cutscene plays the mission track and a cutscene resource by its id; a
            // CutsceneEndEvent links it to Play.
            LayerActivator flow = Flow("{\"states\":[{\"name\":\"Cutscene\",\"actions\":[{\"$type\":\"Game.PlayMissionTrackAction\"},"
                + "{\"$type\":\"Game.CutsceneAction\",\"cutsceneResource\":\"7a1e3c5b2d4f4e6a9b8c0d1e2f3a4b10\"}]},{\"name\":\"Play\"}],"
                + "\"links\":[{\"from\":\"Cutscene\",\"to\":\"Play\",\"rules\":[{\"$type\":\"Fenralor.Utils.Flow.FlowEventRule\","
                + "\"eventType\":\"Fenralor.Utils.Cutscene.CutsceneEndEvent\"}]}]}");
            EngineLoop.Step(2);
            Assert.Equal("ExitCutscene(Clone)", Camera.main.name);
            // The cutscene music plays after the mission's music and ambience have started.
            Assert.Equal(new[] { "MusicDubai", "AmbienceRooftop", "CutsceneMusic" }, played);

            EngineLoop.Step(120);
            // After 120 frames the cutscene has ended, and UpdateLinks moves the flow to Play.
            // MusicDubai is the first clip stopped, and the level camera is main again.
            flow.UpdateLinks(true);
            Assert.Equal(new[] { "MusicDubai" }, stopped.Take(1));
            Assert.True(Entered("Play"));
            Assert.Equal("LevelCamera", Camera.main.name);
            Assert.Null(EngineLoop.Find("ExitCutscene(Clone)"));
        }

        [Fact]
        public void CutsceneMusicJumpsToTheAnimatorsTimeWhenItDriftsButAtMostFiveTimes()
        {
            float clipLength = Animator.ClipLength;
            // Animator.ClipLength is static and shared, so it is set to 10 here and restored in
            // finally.
            Animator.ClipLength = 10f;
            try
            {
                var cutscene = UnityEngine.Object.Instantiate(Resources.Load<Fenralor.Utils.Cutscene.CutsceneSequence>("Cutscenes/ExitCutscene"));
                Time.timeScale = 2f;
                // Drift is the animator time in seconds (normalized time times the 10-second clip)
                // minus the music's playback time.
                Func<float> drift = () => cutscene.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime * 10f
                    - EngineLoop.Find("AudioPlayer CutsceneMusic").GetComponent<AudioSource>().time;
                EngineLoop.Step(20);
                // After 20 frames the music has been kept within 0.1 seconds of the animator;
                // after 40 more, with its jumps used up, the drift has grown past 0.3.
                Assert.InRange(drift(), -0.1f, 0.1f);
                EngineLoop.Step(40);
                Assert.True(drift() > 0.3f);
            }
            finally
            {
                Animator.ClipLength = clipLength;
            }
        }

        [Fact]
        public void AnAnimationEventPlaysItsSoundAndDistantLightningThundersOncePerCooldown()
        {
            // Both audio implementations must exist before the animation events are sent.
            Get<AudioService>().GetOrCreate("AnimationEventAudioImpl");
            Get<AudioService>().GetOrCreate("LightningAudioImpl");
            Get<GlobalEvents>().Invoke(new AnimationEventWrapper { objectReferenceParameter = Resources.Load<AudioAsset>("Audio/Assets/Climb") });
            Assert.Equal(new[] { "Climb" }, played);

            // The second lightning comes 60 frames after the first, inside the cooldown, so only
            // one DistantThunder plays across the 180 frames.
            Get<GlobalEvents>().Invoke(new AnimationEventWrapper { stringParameter = "DistantLightning" });
            EngineLoop.Step(60);
            Get<GlobalEvents>().Invoke(new AnimationEventWrapper { stringParameter = "DistantLightning" });
            EngineLoop.Step(120);
            Assert.Equal(new[] { "Climb", "DistantThunder" }, played);
        }

        [Fact]
        public void UISoundsAskedForTwiceInAFramePlayOnceOnTheNextFrame()
        {
            Get<AudioService>().GetOrCreate("UIAudioImpl");
            var deferred = new DeferredAudioEventManager(Get<GlobalEvents>(), Get<UnityCallbackService>());
            // Three requests in one frame play nothing yet; two frames later each distinct sound
            // has played once.
            deferred.Invoke(UIAudioType.HUD_TOGGLE_OPEN);
            deferred.Invoke(UIAudioType.BUTTON_GENERIC);
            deferred.Invoke(UIAudioType.BUTTON_GENERIC);
            Assert.Empty(played);
            EngineLoop.Step(2);
            // Clips are sorted by name because the order they play in is not checked.
            Assert.Equal(new[] { "ButtonClick", "Toggle" }, played.OrderBy(clip => clip));
            deferred.Dispose();
        }

        [Fact]
        public void TheAmbienceZoneStartsItsTracksMovesTheMixerMacrosWhileTheListenerIsInsideAndItsTracksEndWithTheLevel()
        {
            Load();
            // Five tiles bring the player into the zone, which starts both ambience tracks, with
            // the outside volume at 0.
            WalkEast(5);
            Assert.Equal(new[] { "AmbienceInside", "AmbienceOutside" }, played.Where(clip => clip.StartsWith("AmbienceIn") || clip.StartsWith("AmbienceOut")));
            float outside;
            Assert.True(Get<AudioMixerService>().GetFloat("AmbienceOutsideVolume", out outside) && outside == 0f);

            // Moving the camera moves the listener. After 30 frames inside, the outside volume
            // sits between -48 and -32 and the room reverb is below -3000.
            LevelCamera.transform.position = new Vector3(5.5f, 7f, -6f);
            EngineLoop.Step(30);
            Assert.True(Get<AudioMixerService>().GetFloat("AmbienceOutsideVolume", out outside) && outside > -48f && outside < -32f);
            float reverb;
            Assert.True(Get<AudioMixerService>().GetFloat("ReverbRoom", out reverb) && reverb < -3000f);

            // quitting loads the menu scene
            UnityEngine.SceneManagement.SceneManager.RegisterSceneBuilder(GameService.MENU_SCENE, () => { });
            // Quitting unloads the level, which stops both ambience tracks.
            Get<GameService>().Quit(false);
            EngineLoop.Step();
            Assert.Equal(new[] { "AmbienceInside", "AmbienceOutside" }, stopped.Where(clip => clip.StartsWith("AmbienceIn") || clip.StartsWith("AmbienceOut")));
        }

        [Fact]
        public void WalkingPlaysTheFootstepOfEachSurfaceAndPushingABoxItsSound()
        {
            LoadFile("PushAndPull", "Dubai_02");
            // One swipe north plays a single stone footstep; the swipe back south is cleared from
            // the list before the push.
            Engine.Swipe(0f, 1f);
            Assert.Equal(new[] { "FootstepStone" }, played.Where(clip => clip.StartsWith("Footstep")));
            Engine.Swipe(0f, -1f);
            played.Clear();
            // The mouse is pressed for one frame over the interaction button's screen position,
            // then released, and 60 frames let the push play its sound.
            Input.SetMousePosition(Camera.main.WorldToScreenPoint(EngineLoop.Find("InteractionButton(Clone)").transform.position));
            Input.SetMouseButton(0, true);
            EngineLoop.Step();
            Input.SetMouseButton(0, false);
            EngineLoop.Step(60);
            Assert.Contains("PushMetal", played);
        }

        [Fact]
        public void ABreakPlaysTheSoundOfItsSurfaceForThePlayerOrForTheToolUsedAndNothingElse()
        {
            Get<AudioService>().GetOrCreate("BreakableAudioImpl");
            // A Hammer component on a new object serves as the tool.
            Hammer hammer = new GameObject("Hammer").AddComponent<Hammer>();
            Action<ICollectible, SurfaceIdentifiers> hit = (tool, surface) =>
            {
                var info = new InteractionInfo();
                info.AddInfoComponent(new BreakableInfo(tool, surface));
                Get<GlobalEvents>().Invoke(new BreakSurfaceEvent(info));
            };
            hit(null, SurfaceIdentifiers.Wood);
            hit(hammer, SurfaceIdentifiers.Stone);
            // Neither the player breaking wood nor the hammer breaking stone plays anything; glass
            // plays GlassBreak once for the player and once for the hammer.
            Assert.Empty(played);
            hit(null, SurfaceIdentifiers.Glass);
            hit(hammer, SurfaceIdentifiers.Glass);
            Assert.Equal(new[] { "GlassBreak", "GlassBreak" }, played);
        }
    }
}
