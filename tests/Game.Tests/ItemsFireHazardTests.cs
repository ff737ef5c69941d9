/*
 * Each test loads a level file through the inherited Play and drives the hero with Moves, where
 * every swipe or tap ends with 60 frames so a move finishes before the next. It then checks the
 * hero's node, inventory, element states, played clips and the events recorded since loading.
 * Because Engine.PlayLevel cleans the static engine and locator, the tests share the non-parallel
 * "Engine" collection. Lit subscribes only from the moment it is called, so fires started while
 * loading are not in its list.
 */
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Items, fire, robots, hazards, death and scripted moves, played on the example's level files
    /// (example/levels) as the example builds them, each as the scene of a mission started as the game
    /// starts it. The camera looks north, so a swipe up goes +z; interaction buttons are tapped.
    /// </summary>
    [Collection("Engine")]
    public class ItemsFireHazardTests : LevelFileTests
    {
        /// <summary>
        /// Starts the mission whose scene is the level file, without the lines that begin with one
        /// of the given prefixes.
        /// </summary>
        private void Play(string file, string mission, params string[] without)
        {
            // A line is dropped when it starts with any given prefix. So "Hammer" removes every
            // hammer line, while "OilSpill 3 0 0" removes only the spill at x 3 (and any line
            // beginning with those words).
            Play(file, mission, lines => lines.Where(l => !without.Any(l.StartsWith)).ToArray());
        }

        /// <summary>
        /// Plays moves in turn: R, L, U and D swipe that way, T taps the (first) interaction button.
        /// </summary>
        private static void Moves(string moves)
        {
            // A letter other than R, L, U, D or T gives a zero swipe: the button is pressed and
            // released without movement, but the frames still run.
            foreach (char move in moves)
            {
                if (move == 'T')
                {
                    // Taps the screen point of the world position of the object Find returns for
                    // that name.
                    Tap(BUTTON);
                }
                else
                {
                    Engine.Swipe(move == 'R' ? 1 : move == 'L' ? -1 : 0, move == 'U' ? 1 : move == 'D' ? -1 : 0);
                }
            }
        }

        /// <summary>
        /// Counts only events recorded in this test's instance, since the list is filled from the
        /// locator's GlobalEvents after PlayLevel cleaned it.
        /// </summary>
        private int Count<T>() { return events.OfType<T>().Count(); }

        /// <summary>
        /// The names of what catches fire from now on (a burnt-out spill is gone by the end).
        /// </summary>
        private static List<string> Lit()
        {
            var lit = new List<string>();
            // The cast requires every flammable that starts burning to be a Component. Nothing
            // unsubscribes the handler, so it runs until the next clean.
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Subscribe<FlamesStartEvent>(e => lit.Add(((Component)e.Flammable).name));
            return lit;
        }

        [Fact]
        public void ThePlankBridgesAGapTheHammerBreaksGlassAndIceAndTheLanternIsTaken()
        {
            Play("Items", "Dubai_02");
            Moves("RT");
            Assert.True(Player.Inventory.Has<Plank>());
            // The tap after the first U drops the plank over the gap that the next three steps
            // cross.
            Moves("UTUUU");
            Assert.Equal(new Vector3(1, 0, 4), PlayerAt);
            Moves("T");
            Assert.True(Player.Inventory.Has<Hammer>());
            // Facing the pane at z 4.5, the tap with the hammer in hand becomes a tool hit.
            Moves("T");
            Assert.True(Element<BreakableSurface>("BreakableSurface@1,0.5,4.5").IsBroken);
            // After the step up, the first tap picks up the lantern and the second hits the
            // icicle.
            Moves("UTT");
            Assert.True(Player.Inventory.Has<Lantern>());
            Assert.True(Element<Icicle>("Icicle@2,0.4,5").IsBroken);
            // the broken icicle is a ledge
            Moves("R");
            Assert.Equal(new Vector3(2, 0.4f, 5), PlayerAt);
            // the sounds of the hero's clips: the plank's drop carries its own, the climb's event plays the climb's
            Assert.Equal(new[] { "Impact", "Climb" }, played.Where(clip => clip == "Impact" || clip == "Climb"));
            // One hint per action in order, 13 in all: walk, pick up, walk, drop, three walks,
            // pick up, hit, walk, pick up, hit, climb.
            Assert.Equal(new[] { CommandConstants.WALK_COMMAND, CommandConstants.PICK_UP_COMMAND, CommandConstants.WALK_COMMAND,
                CommandConstants.DROP_ITEM_COMMAND, CommandConstants.WALK_COMMAND, CommandConstants.WALK_COMMAND, CommandConstants.WALK_COMMAND,
                CommandConstants.PICK_UP_COMMAND, CommandConstants.TOOL_HIT_COMMAND, CommandConstants.WALK_COMMAND, CommandConstants.PICK_UP_COMMAND,
                CommandConstants.TOOL_HIT_COMMAND, CommandConstants.CLIMB_COMMAND }, events.OfType<HintEntry>().Select(h => h.CommandType));
        }

        [Fact]
        public void NothingToDropWithoutAPlankAndNoHitWithoutAHammer()
        {
            // With every line starting "Hammer" removed, the level has no hammer to pick up.
            Play("Items", "Dubai_02", "Hammer");
            // Walking past the plank without tapping leaves the inventory empty, so no drop input
            // is offered.
            Moves("RU");
            Assert.DoesNotContain(Player.Inputs, input => input is DropItemInput);
            // The second step up would cross the gap, and with no plank the hero stays at z 1.
            Moves("U");
            Assert.Equal(new Vector3(1, 0, 1), PlayerAt);

            // Back down, take the plank, drop it over the gap and cross it to the pane.
            Moves("DTUTUUU");
            Assert.Equal(new Vector3(1, 0, 4), PlayerAt);
            Assert.DoesNotContain(Player.Inputs, input => input is ToolHitInput);
            // the pane is a wall
            Moves("U");
            Assert.Equal(new Vector3(1, 0, 4), PlayerAt);
        }

        [Fact]
        public void FireRunsAlongTheOilMeltsWhatIsUnderItLightsTheGasAndBlowsUpTheBarrel()
        {
            Play("Fire", "Afghanistan_01");
            List<string> lit = Lit();
            Moves("TRT");
            EngineLoop.Step(120);
            Assert.Equal(new[] { "OilSpill@2,0,0", "OilSpill@3,0,0", "OilSpill@4,0,0", "OilSpill@5,0,0", "Gas@6,0,0", "OilBarrel@7,0,0" },
                lit.Where(name => name.Contains("@")));
            Assert.Equal(1, Count<ExplosionEvent>());
            Assert.True(Element<BreakableSurface>("BreakableSurface@7.5,0.4,0").IsBroken);
            Assert.True(Element<Snow>("Snow@4,0,0").IsMolten);
            Assert.True(Element<Icicle>("Icicle@5,0,0").IsMolten);
            // Five steps right end at x 6 with the hero alive, which shows the burnt path can be
            // walked.
            Moves("RRRRR");
            Assert.Equal(new Vector3(6, 0, 0), PlayerAt);
            Assert.True(Player.Alive);
        }

        [Fact]
        public void FireStopsWhereTheOilStopsAndWhatDoesNotBurnStaysWhole()
        {
            // Removing the spill at x 3 breaks the chain, so the fire cannot reach x 4 or beyond.
            Play("Fire", "Afghanistan_01", "OilSpill 3 0 0");
            List<string> lit = Lit();
            Moves("TRT");
            EngineLoop.Step(120);
            Assert.Equal(new[] { "OilSpill@2,0,0" }, lit);
            Assert.False(Element<Snow>("Snow@4,0,0").IsMolten);
            Assert.False(Element<Icicle>("Icicle@5,0,0").IsMolten);
            // Unity's bool conversion of a Component is false for a destroyed object, so this
            // checks that the spill at x 4 still exists.
            Assert.True(Element<OilSpill>("OilSpill@4,0,0"));
            Assert.Equal(0, Count<ExplosionEvent>());
        }

        [Fact]
        public void TheCopyCatRobotWakesAndFollowsThePlayersSteps()
        {
            Play("Robots", "Orlando_01");
            Moves("R");
            // The robot starts at x 3 and has moved one step after the hero's single move.
            Assert.Equal(new Vector3(2, 0, 0), Element<RobotPlatform>("RobotPlatform@3,0,0").transform.position);
            Moves("UU");
            Assert.Equal(new Vector3(1, 0, 1), Element<RobotPlatform>("RobotPlatform@3,0,0").transform.position);
        }

        [Fact]
        public void TheLightningPatrolsItsStepsOutAndBack()
        {
            Play("Robots", "Orlando_01");
            var path = new List<float>();
            // The lightning's x is sampled after each single move, so the path holds one value per
            // move.
            foreach (char move in "RUU")
            {
                Moves(move.ToString());
                path.Add(Element<Lightning>("Lightning@3,0,4").transform.position.x);
            }
            // It goes out one step and comes back, with one LightningEvent per move.
            Assert.Equal(new[] { 4f, 5f, 4f }, path);
            Assert.Equal(3, Count<LightningEvent>());
        }

        [Fact]
        public void ADeathBoxKillsOnce()
        {
            Play("Robots", "Orlando_01");
            Moves("RUUU");
            Assert.False(Player.Alive);
            // Only one death event, even though the hero stands in the box on the last move.
            Assert.Equal(1, Count<PlayerDiedEvent>());
        }

        [Fact]
        public void ThePlayerBurnsInTheOilAndARetryStartsAtTheCheckpoint()
        {
            Play("Death", "ISS_01");
            Moves("TRRT");
            Assert.False(Player.Alive);
            Assert.Equal(1, Count<PlayerDiedEvent>());
            Assert.Equal("burn", Player.AnimatorWrapper.Animator.CurrentStateName);

            GlobalServiceLocator.Instance.Get<ReplayService>().Replay();
            // Three frames let the level reload before the checks.
            EngineLoop.Step(3);
            Assert.True(Player.Alive);
            // The hero is back at the checkpoint at x 1, not at the level start.
            Assert.Equal(new Vector3(1, 0, 0), PlayerAt);
            Moves("R");
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
        }

        [Fact]
        public void TheIntroPlaysBeforeInputAndTheOutroBeforeTheWin()
        {
            Play("Intro", "Dubai_01");
            Assert.Equal("Location: Office tower", Element<UnityEngine.UI.Text>("textfield").text);
            Moves("R");
            // No command was performed during the intro, even though the swipe was made.
            Assert.Equal(0, Count<PerformCommandEvent>());
            EngineLoop.Step(120);
            // The hero ends one step right once the intro's 120 frames have run.
            Assert.Equal(new Vector3(2, 0, 0), PlayerAt);
            Assert.NotEmpty(Player.Inputs);
            // the level was entered with the intro controller, then the game's
            Assert.Equal("HeroGame", Player.AnimatorWrapper.RuntimeAnimatorController.name);

            Moves("R");
            Assert.Equal(1, Count<WinEvent>());
            // The three NextEvents that PlayLevel raised on the layer channel are not in the
            // events list, as this zero shows. The win is followed by a NextEvent only after the
            // outro's 60 frames.
            Assert.Equal(0, Count<NextEvent>());
            EngineLoop.Step(60);
            Assert.Equal(1, Count<NextEvent>());
        }
    }
}
