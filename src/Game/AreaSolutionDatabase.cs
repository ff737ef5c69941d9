using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Area solution database, we have areas and we store solutions for each of those
    /// areas, this database is a container for that.
    /// </summary>
    public class AreaSolutionDatabase : ScriptableObject, IService
    {
        /// <summary>
        /// The area chapter identifier.
        /// </summary>
        [SerializeField]
        private MissionChapter missionChapter;

        /// <summary>
        /// The list of solutions.
        /// </summary>
        [SerializeField]
        private List<SolutionData> solutions;

        /// <summary>
        /// Gets the solutions.
        /// </summary>
        /// <value>
        /// The solutions.
        /// </value>
        public List<SolutionData> Solutions
        {
            get { return solutions; }
        }

        /// <summary>
        /// The chapter this area's solutions belong to, as set on the asset.
        /// </summary>
        public MissionChapter MissionChapter
        {
            get
            {
                return missionChapter;
            }
        }

        /// <summary>
        /// Gets the solution for.
        /// </summary>
        /// <returns>List of hint entries or NULL.</returns>
        /// <param name="missionIdentifier">Mission identifier.</param>
        /// <param name="objectiveIdentifier">Objective identifier.</param>
        public List<HintEntry> GetSolutionFor(string missionIdentifier, string objectiveIdentifier)
        {
            // This is a linear scan. If a mission/objective pair appears more than once, the first
            // entry wins.
            for (int i = 0; i < solutions.Count; i++)
            {
                if (solutions[i].MissionIdentifier == missionIdentifier && solutions[i].ObjectiveIdentifier == objectiveIdentifier)
                {
                    // A new list is returned, so callers can add or remove entries without
                    // changing the asset's list. A null Solution makes this constructor throw.
                    return new List<HintEntry>(solutions[i].Solution);
                }
            }
            // Returns null, not an empty list, when nothing matches, so callers must check for it.
            return null;
        }

        /// <summary>
        /// Retrieve all the hints for a given area.
        /// </summary>
        /// <param name="missionIdentifier"></param>
        /// <returns></returns>
        public Dictionary<string, List<HintEntry>> AllSolutionFor(string missionIdentifier)
        {
            Dictionary<string, List<HintEntry>> dict = new Dictionary<string, List<HintEntry>>();
            for (int i = 0; i < solutions.Count; i++)
            {
                if (solutions[i].MissionIdentifier == missionIdentifier)
                {
                    // Add throws if the same objective identifier appears twice for this mission,
                    // even though GetSolutionFor would take the first. A null objective identifier
                    // also throws.
                    dict.Add(solutions[i].ObjectiveIdentifier, new List<HintEntry>(solutions[i].Solution));
                }
            }
            // Returns an empty dictionary, not null, when the mission has no entries.
            return dict;
        }

        [System.Serializable]
        public class SolutionData
        {
            /// <summary>
            /// The area identifier.
            /// </summary>
            [SerializeField]
            private string missionIdentifier;

            /// <summary>
            /// The objective identifier.
            /// </summary>
            [SerializeField]
            private string objectiveIdentifier;

            /// <summary>
            /// The solution.
            /// </summary>
            [SerializeField]
            private List<HintEntry> solution;

            /// <summary>
            /// Initializes a new instance of the <see cref="SolutionData"/> class.
            /// </summary>
            /// <param name="missionIdentifier">The area identifier.</param>
            /// <param name="objectiveIdentifier">The objective identifier.</param>
            /// <param name="solution">The solution.</param>
            public SolutionData(string missionIdentifier, string objectiveIdentifier, List<HintEntry> solution)
            {
                this.missionIdentifier = missionIdentifier;
                this.objectiveIdentifier = objectiveIdentifier;
                this.solution = solution;
            }

            /// <summary>
            /// Gets the area identifier.
            /// </summary>
            /// <value>
            /// The area identifier.
            /// </value>
            public string MissionIdentifier
            {
                get { return missionIdentifier; }
            }

            /// <summary>
            /// Gets the objective identifier.
            /// </summary>
            /// <value>
            /// The objective identifier.
            /// </value>
            public string ObjectiveIdentifier
            {
                get { return objectiveIdentifier; }
            }

            /// <summary>
            /// Gets the solution.
            /// </summary>
            /// <value>
            /// The solution.
            /// </value>
            public List<HintEntry> Solution
            {
                get { return solution; }
            }
        }
    }
}
