// Stand-in for UnityEngine's Animator, AnimatorStateInfo, RuntimeAnimatorController, AnimationClip, StateMachineBehaviour and AnimationEvent: the engine can't run here; plain implementation for the project's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// An animator controller asset: the clips of its states, each named as the state that plays it.
    /// Its transitions are not modelled: the Animator plays every state for Animator.ClipLength.
    /// </summary>
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] private AnimationClip[] m_AnimationClips = new AnimationClip[0];

        public AnimationClip[] animationClips => m_AnimationClips;
    }

    /// <summary>
    /// A clip of a controller: its events, sent when its state ends (or each time it loops, for the
    /// default state), and its root motion (in the animator's local space, spread evenly over the clip).
    /// </summary>
    [Serializable]
    public sealed class AnimationClip
    {
        public string name;
        public AnimationEvent[] events = new AnimationEvent[0];
        public Vector3 rootMotion;
    }

    /// <summary>A script on the animator's states, told when a state is entered and left (every state, here).</summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>An event placed on a clip: the function called on the animator's GameObject and its parameters.</summary>
    [Serializable]
    public sealed class AnimationEvent
    {
        public string functionName;
        public string stringParameter;
        public Object objectReferenceParameter;
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(int hash, float time, float length)
        {
            shortNameHash = hash;
            this.length = length;
            normalizedTime = length > 0f ? time / length : 1f;
        }

        public int shortNameHash { get; }
        /// <summary>Seconds into the state divided by length (goes past 1 while a state loops on).</summary>
        public float normalizedTime { get; }
        public float length { get; }

        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash;
    }

    /// <summary>
    /// Keeps its parameters and a current state. Setting a trigger, or a bool to true, queues the
    /// state of that parameter's name; each frame (Update) the animator enters the next queued state,
    /// or, when the current state has played ClipLength seconds of scaled time, raises the events of
    /// that state's clip (in its controller) and returns to the default state; the default state's
    /// clip loops, raising its events each time round. StateMachineBehaviours added with AddBehaviour
    /// are told OnStateEnter/OnStateExit. The default state is entered on the first frame. With
    /// m_ReturnState set, the animator starts in that state, and every other clip goes on to it,
    /// before the default one. A clip with root motion moves deltaPosition evenly over the clip, and
    /// the scripts on the animator's GameObject are sent OnAnimatorMove each frame it moves.
    /// </summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        /// <summary>Host setting: seconds of scaled time every non-default state plays (default 0.5).</summary>
        public static float ClipLength { get; set; } = 0.5f;

        /// <summary>Host setting: the default state name given to new animators (default "Idle").</summary>
        public static string DefaultStateName { get; set; } = "Idle";

        [SerializeField] private RuntimeAnimatorController m_Controller;
        private readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        private readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        private readonly Dictionary<int, int> ints = new Dictionary<int, int>();
        private readonly List<int> queued = new List<int>();
        private readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        private readonly List<string> layers = new List<string> { "Base Layer" };
        private readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        private int current;
        private bool entered;
        private float stateTime;

        [SerializeField] private string m_DefaultState = DefaultStateName;

        /// <summary>The state this animator starts in and returns to (set by the host or by a view's data).</summary>
        public string DefaultState { get => m_DefaultState; set => m_DefaultState = value; }

        /// <summary>The state the animator starts in and every other clip goes on to before the default one, if any (set by a view's data).</summary>
        [SerializeField] private string m_ReturnState;

        /// <summary>A new controller starts over in the default state, entered on the next frame.</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get => m_Controller;
            set
            {
                if (value != m_Controller && entered)
                {
                    Notify(false);
                    entered = false;
                    queued.Clear();
                }
                m_Controller = value;
            }
        }

        /// <summary>The root motion of the last evaluated frame, in world space.</summary>
        public Vector3 deltaPosition { get; private set; }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                lock (names) names[(int)h] = name;
                return (int)h;
            }
        }

        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        public void SetBool(int id, bool value)
        {
            bools.TryGetValue(id, out bool old);
            bools[id] = value;
            if (value && !old) Queue(id);
            else if (!value) queued.Remove(id);
        }
        public bool GetBool(string name) => GetBool(StringToHash(name));
        public bool GetBool(int id) => bools.TryGetValue(id, out bool v) && v;

        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetTrigger(int id) => Queue(id);
        public void ResetTrigger(string name) => ResetTrigger(StringToHash(name));
        public void ResetTrigger(int id) => queued.Remove(id);

        public void SetFloat(string name, float value) => floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => floats[id] = value;

        public void SetInteger(string name, int value) => ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => ints[id] = value;

        /// <summary>Layers are known by name; an unknown name is added as a new layer.</summary>
        public int GetLayerIndex(string layerName)
        {
            int i = layers.IndexOf(layerName);
            if (i >= 0) return i;
            layers.Add(layerName);
            return layers.Count - 1;
        }
        public void SetLayerWeight(int layerIndex, float weight) => layerWeights[layerIndex] = weight;

        /// <summary>The current state (on every layer: layers share one state here).</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
            => new AnimatorStateInfo(entered ? current : StringToHash(DefaultState), stateTime, ClipLength);

        /// <summary>Host-side: adds a state machine behaviour, told about every state entered and left.</summary>
        public void AddBehaviour(StateMachineBehaviour behaviour) => behaviours.Add(behaviour);

        /// <summary>Host-side: the name of the current state.</summary>
        public string CurrentStateName => names.TryGetValue(entered ? current : StringToHash(DefaultState), out string n) ? n : "";

        /// <summary>The clip of the state in the controller, if it has one.</summary>
        private AnimationClip Clip(int state)
        {
            return m_Controller == null ? null : Array.Find(m_Controller.animationClips, c => StringToHash(c.name) == state);
        }

        private void Queue(int id)
        {
            if (!queued.Contains(id)) queued.Add(id);
        }

        private void Update()
        {
            int defaultState = StringToHash(DefaultState);
            // A state that has played its clip (and all its root motion) by the last frame ends now,
            // so every animator started with it has moved in full before any of them ends.
            bool ended = entered && current != defaultState && stateTime >= ClipLength;
            if (!entered)
            {
                entered = true;
                current = string.IsNullOrEmpty(m_ReturnState) ? defaultState : StringToHash(m_ReturnState);
                stateTime = 0f;
                Notify(true);
            }
            else if (!ended)
            {
                float before = Mathf.Min(stateTime, ClipLength);
                int rounds = (int)(stateTime / ClipLength);
                stateTime += Time.deltaTime;
                MoveRoot(Mathf.Min(stateTime, ClipLength) - before);
                if (current == defaultState && (int)(stateTime / ClipLength) > rounds) SendEvents();
            }

            if (queued.Count > 0)
            {
                int next = queued[0];
                queued.RemoveAt(0);
                Switch(next);
            }
            else if (ended)
            {
                SendEvents();
                bool returning = !string.IsNullOrEmpty(m_ReturnState) && current != StringToHash(m_ReturnState);
                if (this && gameObject.activeInHierarchy) Switch(returning ? StringToHash(m_ReturnState) : defaultState);
            }
        }

        private void SendEvents()
        {
            AnimationClip clip = Clip(current);
            if (clip == null) return;
            foreach (AnimationEvent e in clip.events)
                gameObject.SendMessage(e.functionName, e, SendMessageOptions.DontRequireReceiver);
        }

        private void MoveRoot(float seconds)
        {
            deltaPosition = Vector3.zero;
            AnimationClip clip = seconds > 0f ? Clip(current) : null;
            if (clip != null && clip.rootMotion != Vector3.zero)
            {
                deltaPosition = transform.TransformDirection(clip.rootMotion) * (seconds / ClipLength);
                Messages.SendToScripts(gameObject, "OnAnimatorMove");
            }
        }

        private void Switch(int state)
        {
            Notify(false);
            current = state;
            stateTime = 0f;
            Notify(true);
        }

        private void Notify(bool enter)
        {
            var info = new AnimatorStateInfo(current, stateTime, ClipLength);
            foreach (StateMachineBehaviour b in behaviours.ToArray())
            {
                try
                {
                    if (enter) b.OnStateEnter(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
