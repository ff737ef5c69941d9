using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;

namespace Game
{
    /// <summary>
    /// The idea of an Animated controller. 
    /// 
    /// Needs to be implemented with:
    /// 
    /// Animator on a gameobject   // "Model" object
    /// LinearActor                // General control logic / adapter for physics and game rules
    /// BiomechanicHandler         // State machine for constraint regions.
    /// </summary>
    public interface IAnimated
    {
        AnimatorWrapper AnimatorWrapper { get; }
        BiomechanicStateHandler StateHandler { get; }
        void Center();
        /// <summary>
        /// Both flags default to true, so callers that omit them request momentum and position
        /// updates as well.
        /// </summary>
        void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true);          
    }

}
