/*
 * Checks the service locator, constructor injection, event dispatch, coroutines and timers against
 * the simulated engine that the tests step frame by frame. Each test starts from Engine.Clean,
 * which disposes the global locator and resets the engine loop, so services built in one test are
 * not seen by the next. The "Engine" collection runs these tests one at a time because that
 * locator and loop are static. Log output is captured through Debug.LogReceived, subscribed before
 * the frames that produce it.
 */
using System.Collections;
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// CycleA and CycleB each need the other in their only constructor, so building either by
    /// constructor injection can never finish; the cycle test expects the locator to detect this.
    /// </summary>
    public class CycleA : IService
    {
        public CycleA(CycleB b) { }
    }

    /// <summary>
    /// The other half of the cycle: requesting either type walks into it.
    /// </summary>
    public class CycleB : IService
    {
        public CycleB(CycleA a) { }
    }

    /// <summary>
    /// An empty event, used only to trace the order in which the kinds of handlers run.
    /// </summary>
    public class PingEvent : IEvent
    {
    }

    /// <summary>
    /// A ScriptableObject service with no asset and no factory, so the locator has nothing to build
    /// it from.
    /// </summary>
    public class UnshippedLibrary : ScriptableObject, IService
    {
    }

    [Collection("Engine")]
    public class CoreTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this reset runs before each one.
        /// </summary>
        public CoreTests()
        {
            Engine.Clean();
        }

        [Fact]
        public void PreloadServicesCreatesTheListedServicesAtStart()
        {
            // The Main scene, when built, holds a PreloadServices component whose list names
            // FlowLayerService by its full type name. The starter object below sets off the load,
            // and the test allows two frames before checking the log.
            SceneManager.RegisterSceneBuilder("Main", () =>
            {
                GameObject preload = new GameObject("PreloadServices");
                JsonUtility.FromJsonOverwrite("{\"preloadServices\": [\"Fenralor.Utils.Services.FlowLayerService\"]}", preload.AddComponent<PreloadServices>());
            });
            new GameObject("Starter").AddComponent<ObbLoaderStarter>();
            List<string> logs = new List<string>();
            // Subscribed before stepping so the creation message is not missed.
            Debug.LogReceived += (type, message) => logs.Add(message);

            EngineLoop.Step(2);

            Assert.Contains("[Services] Created FlowLayerService", logs);
        }

        [Fact]
        public void TheLocatorBuildsThroughTheProjectsFactoryClass()
        {
            // The factory loads the table from Resources/Objectives/, where LibraryFactory would not look.
            ObjectiveDescriptionTable table = GlobalServiceLocator.Instance.Get<ObjectiveDescriptionTable>();

            Assert.NotNull(table);
            // A second Get returns the same instance: the locator keeps what it built.
            Assert.Same(table, GlobalServiceLocator.Instance.Get<ObjectiveDescriptionTable>());
        }

        [Fact]
        public void ScriptableObjectServicesLoadFromResourcesUnderTheirTypeName()
        {
            List<string> errors = new List<string>();
            // Only error-level messages are kept, so the assertion below looks at errors alone.
            Debug.LogReceived += (type, message) => { if (type == LogType.Error) errors.Add(message); };

            // MissionDatabase is found in Resources under its type name. UnshippedLibrary is not,
            // so Get returns null and logs the missing-factory error.
            Assert.NotEmpty(GlobalServiceLocator.Instance.Get<MissionDatabase>().GetMissions());
            Assert.Null(GlobalServiceLocator.Instance.Get<UnshippedLibrary>());
            Assert.Contains(errors, e => e.Contains("No factory found for type: UnshippedLibrary"));
        }

        [Fact]
        public void DefaultConstructedServicesAreInjectedAndInterfacesResolve()
        {
            // Start is called by hand here. One PerformCommandEvent on the locator's GlobalEvents
            // then counts as one move, which shows the tracker was given that same GlobalEvents
            // instance.
            MoveTrackerService tracker = GlobalServiceLocator.Instance.Get<MoveTrackerService>();
            tracker.Start();

            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke(new PerformCommandEvent(null, null));

            Assert.Equal(1, tracker.MovesTaken);
            // The default constructor runs: HideService's list exists.
            GlobalServiceLocator.Instance.Get<HideService>().Hide();
            // Asking by interface returns the very instance registered for the concrete class.
            Assert.Same(GlobalServiceLocator.Instance.Get<CoroutineService>(), GlobalServiceLocator.Instance.Get<ICoroutineService>());
        }

        [Fact]
        public void ACycleOfConstructorDependenciesThrows()
        {
            // The message traces the chain from the requested type back to itself.
            CyclicDependencyException e = Assert.Throws<CyclicDependencyException>(() => GlobalServiceLocator.Instance.Get<CycleA>());
            Assert.Contains("CycleA -> CycleB -> CycleA", e.Message);
        }

        [Fact]
        public void InjectablesComeBeforeServices()
        {
            // The injector offers this local channel as IEventDispatcher. layerRule listens on it;
            // globalRule, with globalEvent set, listens on GlobalEvents instead.
            EventDispatcher channel = new EventDispatcher("channel");
            DependencyInjector injector = new DependencyInjector(GlobalServiceLocator.Instance);
            injector.AddInjectable<IEventDispatcher>(channel);
            FlowEventRule layerRule = new FlowEventRule();
            FlowEventRule globalRule = new FlowEventRule();
            JsonUtility.FromJsonOverwrite("{\"eventType\": \"Fenralor.Utils.NextEvent\"}", layerRule);
            JsonUtility.FromJsonOverwrite("{\"eventType\": \"Fenralor.Utils.NextEvent\", \"globalEvent\": true}", globalRule);

            injector.Inject(layerRule);
            injector.Inject(globalRule);
            layerRule.OnActivate();
            globalRule.OnActivate();
            // Raising NextEvent on the local channel satisfies only layerRule. globalRule stays
            // invalid until the same event goes through GlobalEvents.
            channel.Invoke(new NextEvent());

            Assert.True(layerRule.Valid);
            Assert.False(globalRule.Valid);
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke(new NextEvent());
            Assert.True(globalRule.Valid);
        }

        [Fact]
        public void EventsReachTypedTypeAndAnyEventHandlers()
        {
            EventDispatcher dispatcher = new EventDispatcher("test");
            List<string> calls = new List<string>();
            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            System.Action<PingEvent> typed = null;
            typed = e =>
            {
                calls.Add("typed");
                dispatcher.Unsubscribe(typed);
            };
            dispatcher.Subscribe(typed);
            dispatcher.SubscribeToType(typeof(PingEvent), () => calls.Add("type"));
            dispatcher.SubscribeToAnyEvent(e => calls.Add("any " + e.GetType().Name));

            // The generic Invoke reaches the typed handler, which removes itself, then the type
            // handler, then the any-event handler. The second Invoke, by Type, finds no typed
            // handler left, so only "type" and "any PingEvent" are added again.
            dispatcher.Invoke(new PingEvent());
            dispatcher.Invoke(typeof(PingEvent), new PingEvent());

            Assert.Equal(new[] { "typed", "type", "any PingEvent", "type", "any PingEvent" }, calls);
        }

        [Fact]
        public void CoroutinesOfAContextStopTogetherAndTimersFollowTheFrameLoop()
        {
            // The context object groups coroutines, so StopContext ends every one started with it.
            CoroutineService coroutines = GlobalServiceLocator.Instance.Get<CoroutineService>();
            object context = new object();
            List<float> ticks = new List<float>();
            coroutines.StartCoroutine(Tick(ticks), context);
            // A half-second timer. After the 40 stepped frames it reads false and its progress is
            // 1.
            Timer timer = new Timer(0.5f);

            EngineLoop.Step(10);
            coroutines.StopContext(context);
            int counted = ticks.Count;
            EngineLoop.Step(30);

            // About one tick per stepped frame: 10 frames give 9 to 11 ticks.
            Assert.InRange(counted, 9, 11);
            // No tick is added after StopContext, even over 30 more frames.
            Assert.Equal(counted, ticks.Count);
            Assert.False(timer);
            Assert.Equal(1f, timer.progress);
        }

        /// <summary>
        /// Records Time.time once per frame and never ends by itself; only stopping its context
        /// ends it.
        /// </summary>
        private static IEnumerator Tick(List<float> ticks)
        {
            while (true)
            {
                ticks.Add(Time.time);
                yield return null;
            }
        }
    }
}
