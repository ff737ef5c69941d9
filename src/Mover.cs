/*
 * Moves its object by a given offset, counts the moves, and tells each MoveAlong in alongMovers to
 * take one step with it. Reset restores the first recorded position, zeroes the count and resets
 * every MoveAlong.
 */
using UnityEngine;

public class Mover : MonoBehaviour 
{

    [SerializeField]
    private int moves;

    [SerializeField]
    private MoveAlong[] alongMovers;

    private Vector3? initialPos;

    public void Move(Vector3 dir)
	{
        // The position is recorded on the first move after creation or Reset, and Reset returns
        // the object there.
        if (initialPos == null){
            initialPos = transform.position;
        }

	    transform.position += dir;
        ++moves;

        for (int i = 0; i < alongMovers.Length; ++i){
            alongMovers[i].Move();
        }
	}

    // Public for debugging
    public void Reset(){
        if(initialPos != null){
            transform.position = initialPos.Value;
            initialPos = null;
        }

        moves = 0;
        for (int i = 0; i < alongMovers.Length; ++i){
            alongMovers[i].Reset();
        }
    }
}
