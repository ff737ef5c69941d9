/*
 * Tests the flow state machine. A LayerActivator runs a StateMachineData graph whose links carry
 * rules that listen for events on the layer's channel. Graph and Link build such graphs from JSON.
 * Run wraps a graph in a LayerActivator with a fresh DependencyInjector over the global locator,
 * hooks the entered and exited lists through Follow, and only then activates it. Tests raise
 * events on a layer's channel and call UpdateLinks(true) to let a link fire. They also check
 * nested layers, scoped services, per-frame actions, the level flows and the popup service.
 * RecordingAction.Calls is static, so the constructor clears it next to Engine.Clean.
 */
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// An action that records its injection and (de)activation.
    /// </summary>
    public class RecordingAction : Fenralor.Utils.NodeCore.Action
    {
        /// <summary>
        /// Shared by every instance and every test; cleared before each test.
        /// </summary>
        public static readonly List<string> Calls = new List<string>();

        /// <summary>
        /// Set from the graph JSON and used to tell the actions apart in Calls.
        /// </summary>
        public string id;

        /// <summary>
        /// Called by the injector with the layer's channel; the action test shows this happens for
        /// each action before any is activated.
        /// </summary>
        public void InjectDependencies(IEventDispatcher communicationChannel)
        {
            Calls.Add(id + " injected");
        }

        public override void OnActivate()
        {
            Calls.Add(id + " on");
        }

        public override void OnDeactivate()
        {
            Calls.Add(id + " off");
        }
    }

    [Collection("Engine")]
    public class FlowTests
    {
        /// <summary>
        /// Filled per test, through Follow or through the global state events.
        /// </summary>
        private readonly List<string> entered = new List<string>();
        private readonly List<string> exited = new List<string>();

        public FlowTests()
        {
            Engine.Clean();
            RecordingAction.Calls.Clear();
        }

        /// <summary>
        /// Builds one link as JSON, with one FlowEventRule per event type name; "$type" picks the
        /// rule class. For example, Link("A", "B", "X") gives
        /// {"from":"A","to":"B","rules":[{"$type":"Fenralor.Utils.Flow.FlowEventRule","eventType":"X"}]}.
        /// An empty "to" gives a link without destination.
        /// </summary>
        private static string Link(string from, string to, params string[] events)
        {
            string rules = string.Join(",", System.Array.ConvertAll(events, e =>
                "{\"$type\":\"Fenralor.Utils.Flow.FlowEventRule\",\"eventType\":\"" + e + "\"}"));
            return "{\"from\":\"" + from + "\",\"to\":\"" + to + "\",\"rules\":[" + rules + "]}";
        }

        /// <summary>
        /// Builds the graph from JSON, then sets its name separately.
        /// </summary>
        private static StateMachineData Graph(string name, string states, params string[] links)
        {
            StateMachineData data = ScriptableObject.CreateInstance<StateMachineData>();
            JsonUtility.FromJsonOverwrite("{\"states\":[" + states + "],\"links\":[" + string.Join(",", links) + "]}", data);
            data.name = name;
            return data;
        }

        private LayerActivator Run(StateMachineData data)
        {
            LayerActivator activator = new LayerActivator(data, GlobalServiceLocator.Instance, new DependencyInjector(GlobalServiceLocator.Instance));
            // Followed before Activate so the entry into the first state is recorded.
            Follow(activator);
            activator.Activate();
            return activator;
        }

        private void Follow(ILayerActivator activator)
        {
            activator.OnStateActivated += (layer, state) => entered.Add(state.Name);
            activator.OnStateDeactivated += (layer, state) => exited.Add(state.Name);
        }

        private static IEventDispatcher Channel(LayerActivator activator)
        {
            return Engine.Channel(activator);
        }

        [Fact]
        public void FlowLayerStackRunsTheAppFlowAndReportsItsStatesOnGlobalEvents()
        {
            GlobalEvents globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            // Here the states are read from the global state events, not from an activator.
            globalEvents.Subscribe<OnStateEnteredEvent>(e => entered.Add(e.State.Name));
            globalEvents.Subscribe<OnStateExitedEvent>(e => exited.Add(e.State.Name));
            FlowLayerStack stack = Engine.AppFlow();

            // After one frame the stack has registered itself with FlowLayerService and entered
            // ChapterSelect. A NextEvent on its channel then moves it to MissionSelect.
            EngineLoop.Step();
            Assert.Same(stack, GlobalServiceLocator.Instance.Get<FlowLayerService>().Stack);
            Assert.Equal(new[] { "ChapterSelect" }, entered);

            Channel(stack.Activator).Invoke(new NextEvent());
            EngineLoop.Step();
            Assert.Equal(new[] { "ChapterSelect", "MissionSelect" }, entered);
            Assert.Equal(new[] { "ChapterSelect" }, exited);
        }

        [Fact]
        public void TakesTheFirstLinkWhoseRulesAllHoldAndRulesStartAfreshOnEachVisit()
        {
            // A to B needs both Next and Yes, so a lone NextEvent skips it. A to C, listed before
            // A to D, is the first link whose rules all hold.
            LayerActivator activator = Run(Graph("Choice", "{\"name\":\"A\"},{\"name\":\"B\"},{\"name\":\"C\"},{\"name\":\"D\"}",
                Link("A", "B", "Fenralor.Utils.NextEvent", "Fenralor.Utils.YesEvent"),
                Link("A", "C", "Fenralor.Utils.NextEvent"),
                Link("A", "D", "Fenralor.Utils.NextEvent"),
                Link("C", "A", "Fenralor.Utils.BackEvent")));
            // With no event raised yet, A stays.
            activator.UpdateLinks(true);
            Assert.Equal(new[] { "A" }, entered);

            Channel(activator).Invoke(new NextEvent());
            activator.UpdateLinks(true);
            Channel(activator).Invoke(new BackEvent());
            // BackEvent takes C back to A. The extra call with no new event stays in A. This shows
            // A's Next rule was reset on re-entry; had it kept its earlier match, the flow would
            // go on to C.
            activator.UpdateLinks(true);
            activator.UpdateLinks(true);
            Assert.Equal(new[] { "A", "C", "A" }, entered);
            // PreviousLink is the last link taken, C to A.
            Assert.Equal("C", activator.PreviousLink.Source.Name);
        }

        [Fact]
        public void ActionsAreInjectedThenActivatedInOrderAndDeactivatedWhenTheStateIsLeft()
        {
            LayerActivator activator = Run(Graph("Actions",
                "{\"name\":\"A\",\"actions\":[{\"$type\":\"Game.Tests.RecordingAction\",\"id\":\"a1\"},{\"$type\":\"Game.Tests.RecordingAction\",\"id\":\"a2\"}]},{\"name\":\"B\"}",
                Link("A", "B", "Fenralor.Utils.NextEvent")));
            // Activation alone injects both actions, then turns them on, each in list order.
            Assert.Equal(new[] { "a1 injected", "a2 injected", "a1 on", "a2 on" }, RecordingAction.Calls);

            Channel(activator).Invoke(new NextEvent());
            activator.UpdateLinks(true);
            // Leaving A turns both actions off in the same order as they were turned on.
            Assert.Equal(new[] { "a1 injected", "a2 injected", "a1 on", "a2 on", "a1 off", "a2 off" }, RecordingAction.Calls);
            Assert.Equal(new[] { "A" }, exited);
        }

        [Fact]
        public void PushedLayersGetTheirOwnChannelWhenAskedAndCloseThroughALinkWithoutDestination()
        {
            // The root moves from A to B once a StateClosedRule holds. The popup's single state
            // closes its layer when YesEvent is raised, through its link with an empty
            // destination.
            LayerActivator root = Run(Graph("Root", "{\"name\":\"A\"},{\"name\":\"B\"}",
                "{\"from\":\"A\",\"to\":\"B\",\"rules\":[{\"$type\":\"Fenralor.Utils.Flow.StateClosedRule\"}]}"));
            StateMachineData popup = Graph("Popup", "{\"name\":\"Shown\"}", Link("Shown", "", "Fenralor.Utils.YesEvent"));

            // Without the flag the pushed layer reuses the root's channel; with true it gets its
            // own. Both enter Shown, and the later push is on top.
            LayerActivator shared = (LayerActivator) root.PushStateMachine(popup);
            LayerActivator own = (LayerActivator) root.PushStateMachine(popup, true);
            var closed = new List<string>();
            // Each entry records the layer's depth and whether the handler saw it as a child
            // layer.
            own.OnLayerDeactivated += (layer, isChildLayer) => closed.Add(layer.Depth + " " + isChildLayer);
            root.OnLayerDeactivated += (layer, isChildLayer) => closed.Add(layer.Depth + " " + isChildLayer);
            Assert.Same(Channel(root), Channel(shared));
            Assert.NotSame(Channel(root), Channel(own));
            Assert.Same(own, root.TopLayer);
            Assert.Equal(new[] { "A", "Shown", "Shown" }, entered);

            // YesEvent on the own channel closes only that layer. Its handler reports "1 False",
            // then the root reports the same depth-1 layer as "1 True". The shared layer is on top
            // again.
            Channel(own).Invoke(new YesEvent());
            root.UpdateLinks(true);
            Assert.Equal(new[] { "1 False", "1 True" }, closed);
            Assert.Same(shared, root.TopLayer);

            // After the child layer closed, the root's StateClosedRule holds and A moves to B.
            root.UpdateLinks(true);
            Assert.Equal(new[] { "A", "Shown", "Shown", "B" }, entered);
            // The shared popup listens on the root's channel, so a YesEvent there closes it and
            // leaves the root on top.
            Channel(root).Invoke(new YesEvent());
            root.UpdateLinks(true);
            Assert.Same(root, root.TopLayer);
        }

        [Fact]
        public void ScopedServicesStartWithTheStateThatRequestsThemAndStopWithTheFlow()
        {
            // The scoped service is named by its type. It is blocking once A is entered, still
            // blocking after the move to B, and released only when the activator is deactivated.
            LayerActivator activator = Run(Graph("Scoped",
                "{\"name\":\"A\",\"scopedServices\":[\"Game.BlockGameInputService\"]},{\"name\":\"B\"}",
                Link("A", "B", "Fenralor.Utils.NextEvent")));
            BlockGameInputService service = GlobalServiceLocator.Instance.Get<BlockGameInputService>();
            Assert.True(service.Blocked);

            Channel(activator).Invoke(new NextEvent());
            activator.UpdateLinks(true);
            Assert.True(service.Blocked);

            activator.Deactivate();
            Assert.False(service.Blocked);
        }

        [Fact]
        public void UpdatableActionsAreCalledEveryFrameWhileTheirStateIsActive()
        {
            // While A is active, its back-button action raises a BackEvent on the channel when
            // Escape is down, and A links to B on that event.
            LayerActivator activator = Run(Graph("Back",
                "{\"name\":\"A\",\"actions\":[{\"$type\":\"Fenralor.Utils.NodeCore.BackButtonNavigationAction\"}]},{\"name\":\"B\"}",
                Link("A", "B", "Fenralor.Utils.BackEvent")));
            int backs = 0;
            Channel(activator).Subscribe<BackEvent>(e => backs++);

            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step();
            Assert.Equal(1, backs);

            activator.UpdateLinks(true);
            // The key is released for a frame and pressed again. B has no back action, so the
            // count stays at 1.
            Input.SetKey(KeyCode.Escape, false);
            EngineLoop.Step();
            Input.SetKey(KeyCode.Escape, true);
            EngineLoop.Step();
            Assert.Equal(1, backs);
            Assert.Equal(new[] { "A", "B" }, entered);
        }

        [Fact]
        public void GameFlowWaitsForTheMissionStartWhileTutorialFlowStartsAtOnce()
        {
            // All three components are set to the AppFlow data. Reflection then gives the game and
            // tutorial flows a bare two-state graph in its place.
            FlowLayerStack stack = new GameObject("Flow").AddComponent<FlowLayerStack>();
            GameFlow gameFlow = new GameObject("Game").AddComponent<GameFlow>();
            TutorialFlow tutorialFlow = new GameObject("Tutorial").AddComponent<TutorialFlow>();
            foreach (MonoBehaviour flow in new MonoBehaviour[] { stack, gameFlow, tutorialFlow })
            {
                JsonUtility.FromJsonOverwrite("{\"stateMachine\":{\"stateMachineData\":\"AppFlow\"}}", flow);
            }
            // The level flows run the menu states without the menus' views (those belong to the app flow).
            StateMachineData menuStates = Graph("Menus", "{\"name\":\"ChapterSelect\"},{\"name\":\"MissionSelect\"}", Link("ChapterSelect", "MissionSelect", "Fenralor.Utils.NextEvent"));
            foreach (StateMachineMonoBehaviour flow in new StateMachineMonoBehaviour[] { gameFlow, tutorialFlow })
            {
                typeof(StateMachine).GetField("stateMachineData", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(flow.StateMachine, menuStates);
            }
            EngineLoop.Step();
            Follow(gameFlow.Activator);
            // The tutorial flow is already running after one frame, so its NextEvent takes it to
            // MissionSelect. Meanwhile the followed game flow enters no state.
            Channel(tutorialFlow.Activator).Invoke(new NextEvent());
            EngineLoop.Step(2);
            Assert.Equal("MissionSelect", tutorialFlow.Activator.PreviousLink.Destination.Name);
            Assert.Empty(entered);

            // Activating the mission starts the game flow, which enters its first state on the
            // next frame.
            GlobalServiceLocator.Instance.Get<MissionActivatorService>().ActivateMission(null, false);
            EngineLoop.Step();
            Assert.Equal(new[] { "ChapterSelect" }, entered);
        }

        [Fact]
        public void PopupServiceShowsTheConfiguredPopupAndCallsBackOnceItsNoButtonClosesIt()
        {
            FlowLayerStack stack = Engine.AppFlow();
            EngineLoop.Step();
            PopupService popupService = GlobalServiceLocator.Instance.Get<PopupService>();
            Follow(stack.Activator);
            var callbacks = new List<ILayerActivator>();

            // An unknown popup key returns null and calls the callback once with null.
            Assert.Null(popupService.ShowDialog("UNKNOWN", callbacks.Add));
            Assert.Equal(new ILayerActivator[] { null }, callbacks);

            // REVIEW_APP pushes a layer on top of the stack's activator, and that layer enters the
            // ReviewPopup state.
            ILayerActivator layer = popupService.ShowDialog(Popups.REVIEW_APP, callbacks.Add);
            ReviewPopup popup = Object.FindObjectOfType<ReviewPopup>();
            Assert.Same(layer, stack.Activator.TopLayer);
            Assert.Equal(new[] { "ReviewPopup" }, entered);

            // The private noButton is read by reflection so its click can be invoked directly.
            Button noButton = (Button) typeof(PopupBase).GetField("noButton", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(popup);
            noButton.onClick.Invoke();
            EngineLoop.Step(2);
            // After two frames the callback has had the closed layer, the stack's own activator is
            // on top again and the popup object is gone.
            Assert.Equal(new[] { null, layer }, callbacks);
            Assert.Same(stack.Activator, stack.Activator.TopLayer);
            Assert.Null(Object.FindObjectOfType<ReviewPopup>());
        }
    }
}
