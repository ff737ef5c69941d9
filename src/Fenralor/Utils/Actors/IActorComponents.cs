/*
 * Bundles what an actor is built from: its configuration, event channel, root and graphic objects,
 * animator wrapper, navigation agent, brain and bone lookup. It also offers typed lookups for
 * executors and infos, and a way to swap the animator controller with a blend.
 */
using Fenralor.Utils.Animations;
using Fenralor.Utils.Bones;
using Fenralor.Utils.Events;
using UnityEngine;
using UnityEngine.AI;

namespace Fenralor.Utils.Actors
{
    public interface IActorComponents : System.IDisposable
    {
        IActorConfiguration Configuration { get; }
        IEventDispatcher CommunicationChannel { get; }
        GameObject Root { get; }
        GameObject Graphic { get; }
        AnimatorWrapper AnimatorWrapper { get; }
        NavMeshAgent NavMeshAgent { get; }
        AI.Brain Brain { get; }
        BoneTypeLookup BoneLookup { get; }
        T GetExecutor<T>() where T : Executor;
        T GetInfo<T>() where T : Info;
        void HotSwapController(RuntimeAnimatorController controller, float blendTime = 0.3f);
    }
}
