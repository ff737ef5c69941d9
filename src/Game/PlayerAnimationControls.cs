using UnityEngine;

namespace Game
{
    /// <summary>
    /// Each playable puzzle element should have this script
    /// </summary>
    public class PlayerAnimationControls : MonoBehaviour
    {
    }
}
