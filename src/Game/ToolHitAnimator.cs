/*
 * Builds the player's hammer-hit animation for a hittable node. The constructor turns the model
 * toward the node on the horizontal plane and chooses the hit clip from the surface type and from
 * whether the element is a potential leak. It also picks a front or back break parameter from the
 * model's facing relative to the hittable's Forward. Animate forwards to the AnimationHelper built
 * there; Dispose does nothing.
 */
using System;
using Fenralor.Utils.Animations;
using Swizzle;
using UnityEngine;

namespace Game
{
    public class ToolHitAnimator : IAnimator
    {  
        private readonly AnimationHelper helper;

        public ToolHitAnimator(Player player, Node hittableNode, AnimatorWrapper animator, SurfaceIdentifiers surfaceType)
        {
            player.Model.transform.forward = (hittableNode.SurfacePosition - player.CurrentNode.SurfacePosition).xoz().normalized;
            int hash;
            switch (surfaceType)
            {
                case SurfaceIdentifiers.Glass:
                    // Glass elements must implement ILeak, or the as-cast gives null and reading
                    // IsPotentialLeak throws; a potential leak gets the water variant of the clip.
                    var leak = (hittableNode.SourceElement as ILeak);
                    hash = leak.IsPotentialLeak ? AnimationConstants.HIT_HAMMER_GLASS_WATER_HASH :
                        AnimationConstants.HIT_HAMMER_GLASS_HASH;
                    break;
                case SurfaceIdentifiers.Ice:
                    // Ice uses the plain glass clip with no leak check.
                    hash = AnimationConstants.HIT_HAMMER_GLASS_HASH;
                    break;
                case SurfaceIdentifiers.Stone:
                    // leak was declared in the Glass section; all sections of a switch share one
                    // scope, so it is only assigned here.
                    leak = (hittableNode.SourceElement as ILeak);
                    hash = leak.IsPotentialLeak ? AnimationConstants.HIT_HAMMER_WATER_HASH :
                        AnimationConstants.HIT_HAMMER_HASH;            
                    break;
                default:
                    hash = AnimationConstants.HIT_HAMMER_HASH;
                    break;
            }

            var hittableItem = hittableNode.SourceElement as IHittable;
            // A positive dot product means the player faces the same way as the hittable: facing
            // (0,0,1) against Forward (0,0,1) gives 1 and the front break, while against (0,0,-1)
            // it gives -1 and the back break. A dot of exactly 0 picks the back break.
            int param = Vector3.Dot(player.Model.transform.forward, hittableItem.Forward) > 0 ? 
                                    AnimationConstants.BREAK_FRONT_HASH :
                                    AnimationConstants.BREAK_BACK_HASH;
            AnimatorParamData data = new AnimatorParamData(animator, null, param);
            helper = new AnimationHelper(player, hash, data);
        }
        
        public void Animate(Action callback)
        {
            helper.Animate(callback);
        }

        public void Dispose()
        {
        }
    }
}
