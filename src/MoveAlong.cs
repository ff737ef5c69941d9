using UnityEngine;

/// <summary>
/// Moves an object along an axis if the mover does it first.
/// </summary>
[ExecuteInEditMode]
public class MoveAlong : MonoBehaviour {

    [SerializeField]
    private Vector3 direction;
    [SerializeField]
    private int maxSteps;

    [SerializeField]
    private int initialSteps;
    
    /// <summary>
    /// Guards so that initialSteps is added to the count only once, on the first Move.
    /// </summary>
    private bool initialStepsAdded;

    /// <summary>
    /// Counts steps since the last reversal. It is reset to 0 when the direction flips.
    /// </summary>
    private int currentStepCount;

    private Vector3? initialPos;

    private Vector3 currentDir;

    // Public for debugging
    public void Reset()
    {
        currentStepCount = 0;
        initialStepsAdded = false;
        if(initialPos != null){
            transform.position = initialPos.Value;
            initialPos = null;

            currentDir = direction;
            transform.forward = currentDir;
        }
        
    }

    /// <summary>
    /// Should only be called when the mover moves.
    /// </summary>
    public void Move(){
        // The start point is recorded lazily, so Reset knows where to return.
        if (initialPos == null){
            initialPos = transform.position;
            currentDir = direction;
        }

        if (!initialStepsAdded){
            currentStepCount += initialSteps;
            initialStepsAdded = true;
        }

        transform.position += currentDir;
        ++currentStepCount;

        // After maxSteps steps the direction flips and the object faces the new way, so it moves
        // back and forth. A maxSteps of 0 or less flips on every step.
        if (currentStepCount >= maxSteps){
            currentStepCount = 0;
            currentDir = - currentDir;
            transform.forward = currentDir;
        }
    }
}
