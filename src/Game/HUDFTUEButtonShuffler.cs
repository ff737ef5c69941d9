/*
 * Removes the quit and retry buttons that FirstTimeUserService says not to show. It then lets the
 * vertical layout group arrange the remaining buttons once and destroys the group, so the
 * positions stay fixed. The group is disabled in Awake and re-enabled in Start only if a button
 * was removed, so InjectDependencies must run before Start to have any effect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class HUDFTUEButtonShuffler : MonoBehaviour
    {
        [SerializeField]
        private GameObject quit;
        [SerializeField]
        private GameObject retry;
        [SerializeField]
        private VerticalLayoutGroup layoutGroup;

        private bool wasAdjusted;

        private void InjectDependencies(FirstTimeUserService firstTimeUserService)
        {
            if(!firstTimeUserService.ShouldShowExitButton)
            {
                Destroy(quit.gameObject);
                wasAdjusted = true;
            }
            if (!firstTimeUserService.ShouldShowReplayButton)
            {
                Destroy(retry.gameObject);
                wasAdjusted = true;
            }
        }

        private void Awake()
        {
            layoutGroup.enabled = false;
        }

        private System.Collections.IEnumerator Start()
        {
            //doing this because otherwise the visual list breaks itself
            if (wasAdjusted)
            {
                layoutGroup.enabled = true;
            }
            //waiting one frame so the layout is applied before the layout group is destroyed
            yield return null;
            Destroy(layoutGroup);
            yield break;
        }
        

    }    
}
