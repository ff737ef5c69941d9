/*
 * Builds levels either from the example file through Engine.PlayLevel or by hand, then plays them
 * with swipes and checks the graph, the player and the recorded events. By hand, Begin resets the
 * engine and makes an inactive Level root with a Block child. Add, Tile, Stairs and Child put
 * components under the block, and FinishObjects adds GraphBlock, GraphCreator, the level camera
 * and optionally a GameFlow before activating the root. Play then records every global event and
 * steps three frames. The graph is read from the World service and the player from the service
 * locator on each access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Levels built as a scene would hold them (elements under a GraphBlock, a GraphCreator, the
    /// level camera and the GameFlow running the turn loop), played with swipes through the frame
    /// loop. The camera looks north, so a swipe up goes +z and a swipe right +x.
    /// </summary>
    [Collection("Engine")]
    public class LevelTests
    {
        /// <summary>
        /// Kept inactive until FinishObjects, so the components added under it wait for activation.
        /// </summary>
        private GameObject root;
        /// <summary>
        /// Parent of every element; it receives the GraphBlock once all elements are placed.
        /// </summary>
        private GameObject block;
        /// <summary>
        /// Events since PlayLevel or Play; Count and the hint-order assertions read it.
        /// </summary>
        private readonly List<object> events = new List<object>();

        private Player Player { get { return GlobalServiceLocator.Instance.Get<Player>(); } }
        /// <summary>
        /// Read anew on each access, so it reflects the graph after a replay as well.
        /// </summary>
        private LevelGraph Graph { get { return GlobalServiceLocator.Instance.Get<World>().Graph; } }

        /// <summary>
        /// The example's level (example/levels/Dubai_01.txt): a ledge east of the start, a step down to a
        /// checkpoint facing back, a flight of stairs north, a drop east off the top and the exit.
        /// </summary>
        private void BuildDemoLevel()
        {
            // The identity edit plays the file unchanged; the list is passed so PlayLevel records
            // events into it, and three frames let the level settle.
            Engine.PlayLevel("Dubai_01", "Dubai_01", lines => lines, events);
            EngineLoop.Step(3);
        }

        private void Begin()
        {
            Engine.Clean();
            Objects();
        }

        private void Objects()
        {
            root = new GameObject("Level");
            // Deactivated before any component is added: Unity delays Awake and OnEnable of
            // components under an inactive root until it is activated.
            root.SetActive(false);
            block = new GameObject("Block");
            block.transform.SetParent(root.transform, false);
        }

        private T Add<T>(float x, float y, float z, float facing = 0f, string json = "{}") where T : Component
        {
            // Names carry the type and position, for example "Surface 1,0,0".
            var go = new GameObject(typeof(T).Name + " " + x + "," + y + "," + z);
            go.transform.SetParent(block.transform, false);
            // Root and block stay at the origin unrotated, so this world position is also the
            // local one.
            go.transform.position = new Vector3(x, y, z);
            // facing is a yaw in degrees; 90 turns the object's forward from +z to +x, as for the
            // exit in the colour test.
            go.transform.rotation = Quaternion.Euler(0f, facing, 0f);
            T component = go.AddComponent<T>();
            // JSON overwrites only the fields it names; the default "{}" leaves every field as it
            // is.
            JsonUtility.FromJsonOverwrite(json, component);
            return component;
        }

        private Surface Tile(Vector3 p)
        {
            return Add<Surface>(p.x, p.y, p.z, 0f, "{\"normal\":\"Y\"}");
        }

        private void Stairs(float x, float y, float z)
        {
            Stairs stairs = Add<Stairs>(x, y, z);
            // Both children sit half a unit up, so stairs placed at (0, 0.5, 2) have their surface
            // at (0, 1, 2), where the stairs test expects the player.
            Child(stairs, "surfacePoint", Vector3.up * 0.5f);
            Child(stairs, "pipTransform", Vector3.up * 0.5f);
        }

        private static void Child(Component component, string field, Vector3 offset)
        {
            var child = new GameObject(field);
            child.transform.SetParent(component.transform, false);
            child.transform.localPosition = offset;
            // A private instance field is looked up by name; if none exists GetField returns null
            // and SetValue throws.
            FieldInfo info = component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic);
            // The child is stored as a GameObject or as its Transform, matching the field's
            // declared type.
            info.SetValue(component, info.FieldType == typeof(GameObject) ? (object)child : child.transform);
        }

        private void Finish(bool flow)
        {
            FinishObjects(flow);
            Play();
        }

        private void FinishObjects(bool flow)
        {
            block.AddComponent<GraphBlock>();
            root.AddComponent<GraphCreator>();
            // Swipe directions turn into world directions through this camera.
            Engine.LevelCamera(new Vector3(2f, 10f, -7f));
            if (flow)
            {
                // The GameFlow that runs the turn loop is only added when moves are played; the
                // blocking test inspects the graph alone and passes false.
                JsonUtility.FromJsonOverwrite("{\"stateMachine\":{\"stateMachineData\":\"GameFlow\"}}", new GameObject("GameFlow").AddComponent<GameFlow>());
            }
            // Activating the root runs the delayed Awake and OnEnable of everything added above.
            root.SetActive(true);
        }

        private void Play()
        {
            GlobalServiceLocator.Instance.Get<GlobalEvents>().SubscribeToAnyEvent(events.Add);
            // Three frames let the graph build and the player spawn before any assertion.
            EngineLoop.Step(3);
        }

        private void Swipe(float x, float y)
        {
            Engine.Swipe(x, y);
        }

        private Vector3 PlayerAt { get { return Player.CurrentNode.SurfacePosition; } }

        private int Count<T>() { return events.OfType<T>().Count(); }

        private Link LinkAt(Vector3 a, Vector3 b)
        {
            // First throws if no node lies at either position; GetLink returns null when the two
            // nodes are not linked, which several assertions rely on.
            return Graph.GetLink(Graph.Nodes.First(n => n.SurfacePosition == a), Graph.Nodes.First(n => n.SurfacePosition == b));
        }

        [Fact]
        public void GraphIsBuiltFromTheLevelsElements()
        {
            BuildDemoLevel();

            // The example level has 12 walkable nodes.
            Assert.Equal(12, Graph.Nodes.Count(n => n.SourceElement.IsLinkable));
            Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
            Assert.Equal(Link.Direction.Bidirectional, LinkAt(new Vector3(1, 0, 0), new Vector3(2, 0.5f, 0)).direction);
            Link drop = LinkAt(new Vector3(2, 1.5f, 6), new Vector3(3, 0, 6));
            // Whichever way the link is stored, the high node at (2, 1.5, 6) is the one the drop
            // leaves from.
            Assert.Equal(new Vector3(2, 1.5f, 6), drop.direction == Link.Direction.AtoB ? drop.NodeA.SurfacePosition : drop.NodeB.SurfacePosition);
            Assert.Null(LinkAt(new Vector3(0, 0, 1), new Vector3(1, 0, 0)));
            // every walkable tile shows a pip
            Assert.Equal(12, Graph.Nodes.Count(n => n.SourceElement.IsLinkable && n.SourceElement.PipTransform.childCount > 0));
        }

        [Fact]
        public void BlockingElementsCutOrNarrowLinks()
        {
            Begin();
            Add<PlayerStartLocation>(0, 0, 0, 0, "{\"Graphic\":\"Characters/Hero\"}");
            Tile(new Vector3(0, 0, 0));
            Tile(new Vector3(1, 0, 0));
            Tile(new Vector3(2, 0, 0));
            Tile(new Vector3(1, 1, 0));
            Tile(new Vector3(0, 0, 2));
            Tile(new Vector3(0, 0, 3));
            Tile(new Vector3(0, 0.5f, 2.5f));
            Finish(false);

            // a tile stacked on (1,0,0) makes it a wall: nothing links to its foot
            Assert.Null(LinkAt(new Vector3(0, 0, 0), new Vector3(1, 0, 0)));
            // the tower top links down one way only
            Link down = LinkAt(new Vector3(1, 1, 0), new Vector3(2, 0, 0));
            Assert.NotEqual(Link.Direction.Bidirectional, down.direction);
            // The foot of the tower has no link back up among its outgoing links.
            Assert.Empty(Graph.GetLinksFrom(Graph.Nodes.First(n => n.SurfacePosition == new Vector3(2, 0, 0))).Where(l => l == down));
            // something at head height between two tiles blocks the way
            Assert.Null(LinkAt(new Vector3(0, 0, 2), new Vector3(0, 0, 3)));
        }

        [Fact]
        public void TurnLoopTakesASwipeAndIgnoresOneTowardsNothing()
        {
            BuildDemoLevel();
            Assert.True(Player.Inputs.Count > 0);

            Swipe(-1, 0);
            Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
            // Nothing lies west of the start, so the swipe is dropped and no command is performed.
            Assert.Equal(0, Count<PerformCommandEvent>());

            Swipe(1, 0);
            Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
            Assert.Equal(1, Count<PerformCommandEvent>());
            // Exactly one hint entry, a walk, is recorded for the single move.
            Assert.Equal(CommandConstants.WALK_COMMAND, events.OfType<HintEntry>().Single().CommandType);
            Assert.Equal(1, GlobalServiceLocator.Instance.Get<MoveTrackerService>().MovesTaken);
            Assert.True(Player.Inputs.Count > 0);

            // the debug menu switches the input scheme to clicks and back: the swipe still moves
            Engine.ToggleDebugMenu();
            foreach (string button in new[] { "Input", "Click", "Swipe" })
            {
                GUILayout.Click(button);
                // One frame per click lets the debug menu react before the next button.
                EngineLoop.Step();
            }
            Engine.ToggleDebugMenu();
            Swipe(-1, 0);
            // The swipe back west still moves after the scheme went to clicks and back.
            Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
        }

        [Fact]
        public void PlayerClimbsALedgeAndStepsDown()
        {
            BuildDemoLevel();
            Swipe(1, 0);
            Swipe(1, 0);
            // First a walk to (1, 0, 0), then a climb onto the ledge at (2, 0.5, 0).
            Assert.Equal(new Vector3(2, 0.5f, 0), PlayerAt);
            Swipe(0, 1);
            Swipe(0, 1);
            // A walk north, then a fall down to the checkpoint tile at (2, 0, 2).
            Assert.Equal(new Vector3(2, 0, 2), PlayerAt);
            Assert.Equal(new[] { CommandConstants.WALK_COMMAND, CommandConstants.CLIMB_COMMAND, CommandConstants.WALK_COMMAND, CommandConstants.FALL_COMMAND },
                events.OfType<HintEntry>().Select(h => h.CommandType));
        }

        [Fact]
        public void PlayerGoesUpTheStairsOnlyAlongThem()
        {
            Begin();
            Add<PlayerStartLocation>(0, 0, 0, 0, "{\"Graphic\":\"Characters/Hero\"}");
            Tile(new Vector3(0, 0, 0));
            Stairs(0, 0, 1);
            Stairs(0, 0.5f, 2);
            Tile(new Vector3(0, 1.5f, 3));
            Tile(new Vector3(1, 0.5f, 2));
            Finish(true);

            Swipe(0, 1);
            Swipe(0, 1);
            // The first swipe enters the lower stairs and the second crosses to the upper ones,
            // whose surface is (0, 1, 2).
            Assert.Equal(new Vector3(0, 1, 2), PlayerAt);
            // a tile beside the stairs, half a step below and linked, is not a way off them
            Assert.NotNull(LinkAt(new Vector3(0, 1, 2), new Vector3(1, 0.5f, 2)));
            Swipe(1, 0);
            // The swipe east is ignored while on the stairs.
            Assert.Equal(new Vector3(0, 1, 2), PlayerAt);
            Swipe(0, 1);
            // Swiping north leaves the stairs onto the tile at (0, 1.5, 3).
            Assert.Equal(new Vector3(0, 1.5f, 3), PlayerAt);
            Assert.Equal(new[] { CommandConstants.ENTER_STAIRS_COMMAND, CommandConstants.TRAVERSE_STAIRS_COMMAND, CommandConstants.EXIT_STAIRS_COMMAND },
                events.OfType<HintEntry>().Select(h => h.CommandType));
        }

        [Fact]
        public void CheckpointIsRecordedOnceAndTheExitWins()
        {
            BuildDemoLevel();
            foreach (Vector2 swipe in new[] { new Vector2(1, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(0, 1) })
            {
                Swipe(swipe.x, swipe.y);
            }
            Assert.Equal(1, Count<CheckpointActivatedEvent>());
            // Four swipes reach the checkpoint at (2, 0, 2), which records a single checkpoint.
            Assert.Single(Player.Checkpoints);
            // the way back is closed
            Assert.DoesNotContain(Graph.Nodes, n => n.SurfacePosition == new Vector3(2, 0.5f, 1));

            // a retry starts at the checkpoint, with the way back still closed
            GlobalServiceLocator.Instance.Get<ReplayService>().Replay();
            EngineLoop.Step(3);
            // Replay puts the player back on the checkpoint tile.
            Assert.Equal(new Vector3(2, 0, 2), PlayerAt);
            Assert.DoesNotContain(Graph.Nodes, n => n.SurfacePosition == new Vector3(2, 0.5f, 1));

            foreach (Vector2 swipe in new[] { new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1), new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 0) })
            {
                Swipe(swipe.x, swipe.y);
            }
            // The checkpoint was not activated again after the replay.
            Assert.Equal(1, Count<CheckpointActivatedEvent>());
            Assert.Equal(new Vector3(4, 0, 6), PlayerAt);
            // Four moves north and two east reach the exit at (4, 0, 6), giving one win and one
            // Next.
            Assert.Equal(1, Count<WinEvent>());
            Assert.Equal(1, Count<NextEvent>());
            // the environment turn before the exit command cleared the last walk's momentum
            Assert.False(Player.HasMomentum);
        }

        [Fact]
        public void AnExitLeadsToTheEntranceOfItsColourInsteadOfWinning()
        {
            Begin();
            Add<PlayerStartLocation>(0, 0, 0, 0, "{\"Graphic\":\"Characters/Hero\"}");
            Tile(new Vector3(0, 0, 0));
            Tile(new Vector3(1, 0, 0));
            // An exit with id Blue on (1, 0, 0), turned to face east, with a graphic child.
            Child(Add<Exit>(1, 0, 0, 90, "{\"id\":\"Blue\"}"), "graphic", Vector3.zero);
            Tile(new Vector3(5, 0, 5));
            // The entrance with the same id is far from the exit, at (5, 0, 5).
            Add<Entrance>(5, 0, 5, 0, "{\"id\":\"Blue\"}");
            Finish(true);

            Swipe(1, 0);
            // Extra frames let the transfer to the entrance finish.
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(5, 0, 5), PlayerAt);
            Assert.Equal(0, Count<WinEvent>());
            // Arriving at the entrance counts as one checkpoint activation and no win.
            Assert.Equal(1, Count<CheckpointActivatedEvent>());
        }

        [Fact]
        public void ADeadPlayerGetsNoMoreInput()
        {
            BuildDemoLevel();
            Swipe(1, 0);

            Player.Kill();
            Assert.Equal(1, Count<PlayerDiedEvent>());
            // Killing the player clears its input list, so the later swipe does nothing.
            Assert.Empty(Player.Inputs);
            Swipe(1, 0);
            Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
            // Still only the one command from the first swipe.
            Assert.Equal(1, Count<PerformCommandEvent>());
        }
    }
}
