using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Push and pull, water, the bus, ice and floors, played on the example's level files.
    /// </summary>
    [Collection("Engine")]
    public class PushWaterVehicleTests : LevelFileTests
    {
        private IEnumerable<string> Commands { get { return events.OfType<HintEntry>().Select(h => h.CommandType); } }

        [Fact]
        public void PushingABoxMovesItOneTileAndThePlayerFollows()
        {
            Load("PushAndPull", "Dubai_02");
            Tap(BUTTON);
            Assert.Equal(new Vector3(2, 0, 0), At("MetalBox@1,0,0"));
            Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
            Assert.Equal(new[] { CommandConstants.PUSH_COMMAND }, Commands);
            // the tile the box left is walkable again
            Engine.Swipe(-1, 0);
            Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
        }

        [Fact]
        public void WithAControllerTheStickPicksThePushButtonAndThePlayerStillWalksAfterTwoPushes()
        {
            Play("PushAndPull", "Dubai_02", lines =>
            {
                GlobalServiceLocator.Instance.Get<InputSchemeService>().SetInputScheme(InputSchemeService.InputScheme.Controller);
                return lines;
            });
            var mapping = GlobalServiceLocator.Instance.Get<ControllerInputMappingService>().GetCurrentMapping();
            // the camera looks north, so the stick's right points east
            Input.SetAxis(mapping.RightStickHorizontalAxis, 1);
            for (int i = 0; i < 2; i++)
            {
                EngineLoop.Step(2);
                Input.SetButton(mapping.Button0, true);
                EngineLoop.Step();
                Input.SetButton(mapping.Button0, false);
                EngineLoop.Step(60);
            }
            Assert.Equal(new Vector3(3, 0, 0), At("MetalBox@1,0,0"));
            // the first push's button, gone, lay where the player now stands
            Input.SetAxis(mapping.RightStickHorizontalAxis, 0);
            EngineLoop.Step(2);
            Input.SetAxis(mapping.LeftStickHorizontalAxis, -1);
            EngineLoop.Step(2);
            Input.SetAxis(mapping.LeftStickHorizontalAxis, 0);
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
        }

        [Fact]
        public void ATapOnAButtonInsideACameraAreaAndAPointOfInterestAreaReachesTheButton()
        {
            Load("PushAndPull", "Dubai_02", "Level/CameraArea 1 0 0", "Level/PointOfInterestArea 2 0 0");
            Tap(BUTTON);
            Assert.Equal(new Vector3(2, 0, 0), At("MetalBox@1,0,0"));
        }

        [Fact]
        public void AnOilBarrelKickedOffAStepDropsWhereTheMarkerShowedAndThePlayerStays()
        {
            Load("Barrel", "Dubai_02");
            Assert.Equal(new Vector3(2, -0.5f, 0), At("DropQuad(Clone)"));
            Tap(BUTTON);
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(2, -0.5f, 0), At("OilBarrel@1,0,0"));
            Assert.Equal(new Vector3(0, 0, 0), PlayerAt);
            Assert.Null(EngineLoop.Find("DropQuad(Clone)"));
        }

        [Fact]
        public void APushIntoTheLevelsEdgeOrAWallIsNotOffered()
        {
            Load("PushAndPull", "Dubai_02");
            Tap(BUTTON);
            // the push button shows on the tile the box goes to; a pull button shows too
            Tap(new Vector3(3, 0, 0));
            Assert.Equal(new Vector3(3, 0, 0), At("MetalBox@1,0,0"));
            Assert.DoesNotContain(Player.Inputs, i => i is PushInput);

            // a wall (a raised tile over the one beyond the box) blocks the first push
            Load("PushAndPull", "Dubai_02", "Surface 2 0.5 0 normal=Y");
            Assert.DoesNotContain(Player.Inputs, i => i is PushInput);
            Assert.Null(EngineLoop.Find(BUTTON));
            Assert.Equal(new Vector3(1, 0, 0), At("MetalBox@1,0,0"));
        }

        [Fact]
        public void PullingTheCartBacksThePlayerAwayFromItAndAPushedCartRollsOn()
        {
            Load("PushAndPull", "Dubai_02");
            // with no tile behind the player, the box beside the start can't be pulled
            Assert.DoesNotContain(Player.Inputs, i => i is PullInput);
            Engine.Swipe(0, 1);
            Engine.Swipe(0, 1);
            Engine.Swipe(0, 1);
            // the cart stands at the lane's end: it can only be pulled
            Assert.DoesNotContain(Player.Inputs, i => i is PushInput);
            Tap(BUTTON);
            Assert.Equal(new Vector3(0, 0, 3), At("ShoppingCart@0,0,4"));
            Assert.Equal(new Vector3(0, 0, 2), PlayerAt);
            Assert.Equal(CommandConstants.PULL_COMMAND, Commands.Last());

            // the pull's arrow stands behind the player, the push's over the tile beyond the cart
            // (tapped at its far corner, which the cart doesn't hide)
            Tap(new Vector3(0, 0, 1));
            Assert.Equal(new Vector3(0, 0, 2), At("ShoppingCart@0,0,4"));
            Tap(new Vector3(0, 0.2f, 3.2f));
            EngineLoop.Step(120);
            // pushed one tile, to (0,0,3), the cart keeps its motion to the lane's end
            Assert.Equal(new Vector3(0, 0, 4), At("ShoppingCart@0,0,4"));
            Assert.Equal(new Vector3(0, 0, 2), PlayerAt);
            Assert.Contains("CartRoll", played);
        }

        [Fact]
        public void ThePlayerWalksIntoWaterSwimsAndClimbsOutWhereABoxFloats()
        {
            Load("Water", "Afghanistan_01");
            Tap(BUTTON);
            var box = EngineLoop.Find("Box@1,0,0").GetComponent<Box>();
            Assert.True(box.IsFloating);
            Assert.Equal(new Vector3(2, 0, 0), box.transform.position);
            foreach (Vector2 swipe in new[] { new Vector2(0, 1), new Vector2(1, 0), new Vector2(1, 0), new Vector2(1, 0), new Vector2(1, 0) })
            {
                Engine.Swipe(swipe.x, swipe.y);
            }
            Assert.Equal(new Vector3(5, 0, 1), PlayerAt);
            // the level's water-shader settings are on the water material
            Assert.Contains("_AreasizeM=3", Resources.Load<Material>("Materials/Water").Properties());
            Assert.Equal(new[] { CommandConstants.PUSH_COMMAND, CommandConstants.WALK_COMMAND, CommandConstants.ENTER_WATER_COMMAND,
                CommandConstants.SWIM_COMMAND, CommandConstants.SWIM_COMMAND, CommandConstants.EXIT_WATER_COMMAND }, Commands);
        }

        [Fact]
        public void TheWaterIsLeftOnlyOntoABankAtItsLevel()
        {
            // the far bank stands half a unit above the water
            Load("Water", "Afghanistan_01", "Surface 5 0.5 0 normal=Y");
            Tap(BUTTON);
            Engine.Swipe(0, 1);
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            // in the middle of the pool nothing dry is near
            Assert.DoesNotContain(Player.Inputs, i => i is ExitWaterInput);
            Engine.Swipe(1, 0);
            Engine.Swipe(0, -1);
            Assert.Equal(new Vector3(4, 0, 0), PlayerAt);
            Assert.DoesNotContain(Player.Inputs, i => i is ExitWaterInput);
            Engine.Swipe(1, 0);
            Assert.Equal(new Vector3(4, 0, 0), PlayerAt);
            Engine.Swipe(0, 1);
            Engine.Swipe(1, 0);
            Assert.Equal(new Vector3(5, 0, 1), PlayerAt);
        }

        [Fact]
        public void ThePlayerBoardsTheBusDrivesItWithItsButtonAndGetsOff()
        {
            Load("Bus", "Orlando_01");
            Engine.Swipe(-1, 0);
            Tap("ExitButton(Clone)");
            Assert.NotNull(Player.CurrentVehicle);
            Tap("BusButton(Clone)");
            Assert.Equal(new Vector3(2, 0, 0), At("Bus@0,0,0"));
            Assert.True(At("Door") == new Vector3(2, 0.5f, -0.5f));
            Assert.Equal(new Vector3(2, 0.5f, 0), PlayerAt);
            Tap("ExitButton(Clone)");
            Assert.Null(Player.CurrentVehicle);
            Assert.Equal(new Vector3(2, 0, -1), PlayerAt);
            // the boarding clip starts the engine's loop
            Assert.Contains("BusEngine", played);
            Assert.Equal(new[] { CommandConstants.WALK_COMMAND, CommandConstants.ENTER_VEHICLE_COMMAND, CommandConstants.MOVE_VEHICLE_COMMAND,
                CommandConstants.EXIT_VEHICLE_COMMAND }, Commands);
        }

        [Fact]
        public void ThePlayerSlidesOverIceUntilStoneOrARiseStopsHim()
        {
            Load("Ice", "ISS_01");
            Engine.Swipe(1, 0);
            EngineLoop.Step(120);
            Assert.Equal(new Vector3(4, 0, 0), PlayerAt);
            Assert.False(Player.HasMomentum);
            Assert.Contains("SlideIce", played);

            // a tile half a unit up where the stone was: the slide bumps against it on the last ice
            Load("Ice", "ISS_01", "Surface 4 0.5 0 normal=Y");
            Engine.Swipe(1, 0);
            EngineLoop.Step(120);
            Assert.Equal(new Vector3(3, 0, 0), PlayerAt);
        }

        [Fact]
        public void ACrackedFloorGivesWayTheSecondTimeItIsWalkedOn()
        {
            Load("CrackedFloor", "ISS_01");
            var glass = EngineLoop.Find("BreakableSurface@1,0,0").GetComponent<BreakableSurface>();
            Engine.Swipe(1, 0);
            EngineLoop.Step(60);
            Assert.Equal(1, glass.CurrentState);
            Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
            Engine.Swipe(1, 0);
            Engine.Swipe(-1, 0);
            EngineLoop.Step(60);
            Assert.True(glass.IsBroken);
            Assert.Equal(new Vector3(1, -2, 0), PlayerAt);
            // the broken floor is gone from the walkable graph
            Engine.Swipe(0, 1);
            Assert.Equal(new Vector3(1, -2, 1), PlayerAt);
        }

        [Fact]
        public void WaterLeaksThroughABrokenFloorIntoTheLowerPoolAndTheFloatingBoxSinksWithIt()
        {
            Load("Leak", "Afghanistan_01");
            var upper = EngineLoop.Find("Water@1,-1,1").GetComponent<Water>();
            var lower = EngineLoop.Find("Water@1,-4,0.5").GetComponent<Water>();
            var box = EngineLoop.Find("Box@1,0,2").GetComponent<Box>();
            Assert.True(box.IsFloating);
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Engine.Swipe(-1, 0);
            EngineLoop.Step(100);
            Assert.Equal(new Vector3(1, -3, 0), PlayerAt);
            Assert.Equal(1f, upper.CurrentLevel);

            Engine.Swipe(0, 1);
            EngineLoop.Step(200);
            Assert.Single(events.OfType<LeakableStartLeakingEvent>());
            Assert.Contains("WaterStream", played);
            Assert.Equal(0.5f, upper.CurrentLevel, 3);
            Assert.Equal(1.5f, lower.CurrentLevel, 3);
            Assert.True(box.IsFloating);
            Assert.Equal(-0.5f, box.transform.position.y, 3);
            Assert.Equal(-2.5f, PlayerAt.y, 3);
            // the upper pool now stands level with the hole: nothing more flows
            Engine.Swipe(0, -1);
            EngineLoop.Step(200);
            Assert.Single(events.OfType<LeakableStartLeakingEvent>());
        }

        [Fact]
        public void ALiftCarriesThePlayerUpWhileHeStandsOnItsPlate()
        {
            Load("Lift", "ISS_01");
            Engine.Swipe(1, 0);
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(1, 0.5f, 0), At("PlateLift@1,0.5,0"));
            Assert.Equal(new Vector3(1, 1, 0), PlayerAt);
            Engine.Swipe(1, 0);
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(2, 1, 0), PlayerAt);
            // off the plate, the lift sinks back
            Assert.Equal(new Vector3(1, 0, 0), At("PlateLift@1,0.5,0"));
        }
    }
}
