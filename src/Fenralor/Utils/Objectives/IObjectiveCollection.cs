/*
 * A collection exposes its current objectives and its scheduler, and raises events for created,
 * progressing, completed and claimed objectives. It can be reset, paused, resumed and saved. A
 * scheduler picks the next specifications and reacts to claims and completions.
 */
using System.Collections.Generic;
namespace Fenralor.Utils.Objectives
{
    public interface IObjectiveCollection
    {
        System.Collections.Generic.IEnumerable<Objective> CurrentObjectives { get; }
        IObjectiveScheduler CurrentScheduler { get; }

        event System.Action<Objective> ObjectiveCompletedEvent;
        event System.Action<Objective> ObjectiveClaimedEvent;
        event System.Action<Objective> ObjectiveCreatedEvent;
        event System.Action<Objective, float> ObjectiveProgressEvent;

        void ForceReset();
        void StopTracking();
        void ResumeTracking();

        void Save();
    }

    public interface IObjectiveScheduler
    {
        List<ObjectiveSpecification> GetNextObjectives(List<Objective> currentObjectives, List<int> claimedIds);
        bool OnObjectiveClaimed(Objective claimedObjective);
        /// <summary>
        /// ObjectiveCollection ignores the claim result, but asks for more objectives when a
        /// completion returns true.
        /// </summary>
        bool OnObjectiveCompleted(Objective completedObjective);
        void ForceReset();
        IEnumerable<ObjectiveSpecification> EnumerateAllSpecifications();
        ObjectiveSpecification GetSpecificationForObjective(int uniqueIdentifier);
    }
}
