/*
 * Holds the graph actions and rules that run a level turn: executing the player's command, running
 * environment executors, and leaving the level. ExecuteCommandAction performs the command and
 * publishes PerformCommandEvent so animation events can be tied to it, then consumes the command
 * on deactivation. ExecuteEnvironmentAction runs executors in priority order in three phases
 * (first on activate, continuous every update, final on deactivate) and speeds up time while the
 * player swipes. The exit rule becomes valid once a WinEvent arrives, and the exit actions hand
 * off to GameService.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Game;
using Fenralor.Utils;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using Fenralor.Utils.InputHandling;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.GameService;

namespace Game
{
	/// <summary>
	/// Executes the player's command.
	/// </summary>
	public class ExecuteCommandAction : Action
	{
		private Player player;
		private GlobalEvents globalEvents;
		
		public ExecuteCommandAction()
		{
			
		}

		public void InjectDependencies(Player player, GlobalEvents globalEvents)
		{
			this.player = player;
			this.globalEvents = globalEvents;
		}

		public override void OnActivate()
		{		
			base.OnActivate();

			// Perform runs before the event is published, so subscribers see the command already
			// started.
			player.Command.Perform();
			globalEvents.Invoke(new PerformCommandEvent(player, player.Command.InteractionInfo));

			// Cleared here and set again when ExecuteEnvironmentAction deactivates, so the
			// animator parameter marks the executor phase as running or finished.
			player.AnimatorWrapper.SetBool(AnimationConstants.EXECUTOR_PHASE_COMPLETE, false);
		}
		
		public override void OnDeactivate()
		{
			base.OnDeactivate();
			
			player.ConsumeCommand();
		}
	}

	/// <summary>
	/// Executes animations which are not caused by user commands, but by the environment (e.g. fire)
	/// </summary>
	public class ExecuteEnvironmentAction : Action, IUpdatable, IOnGUI
	{
		[SerializeField]
		private bool ignoreInput;
		
		/// <summary>
		/// Static, so one creator is built lazily and shared by all instances.
		/// </summary>
		private static TypeCreator<IEnvironmentExecutor> creator;
		
		private List<IEnvironmentExecutor> executors;
		private Player player;
		private LevelGraph graph;
		
		private GlobalEvents globalEvents;
		private SwipeQueue queue;
		
		private int swipeCount;
		private const int START_SPEEDUP = 1;
		private const int MAX_SPEEDUP = 10;

		public ExecuteEnvironmentAction()
		{
			
		}

		public void InjectDependencies(World world, GlobalEvents globalEvents, SwipeQueue queue)
		{
			graph = world.Graph;
			player = world.Player;			
			this.queue = queue;
			this.globalEvents = globalEvents;
			
			if (creator == null)
			{
				creator = new TypeCreator<IEnvironmentExecutor>();
			}
			
			// A fresh executor list is built on every injection, and OnDeactivate clears and nulls
			// it, so each activation and Update needs InjectDependencies to have run since the
			// last deactivation.
			executors = creator.CreateAll(player, graph);
			// Ascending order: lower Priority values execute first in every phase.
			executors.Sort((a, b) => a.Priority.CompareTo(b.Priority));
		}
		
		public override void OnActivate()
		{
			base.OnActivate();
			
			for (int i = 0; i < executors.Count; i++) 
			{
				if (executors[i].First)
				{
					executors[i].Execute();
				}
			}

			player.SetEnvironmentExecutors(executors);
			globalEvents.Invoke(new EnvironmentExecutionEvent(executors));

			// With ignoreInput set, swipes leave the time scale unchanged.
			if (!ignoreInput)
			{
				queue.OnSwipeDetected += OnSwipeDetected;
			}
		}

		public override void OnDeactivate()
		{
			base.OnDeactivate();

			if (player.AnimatorWrapper != null)
			{
				player.AnimatorWrapper.SetBool(AnimationConstants.EXECUTOR_PHASE_COMPLETE, true);
			}
			
			queue.OnSwipeDetected -= OnSwipeDetected;
			
			// Restores the normal speed that swipes may have raised.
			Time.timeScale = 1.0f;

			for (int i = 0; i < executors.Count; i++)
			{
				if (executors[i].Final)
				{
					executors[i].Execute();
				}

				// Every executor is disposed after its final execution, whether or not it is
				// Final.
				executors[i].Dispose();
			}
			
			executors.Clear();
			executors = null;
		}
		
		public void Update()
		{
			string s = string.Empty;
			
			for (int i = 0; i < executors.Count; i++)
			{
				if (executors[i].Continuous)
				{
					executors[i].Execute();
				}

				if (!executors[i].Completed)
				{
					s += executors[i].GetType() + " ";
				}
			}
		}

		public void OnGUI()
		{
		}
		
		private void OnSwipeDetected(SwipeManager.SwipeHandle handle)
		{
			swipeCount++;
			// Mathf.Lerp clamps its factor, so the scale is 1 on the first swipe, 3 on the sixth
			// and 5 from the eleventh on.
			Time.timeScale = Mathf.Lerp(START_SPEEDUP, 5f, (swipeCount - 1) / 10f);
		}
	}

	public class ExitLevelAction : Action
	{
		[SerializeField]
		private bool preLevelQuit;

		private GameService gameService;

		public ExitLevelAction()
		{
			
		}

		public override void OnActivate()
		{
			base.OnActivate();

			gameService.Quit(preLevelQuit);
		}

		public void InjectDependencies(GameService gameService)
		{
			this.gameService = gameService;
		}
	}

	public class ExitReachedRule : Rule
	{
		/// <summary>
		/// Once a WinEvent sets this, nothing here resets it, so the rule stays valid.
		/// </summary>
		private bool valid;
		
		public ExitReachedRule()
		{
			
		}
		
		public override bool Valid
		{
			get
			{
				return valid;
			}
		}
		
		public override void OnActivate()
		{
			base.OnActivate();
			
			var bus = GlobalServiceLocator.Instance.Get<GlobalEvents>();			
			bus.Subscribe<WinEvent>(OnWinEvent);
		}
		
		public override void OnDeactivate()
		{
			base.OnDeactivate();
			
			var bus = GlobalServiceLocator.Instance.Get<GlobalEvents>();			
			bus.Unsubscribe<WinEvent>(OnWinEvent);
		}
		
		private void OnWinEvent(WinEvent evt)
		{
			valid = true;
		}
	}
	
	public class ExitToChapterSelectAction : Action
	{
		private GameService gameService;
		private GlobalEvents globalEvents;
		
		public ExitToChapterSelectAction()
		{
			
		}
		
		public void InjectDependencies(GameService gameService, GlobalEvents globalEvents)
		{
			this.gameService = gameService;
			this.globalEvents = globalEvents;
		}
		
		public override void OnActivate()
		{
			base.OnActivate();

			// Listeners receive GoToChapterSelectEvent before GameService.Quit runs.
			globalEvents.Invoke(new GoToChapterSelectEvent());
			gameService.Quit(false);
		}
	}
}
