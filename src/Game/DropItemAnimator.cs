using System;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// The player lays the carried item (a plank) down at the drop position: once the clip ends the
    /// item and its graphic are there.
    /// </summary>
    public class DropItemAnimator : IAnimator
    {
        private readonly Node item;
        private readonly Vector3 dropPosition;
        private readonly Vector3 forward;
        private readonly AnimationHelper helper;

        public DropItemAnimator(Player player, Node item, Vector3 dropPosition)
        {
            this.item = item;
            this.dropPosition = dropPosition;
            forward = (dropPosition - player.CurrentNode.SurfacePosition).xoz().normalized;
            player.Model.transform.forward = forward;
            helper = new AnimationHelper(player, AnimationConstants.DROP_PLANK_HASH);
        }

        public void Animate(Action finishedCallback)
        {
            helper.Animate(() =>
            {
                Transform element = item.SourceElement.transform;
                element.position = dropPosition;
                // Laid flat across the gap, along the way the player faces.
                element.rotation = Quaternion.LookRotation(forward);
                var collectible = item.SourceElement as ICollectible;
                if (collectible != null && collectible.CollectibleGraphic != null)
                {
                    collectible.CollectibleGraphic.SetParent(element, false);
                    collectible.CollectibleGraphic.localPosition = Vector3.zero;
                    collectible.CollectibleGraphic.localRotation = Quaternion.identity;
                }
                finishedCallback();
            });
        }

        public void Dispose()
        {
            helper.Dispose();
        }
    }
}
