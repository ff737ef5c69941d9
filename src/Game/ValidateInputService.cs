using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;

namespace Game
{
    /// <summary>
    /// Drives the player's side of a turn. Once the environment phase of the game flow has settled
    /// it asks every IPuzzleRule for the inputs allowed now, hands them to the player, and takes the
    /// first command one of them returns. The flow hears of each step on GlobalEvents:
    /// WaitingForInputEvent when the inputs are on offer, and CommandDoneEvent when a command has
    /// been chosen and again when that command has completed.
    /// </summary>
    public class ValidateInputService : IScopedService
    {
        private Player player;
        private World world;
        private GlobalEvents globalEvents;
        private UnityCallbackService callbackService;
        private HintPlaybackService hintPlaybackService;
        private bool hintPlaying;

        private TypeCreator<IPuzzleRule> creator;
        private List<IPuzzleRule> rules;
        private LevelGraph rulesGraph;

        private bool environmentRunning;
        private bool offering;
        private bool evaluating;
        private bool evaluateAgain;
        private IPuzzleCommand performing;

        public void InjectDependencies(Player player, World world, GlobalEvents globalEvents, UnityCallbackService callbackService,
            HintPlaybackService hintPlaybackService)
        {
            this.hintPlaybackService = hintPlaybackService;
            this.player = player;
            this.world = world;
            this.globalEvents = globalEvents;
            this.callbackService = callbackService;
        }

        public void Start()
        {
            globalEvents.Subscribe<EnvironmentExecutionEvent>(OnEnvironmentExecution);
            globalEvents.Subscribe<PerformCommandEvent>(OnPerformCommand);
            globalEvents.Subscribe<PlayerDiedEvent>(OnPlayerDied);
            hintPlaying = hintPlaybackService.PlaybackRunning;
            hintPlaybackService.OnHintPlaybackChanged += OnHintPlaybackChanged;
            callbackService.UpdateEvent += Update;
        }

        /// <summary>
        /// Withdraws any inputs on offer and forgets the rules, which belong to the level's graph.
        /// </summary>
        public void Stop()
        {
            globalEvents.Unsubscribe<EnvironmentExecutionEvent>(OnEnvironmentExecution);
            globalEvents.Unsubscribe<PerformCommandEvent>(OnPerformCommand);
            globalEvents.Unsubscribe<PlayerDiedEvent>(OnPlayerDied);
            hintPlaybackService.OnHintPlaybackChanged -= OnHintPlaybackChanged;
            callbackService.UpdateEvent -= Update;

            Withdraw();
            environmentRunning = offering = false;
            performing = null;
            rules = null;
            rulesGraph = null;
        }

        /// <summary>
        /// Evaluates the rules again if inputs are on offer, so they follow a changed graph or input
        /// scheme. Asked for by a rule while the rules are being evaluated, the pass is run again
        /// once it ends, as its inputs may be stale.
        /// </summary>
        public void ValidateInput()
        {
            if (evaluating)
            {
                evaluateAgain = true;
            }
            else if (offering)
            {
                Offer();
            }
        }

        public void ReevaluateInput(IPuzzleRule rule = null)
        {
            ValidateInput();
        }

        /// <summary>
        /// A hint playing back offers only its move; once it stops, every move is on offer again.
        /// </summary>
        private void OnHintPlaybackChanged(bool running)
        {
            if (running != hintPlaying)
            {
                hintPlaying = running;
                ValidateInput();
            }
        }

        private void OnEnvironmentExecution(EnvironmentExecutionEvent evt)
        {
            environmentRunning = true;
        }

        private void OnPerformCommand(PerformCommandEvent evt)
        {
            performing = player.Command;
        }

        /// <summary>
        /// A dead player makes no more moves: the inputs on offer are taken back.
        /// </summary>
        private void OnPlayerDied(PlayerDiedEvent evt)
        {
            if (offering)
            {
                Withdraw();
                offering = false;
            }
        }

        private void Update()
        {
            if (environmentRunning)
            {
                if (EnvironmentCompleted())
                {
                    environmentRunning = false;
                    BeginTurn();
                }
            }
            else if (offering)
            {
                TakeCommand();
            }
            else if (performing != null && performing.Completed)
            {
                performing = null;
                globalEvents.Invoke(new CommandDoneEvent());
            }
        }

        private bool EnvironmentCompleted()
        {
            for (int i = 0; i < player.EnvironmentExecutors.Count; i++)
            {
                if (!player.EnvironmentExecutors[i].Completed)
                {
                    return false;
                }
            }
            return true;
        }

        private void BeginTurn()
        {
            if (world.Graph == null || player.CurrentNode == null || !player.Alive)
            {
                return;
            }

            player.ConsumeEnvironmentExecutors();
            // What the command and the environment moved (marked dirty) is linked anew before the
            // rules look at the graph.
            world.Graph.RecomputeLinks();
            player.UpdateCurrentNodeIfNecessary(world.Graph);
            Offer();
            globalEvents.Invoke(new WaitingForInputEvent());
        }

        /// <summary>
        /// Rules are created once per graph, as TypeCreator builds them with the player and graph.
        /// Every rule is evaluated before any is asked for inputs.
        /// </summary>
        private void Offer()
        {
            if (rules == null || rulesGraph != world.Graph)
            {
                if (creator == null)
                {
                    creator = new TypeCreator<IPuzzleRule>();
                }
                rulesGraph = world.Graph;
                rules = creator.CreateAll(player, rulesGraph);
            }

            evaluating = true;
            do
            {
                evaluateAgain = false;
                Withdraw();

                var inputs = new List<IPuzzleInput>();
                for (int i = 0; i < rules.Count; i++)
                {
                    rules[i].Evaluate();
                }
                for (int i = 0; i < rules.Count; i++)
                {
                    inputs.AddRange(rules[i].GetInput());
                }
                player.SetInput(inputs);
            }
            while (evaluateAgain);
            evaluating = false;

            offering = true;
        }

        private void TakeCommand()
        {
            for (int i = 0; i < player.Inputs.Count; i++)
            {
                IPuzzleCommand command = player.Inputs[i].GetCommand();
                if (command != null)
                {
                    Withdraw();
                    offering = false;
                    player.SetCommand(command);
                    globalEvents.Invoke(new CommandDoneEvent());
                    return;
                }
            }
        }

        private void Withdraw()
        {
            for (int i = 0; i < player.Inputs.Count; i++)
            {
                player.Inputs[i].Dispose();
            }
            player.ConsumeInput();
        }
    }
}
