/*
 * Step-based traversal state: start and current directions; total, initial and current step
 * counts; anchor and previous nodes; a skip-first-execution flag; and step and anchor
 * notifications.
 */
using UnityEngine;

namespace Game
{
    public interface IEnvironmentTraverser
    {
        Vector3 StartDirection { get; }
        Vector3 CurrentDirection { get; set; }
        int TotalSteps { get; }
        int InitialSteps { get; }
        int CurrentSteps { get; set; }
        Node Anchor { get; set; }
        Node PreviousNode { get; set; }
        bool SkipFirstExecution { get; set; }
        void StepTaken();
        void Anchored();
    }
}
