/*
 * Builds one HUDObjective tile per current objective of MissionObjectiveService, placing the i-th
 * objective in the i-th slot, and keeps each tile in sync with progress events. After
 * InjectDependencies supplies the services, Start spawns the tiles, opens the toggles of
 * still-open objectives after a WAIT_UNTIL_OPEN delay, and replays each objective's current
 * progress. An objective is closed once, as success or failure depending on its type, and
 * closedObjectives stops it being closed, sounded or opened again. UseLessMovesObjective tiles
 * also get their move counts refreshed on every update.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Events;

namespace Game
{

    public class HUDObjectiveController : MonoBehaviour
    {
        /// <summary>
        /// Groups an objective with its spawned tile and the HUDToggle found in the same prefab
        /// instance.
        /// </summary>
        public struct ObjectiveElementsSet
        {
            public ObjectiveElementsSet(Objective objective, HUDObjective objectiveTile, HUDToggle toggle )
            {
                Objective = objective;
                HUDObjective = objectiveTile;
                HUDToggle = toggle;
            }
            public Objective Objective { get; private set; }
            public HUDObjective HUDObjective { get; private set; }
            public HUDToggle HUDToggle { get; private set; }
        }

        private const float WAIT_UNTIL_OPEN = 1f;

        [SerializeField]
        private GameObject objectivePrefab;

        [Header("Slots")]
        [SerializeField]
        List<RectTransform> objectiveSlots;


        private ObjectiveDescriptionTable objectiveDescriptionTable;
        private MissionObjectiveService missionObjectiveService;
        private IMissionSelector missionSelector;

        /// <summary>
        /// Keys are the objective instances. Add throws if the same objective appears twice.
        /// </summary>
        private Dictionary<Objective, ObjectiveElementsSet> objectiveLookup = new Dictionary<Objective, ObjectiveElementsSet>();

        //let us keep track of which Objectives have been closed already
        private List<Objective> closedObjectives = new List<Objective>();
        

        private GlobalEvents globalEvents;

       
        /// <summary>
        /// Set only by InjectDependencies. Before that, the enable handlers and
        /// SubscribeToObjectiveProgress do nothing.
        /// </summary>
        private bool initialized;

        public void InjectDependencies(MissionObjectiveService missionObjectiveService, ObjectiveDescriptionTable objectiveDescriptions, IMissionSelector missionSelector, GlobalEvents globalEvents)
        {
            this.missionObjectiveService = missionObjectiveService;
            objectiveDescriptionTable = objectiveDescriptions;
            this.missionSelector = missionSelector;
            this.globalEvents = globalEvents;
            initialized = true;
            SubscribeToObjectiveProgress(true);
        }

        private void Start()
        {
            SpawnObjectives();
            AnimateOpenObjectives();

            foreach (KeyValuePair<Objective, ObjectiveElementsSet> elementsSetPair in objectiveLookup)
            {
                Objective objective = elementsSetPair.Key;
                HandleObjectiveState(objective, objective.Progress);
            }
        }

        private void OnEnable()
        {
            if(!initialized)
            {
                return;
            }
            SubscribeToObjectiveProgress(true);
        }

        private void OnDisable()
        {
            if (!initialized)
            {
                return;
            }
            SubscribeToObjectiveProgress(false);
        }

        private void SubscribeToObjectiveProgress(bool subscribe)
        {
            if (!initialized)
            {
                return;
            }

            // Removing the handler first means repeated subscribe calls, from both
            // InjectDependencies and OnEnable, leave a single handler.
            missionObjectiveService.ObjectiveProgressEvent -= OnObjectiveProgressEvent;
            if (subscribe)
            {
                missionObjectiveService.ObjectiveProgressEvent += OnObjectiveProgressEvent;    
            }
        }



        private void SpawnObjectives()
        {
            // CurrentMission must be a MissionDatabase.MissionData. Otherwise mission is null and
            // reading Chapter throws.
            MissionDatabase.MissionData mission = missionSelector.CurrentMission as MissionDatabase.MissionData;
            MissionChapter chapter = mission.Chapter;
            var objectives = missionObjectiveService.CurrentObjectives.ToList();
            for (int i = 0 ; i < objectives.Count ; i++)
            {
                Objective objective = objectives[i];

                // objectiveSlots needs at least as many entries as there are objectives, or this
                // indexing throws.
                RectTransform targetSlot = objectiveSlots[i];


                GameObject spawnedObject = Instantiate(objectivePrefab, targetSlot);

                HUDObjective spawnedObjective = spawnedObject.GetComponentInChildren<HUDObjective>();
                HUDToggle toggle = spawnedObject.GetComponentInChildren<HUDToggle>();

                var set = new ObjectiveElementsSet(objective, spawnedObjective, toggle);
                objectiveLookup.Add(objective, set);

                Sprite icon = objectiveDescriptionTable.GetHUDIcon(objective, chapter);
                string description = objectiveDescriptionTable.GetHUDDescription(objective, chapter);
                

                spawnedObjective.SetObjectiveData(icon, description, objective);
                // Objectives already complete at spawn are closed at once and shown completed
                // without animation, so they are never opened or sounded.
                if (objective.Completed)
                {
                    closedObjectives.Add(objective);
                    spawnedObjective.SetCompleted(true);
                }
            }
        }

        private void AnimateOpenObjectives()
        {
            // Stopping by name before starting keeps a single copy running. String-based
            // StopCoroutine only reaches coroutines that were started by name.
            StopCoroutine("AnimateOpenObjectivesImpl");
            StartCoroutine("AnimateOpenObjectivesImpl");
        }

        private IEnumerator AnimateOpenObjectivesImpl()
        {
            Timer t = new Timer(WAIT_UNTIL_OPEN);

            // Yields frame by frame while the Timer built from WAIT_UNTIL_OPEN tests true. It then
            // opens every tile whose objective is still open.
            while (t)
            {
                yield return null;
            }
            
            foreach (KeyValuePair<Objective, ObjectiveElementsSet> pair in objectiveLookup)
            {
                Objective objective = pair.Key;


                if (closedObjectives.Contains(objective))
                {
                    continue;
                }

                pair.Value.HUDToggle.Open();
            }

        }

        private void OnObjectiveProgressEvent(Objective objective, float progress)
        {
            HandleObjectiveState(objective, progress);
        }

        private void HandleObjectiveState(Objective objective, float progress)
        {
            // Progress for an objective with no tile is logged and ignored.
            if (!objectiveLookup.ContainsKey(objective))
            {
                Debug.LogWarning("Objective " + objective.TypeIdentifier + " not present in the Lookup!");
                return;
            }

            ObjectiveElementsSet elementsSet = objectiveLookup[objective];


            // Closing happens once, when progress first reaches 1.
            if (!closedObjectives.Contains(objective) && progress >= 1f)
            {
                UseLessMovesObjective useLessMoves = objective as UseLessMovesObjective;
                // A UseLessMovesObjective stays open while CurrentValue is below TargetValue + 1.
                // With TargetValue 10, a CurrentValue of 10.5 waits and 11 closes it.
                bool movesPending = useLessMoves != null && useLessMoves.CurrentValue < useLessMoves.TargetValue + 1f;
                if (!movesPending)
                {
                    // Progress is at least 1 here. As a result, collect objectives succeed,
                    // don't-use objectives fail, and use-less-moves objectives succeed only at
                    // exactly 1.
                    bool successful = IsProgressSuccessForObjective(objective, progress);
                    if (successful)
                    {
                        elementsSet.HUDObjective.SetCompleted(false);
                        globalEvents.Invoke(new UIAudioEvent("HUD_OBJECTIVE_SUCCESS"));
                        closedObjectives.Add(objective);
                    } else
                    {
                        elementsSet.HUDObjective.SetFailed(false);
                        globalEvents.Invoke(new UIAudioEvent("HUD_OBJECTIVE_FAIL"));
                        closedObjectives.Add(objective);

                    }
                }


            }
            //handles new params, such as remaining moves
            if (objective is UseLessMovesObjective) {

                // Runs on every call, even after closing, so the move counters stay current.
                UseLessMovesObjective u = objective as UseLessMovesObjective;
                objectiveLookup[u].HUDObjective.PassParameter("NUMBER OF MOVES USED", u.TotalStepsRemaining.ToString());
                objectiveLookup[u].HUDObjective.PassParameter("NUMBER OF MOVES", u.TotalStepsAllowed.ToString());
            }

        }  

        /// <summary>
        /// Type tests run in order, so an object matching several types takes the first one. Any
        /// other type counts as a failure.
        /// </summary>
        private static bool IsProgressSuccessForObjective(Objective objective, float progress)
        {
            if (objective is CollectItemObjective)
            {
                return progress >= 1f;
            }

            if (objective is DontUseItemObjective)
            {
                return progress < 1f;
            }

            if (objective is UseLessMovesObjective)
            {
                return progress <= 1f;
            }
            return false;
        }
    }
}
