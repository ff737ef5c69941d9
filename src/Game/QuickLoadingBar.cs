/*
 * Scales the fill along x to the replay service's progress every frame; progress 0.5 shows the bar
 * half filled.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class QuickLoadingBar : MonoBehaviour
    {
        [SerializeField]
        private Transform loadingBarFill;

        private ReplayService replay;

        private void InjectDependencies(ReplayService replay)
        {
            this.replay = replay;
        }

        protected void Update()
        {
            loadingBarFill.localScale = new Vector3(replay.Progress, 1f, 1f);
        }
    }
}
