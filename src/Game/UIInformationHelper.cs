/*
 * Static helpers that fill in mission UI. One helper creates a text objective tile for each
 * current objective under a root and returns a map from each objective to its tile. The other
 * writes the mission's position in its chapter, followed by its name.
 */
using Fenralor.Utils.Objectives;
using Fenralor.Utils.Services;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.GameService;
using System;

namespace Game
{
    public static class UIInformationHelper
    {
        public static Dictionary<Objective, ObjectiveTileWithText> SetObjectives(MissionObjectiveService missionObjectiveService, ObjectiveDescriptionTable objectiveDescriptionTable, Transform objectiveRoot)
        {
            var ret = new Dictionary<Objective, ObjectiveTileWithText>();

            foreach (var objective in missionObjectiveService.CurrentObjectives)
            {
                var prefab = objectiveDescriptionTable.GetIconWithTextPrefab(objective);
                var go = GameObject.Instantiate(prefab, objectiveRoot);
                go.transform.Reset(false);

                var tile = go.GetComponent<ObjectiveTileWithText>();

                // Move-limit objectives show their target and used move counts as text parameters,
                // cut down to whole numbers.
                if (objective is UseLessMovesObjective)
                {
                    tile.PassParameter("NUMBER OF MOVES", ((int)objective.TargetValue).ToString());
                    tile.PassParameter("NUMBER OF MOVES USED", ((int)objective.CurrentValue).ToString());
                }

                if (objective.Completed)
                {
                    tile.SetCompleted(objective.Awarded);
                }

                // Dictionary.Add throws if the same objective appears twice in CurrentObjectives.
                ret.Add(objective, tile);
            }

            return ret;
        }

        public static void SetAreaName(MissionDatabase missionDatabase, MissionDatabase.MissionData currentMission, Text areaNameText)
        {
            var missions = missionDatabase.Missions.ConvertAll(x => x as MissionDatabase.MissionData).ToArray();
            // Keeps the missions in database order whose looked-up Chapter matches the current
            // one. For example, if the chapter holds A, B and C and the current mission is B,
            // IndexOf gives 1 and the text shows "2 / " followed by B's name.
            areaNameText.text = string.Format("{0} / {1}", missions.
                Where(x => missionDatabase.GetMission(x.MissionIdentifier).Chapter == currentMission.Chapter)
                .ToArray().
                IndexOf(currentMission) + 1, currentMission.MissionName);
        }
    }
}
