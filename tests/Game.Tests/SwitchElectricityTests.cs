/*
 * Each test loads a level by name and map, sometimes with extra object lines (Load) or with lines
 * rewritten or services set up in a callback (Play), then drives the player with swipes, taps on
 * named objects or world points, and engine steps. It then checks element states, the player's
 * position and life, graph nodes, events and played clips. Elements are looked up by their name
 * and load position, so a changed level file can break a lookup even when the behaviour still
 * holds.
 */
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Switches, doors, electricity, lasers and data points, played on the example's level files.
    /// </summary>
    [Collection("Engine")]
    public class SwitchElectricityTests : LevelFileTests
    {
        /// <summary>
        /// Reads the World's graph through the global service locator on every use, so it always
        /// reflects the level loaded last.
        /// </summary>
        private static LevelGraph Graph { get { return GlobalServiceLocator.Instance.Get<World>().Graph; } }

        [Fact]
        public void ASwitchOpensItsDoor()
        {
            Load("SwitchDoor", "Dubai_02");
            Tap("ElectricalSwitch@0,0.5,0.5");
            Assert.True(Element<ElectricalDoor>("ElectricalDoor@1.5,0.5,0").IsOn);
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
        }

        [Fact]
        public void ASwitchThatStartsOnIsDrawnOnAndItsDoorStartsOpen()
        {
            // The replacement switch line sets startOn=true, so both the animator's switch-on flag
            // and the open door are checked without any tap.
            Load("SwitchDoor", "Dubai_02", "ElectricalSwitch 0 0.5 0.5 N id=Red startOn=true gizmoRoot=child switchAnimator=child");
            var electricalSwitch = Element<ElectricalSwitch>("ElectricalSwitch@0,0.5,0.5");
            Assert.True(electricalSwitch.AnimatorWrapper.Animator.GetBool(AnimationConstants.SWITCH_ON_HASH));
            Assert.True(Element<ElectricalDoor>("ElectricalDoor@1.5,0.5,0").IsOn);
        }

        [Fact]
        public void ASwitchOutOfReachOffersNoInput()
        {
            Load("SwitchDoor", "Dubai_02");
            // One step east takes the player out of the switch's reach and the step back restores
            // it, so the offered inputs are rebuilt after each move.
            Engine.Swipe(1, 0);
            Assert.DoesNotContain(Player.Inputs, input => input is SwitchInput);
            Engine.Swipe(-1, 0);
            Assert.Contains(Player.Inputs, input => input is SwitchInput);
        }

        [Fact]
        public void ADirectionalSwitchMovesTheLiftThatCarriesYou()
        {
            Load("SwitchLift", "Dubai_02");
            // The switch is not offered from the start tile; the player must first step onto the
            // lift, and the tap point is one of the switch's buttons.
            Assert.DoesNotContain(Player.Inputs, input => input is DirectionalSwitchInput);
            Engine.Swipe(1, 0);
            Tap(new Vector3(0.65f, 0, 0.5f));
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
            Assert.Equal(new Vector3(2, 0, 0), Element<DirectionalSurfaceLift>("DirectionalSurfaceLift@1,0,0").transform.position);
            Engine.Swipe(1, 0);
            Assert.Equal(new Vector3(3, 0, 0), PlayerAt);
        }

        [Fact]
        public void APressurePlateHoldsItsDoorOpenWhileStoodOn()
        {
            Load("PressurePlate", "Dubai_02");
            var door = Element<ElectricalDoor>("ElectricalDoor@1.5,0.5,0");
            Engine.Swipe(1, 0);
            Assert.True(door.IsOn);
            // Leaving the plate for (2,0,0) turns the door off again, even though the player has
            // already passed through.
            Engine.Swipe(1, 0);
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
            Assert.False(door.IsOn);
        }

        [Fact]
        public void GatheringADataPointCountsForTheCollectObjective()
        {
            Load("DataPoint", "Afghanistan_01");
            // Single() fails unless the collection holds exactly one collect objective, and it is
            // fetched before gathering so the same object shows the count rising to 1.
            var objective = GlobalServiceLocator.Instance.Get<MissionObjectiveService>().GetCollection("Afghanistan_01")
                .CurrentObjectives.OfType<CollectItemObjective>().Single();
            Engine.Swipe(1, 0);
            Tap("DataGathering@1,0.5,0.5");
            Assert.True(Element<DataGathering>("DataGathering@1,0.5,0.5").Used);
            Assert.Equal(1f, objective.CurrentValue);
            // a used data point offers nothing more
            Assert.DoesNotContain(Player.Inputs, input => input is GatherDataInput);
        }

        [Fact]
        public void ALaserOpensItsReceptacleAndKillsInItsBeam()
        {
            Load("Laser", "Dubai_02");
            var receptacle = Element<LaserReceptacle>("LaserReceptacle@3,0.4,1");
            Assert.False(receptacle.IsOn);
            // The receptacle turns on at the tap itself, while the door behind it is only checked
            // after the next move.
            Tap("ElectricalSwitch@0,0.5,-0.5");
            Assert.True(receptacle.IsOn);
            // the switches are read again as the turn ends: the next move finds the door open
            Engine.Swipe(1, 0);
            Assert.True(Element<ElectricalDoor>("ElectricalDoor@2.5,0.5,0").IsOn);
            // Stepping north from (1,0,0) puts the player into the beam, which kills him and
            // raises a death event.
            Engine.Swipe(0, 1);
            Assert.False(Player.Alive);
            Assert.NotEmpty(events.OfType<PlayerDiedEvent>());
        }

        [Fact]
        public void ALiveWireElectrifiesMetalAndWaterAndStepsOnTheMetalKill()
        {
            Load("LiveWire", "Dubai_02");
            // Both are live right after loading, before any move.
            Assert.True(Element<MetalObstacle>("MetalObstacle@2,0,0").Electrified);
            Assert.True(Element<Water>("Water@2,-0.5,1").Electrified);
            Engine.Swipe(1, 0);
            Assert.True(Player.Alive);
            // the turn's end shows the electricity on what is live
            Assert.NotNull(EngineLoop.Find("Electricity(Clone)"));
            // The first step lands beside the metal and is survived; this second step onto it
            // kills.
            Engine.Swipe(1, 0);
            Assert.False(Player.Alive);
        }

        [Fact]
        public void ASwitchedOffWireLeavesTheMetalSafe()
        {
            Load("LiveWire", "Dubai_02");
            Engine.Swipe(1, 0);
            // Tapped from (1,0,0), where the switch is in reach; it clears the metal's
            // electrification at once.
            Tap("ElectricalSwitch@1,0.5,-0.5");
            Assert.False(Element<MetalObstacle>("MetalObstacle@2,0,0").Electrified);
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Assert.True(Player.Alive);
            Assert.Equal(new Vector3(3, 0, 0), PlayerAt);
        }

        [Fact]
        public void AValveStartsAndStopsItsGasPipe()
        {
            Load("GasPipe", "Dubai_02");
            Assert.Empty(Graph.GetNodes<Gas>());
            Tap("Valve@0,0.5,-0.5");
            // The gas node's position is compared by squared distance under 1e-6, which allows for
            // float error at the 0.5 height.
            Assert.True((Graph.GetNodes<Gas>().Single().Position - new Vector3(1, 0.5f, 0)).sqrMagnitude < 1e-6f);
            // The second tap closes the valve; the gas node is only checked after a following move
            // ends the turn.
            Tap("Valve@0,0.5,-0.5");
            Engine.Swipe(1, 0);
            Assert.Empty(Graph.GetNodes<Gas>());
        }

        [Fact]
        public void ABatteryPushedIntoItsBayPowersTheDoor()
        {
            Load("BatteryDoor", "Dubai_02");
            var bay = Element<BatteryBay>("BatteryBay@2,0,0");
            Assert.False(bay.IsOn);
            // This button pushes the battery into its bay, which turns the bay on and opens the
            // way north to (1,0,2).
            Tap("InteractionButton(Clone)");
            Assert.True(bay.IsOn);
            Engine.Swipe(0, 1);
            Engine.Swipe(0, 1);
            Assert.Equal(new Vector3(1, 0, 2), PlayerAt);
        }

        [Fact]
        public void ADirectionalSwitchRunsTheConveyorUnderABox()
        {
            Load("Conveyor", "Dubai_02");
            // The tap point is the switch's button; after 60 steps the box has ridden from (1,0,1)
            // to (2,0,1).
            Tap(new Vector3(-0.35f, 0, -0.5f));
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(2, 0, 1), At("Box@1,0,1"));
        }

        [Fact]
        public void AHintOfADirectionalSwitchOffersTheSwitchDuringItsPlayback()
        {
            Load("Conveyor", "Dubai_02");
            Tap(new Vector3(-0.35f, 0, -0.5f));
            // The hint comes from the Load run's events and is scheduled inside Play's callback,
            // so it is in place when the reloaded level starts.
            HintEntry hint = events.OfType<HintEntry>().Last();
            Play("Conveyor", "Dubai_02", lines =>
            {
                GlobalServiceLocator.Instance.Get<HintPlaybackService>().SchedulePlayback("Switch", new List<HintEntry> { hint });
                return lines;
            });
            // During playback exactly one directional switch input is offered, and tapping it
            // still runs the conveyor.
            Assert.Single(Player.Inputs.OfType<DirectionalSwitchInput>());
            Tap(new Vector3(-0.35f, 0, -0.5f));
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(2, 0, 1), At("Box@1,0,1"));
        }

        [Fact]
        public void BothButtonsOfAnEastFacingDirectionalSwitchCanBeTapped()
        {
            // the switch west of the start, its buttons south and north of it
            Play("Conveyor", "Dubai_02", lines => lines.Select(l => l.StartsWith("DirectionalSwitch") ? "DirectionalSwitch -0.5 0 0 E id=Green gizmoTransform=child" : l).ToArray());
            Tap(new Vector3(-0.5f, 0, -0.35f));
            // Each tap's hint carries the tapped button's z, showing that the two buttons are told
            // apart.
            Assert.Equal(-0.35f, events.OfType<HintEntry>().Last().positionIcon.z, 3);
            Tap(new Vector3(-0.5f, 0, 0.35f));
            Assert.Equal(0.35f, events.OfType<HintEntry>().Last().positionIcon.z, 3);
            EngineLoop.Step(60);
            Assert.Equal(new Vector3(2, 0, 1), At("Box@1,0,1"));
        }

        [Fact]
        public void ABoxInTheBeamKeepsTheLaserFromItsReceptacle()
        {
            // The added stone tile and box at (2,0,1) stand between laser and receptacle, so the
            // door stays shut and three swipes east stop at (2,0,0).
            Load("Laser", "Dubai_02", "Surface 2 0 1 normal=Y surfaceType=Stone", "Props/Box 2 0 1 E");
            Tap("ElectricalSwitch@0,0.5,-0.5");
            Engine.Swipe(1, 0);
            Assert.False(Element<LaserReceptacle>("LaserReceptacle@3,0.4,1").IsOn);
            Engine.Swipe(1, 0);
            Engine.Swipe(1, 0);
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
        }

        [Fact]
        public void LightningConductsIntoMetalButPassesWoodBy()
        {
            Load("Conduction", "Dubai_02", "Props/Box 1 0 1 E");
            // before the storm's first step, the distant lightning's clip thunders
            EngineLoop.Step(150);
            Assert.Contains("DistantThunder", played);
            var lightning = Element<Lightning>("Lightning@0,0,2");
            Engine.Swipe(1, 0);
            Engine.Swipe(-1, 0);
            // beside the wooden box it went on
            Assert.Equal(new Vector3(2, 0, 2), lightning.transform.position);
            Engine.Swipe(1, 0);
            // After another turn the lightning has moved onto the metal obstacle's tile,
            // electrifying it, so the next moves lead the player into death.
            Assert.Equal(new Vector3(2, 0, 1), lightning.transform.position);
            Assert.True(Element<MetalObstacle>("MetalObstacle@2,0,1").Electrified);
            Engine.Swipe(1, 0);
            Engine.Swipe(0, 1);
            Assert.False(Player.Alive);
        }

        [Fact]
        public void ARobotSawCutsWhoStandsInFrontOfIt()
        {
            Load("RobotSaw", "Dubai_02");
            Engine.Swipe(1, 0);
            Engine.Swipe(-1, 0);
            // After two turns the saw has moved from x=3 to x=2, and the player, back where he
            // began, is still alive; the next swipe east brings him in front of it.
            Assert.Equal(new Vector3(2, 0, 0), At("RobotSaw@3,0,0"));
            Assert.True(Player.Alive);
            Engine.Swipe(1, 0);
            Assert.False(Player.Alive);
        }
}
}
