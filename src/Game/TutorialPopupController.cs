/*
 * On start, sets the "play" bool to true on the first Animator found on this object or its
 * children.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class TutorialPopupController : MonoBehaviour
    {
        public static readonly int PLAY_HASH = Animator.StringToHash("play");

        private void Start()
        {
            GetComponentInChildren<Animator>().SetBool(PLAY_HASH, true);
        }
    }
}
