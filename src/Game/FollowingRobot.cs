/*
 * Abstract robot that follows the player, blocks lasers and can be destroyed by them. Awake adds a
 * state handler, a root-motion applier and an animation-event component to the animator's object,
 * wraps the animator, and hides the showWhenOn objects until WakeUp. The Momentum setter keeps a
 * normalized direction alongside the raw value, and Break plays the death particles and die
 * trigger once.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Actors;
using Fenralor.Utils.Services;

namespace Game
{
    public abstract class FollowingRobot : PuzzleElement, IFollowPlayer, ILaserBlocker, ILaserDestroyable
    {
        #region Serialized Fields
        [SerializeField] private Animator robotAnimator;
        [SerializeField] private GameObject dieParticles;
        [SerializeField] private GameObject[] showWhenOn;
        #endregion

        #region Private Fields
        private Vector3 momentum;
        private AnimatorWrapper animatorWrapper;
        #endregion
        #region Properties
        public bool UseNormal
        {
            get
            {
                return false;
            }
        }

        public override bool IsBlocking
        {
            get
            {
                return false;
            }
        }

        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public AnimatorWrapper AnimatorWrapper { get { return animatorWrapper; } }

        public Vector3 Momentum
        {
            get
            {
                return momentum;
            }
            set
            {
                momentum = value;
                // Recomputed on every set so MomentumDirection never lags behind Momentum.
                MomentumDirection = value.SafeNormalize(Vector3.zero);
            }
        }

        public Vector3 MomentumDirection { get; private set; }

        public bool HasMomentum
        {
            get
            {
                // Compares the squared length with Mathf.Epsilon, so no square root is taken and
                // any momentum above that threshold counts.
                return Momentum.sqrMagnitude > Mathf.Epsilon;
            }
        }

        public virtual bool IsWalkable
        {
            get
            {
                return false;
            }
        }

        public Vector3 Normal
        {
            get
            {
                return Vector3.up;
            }
        }

        public BiomechanicStateHandler StateHandler { get; private set; }

        public virtual bool StepImmediately { get { return false; } }

        public bool IsBroken { get; private set; }
        public bool CanOperate { get { return !IsBroken; } }

        public Vector3 Right
        {
            get
            {
                return BaseTransform.right;
            }
        }
        #endregion

        #region Public methods

        public void Center()
        {
            //Do nothing
        }

        public void SetCurrentNode(Node node, bool updateMomentum = true, bool updatePosition = true)
        {
            // Only snaps the base transform to the node's surface position; both flags are ignored
            // here.
            BaseTransform.position = node.SurfacePosition;
        }

        public virtual void WakeUp()
        {
            Show(true);
        }

        public virtual void Sleep()
        {
            Show(false);
        }

        private void Show(bool to)
        {
            // Null entries in showWhenOn are skipped.
            for (int i = 0; i < showWhenOn.Length; i++)
            {
                if (showWhenOn[i] != null)
                {
                    showWhenOn[i].SetActive(to);
                }
            }
        }
        #endregion
        #region Private Methods
        protected override void Awake()
        {
            base.Awake();
            // These components are added at runtime to the animator's object, not to this one.
            StateHandler = robotAnimator.gameObject.AddComponent<BiomechanicStateHandler>();
            animatorWrapper = new AnimatorWrapper(robotAnimator);
            TransformRootMotionApplier rootMotionApplier = robotAnimator.gameObject.AddComponent<TransformRootMotionApplier>();
            rootMotionApplier.Initialize(AnimatorWrapper, gameObject.transform, true, true);
            robotAnimator.gameObject.AddComponent<MecanimAnimationEvents>();
			// Starts hidden; WakeUp and Sleep later toggle the same objects.
			Show(false);
        }
		#endregion
		public virtual void Break(Node breaker)
		{
			// The guard makes Break run once: a second call spawns no more particles and fires no
			// second trigger.
			if (!IsBroken)
			{
				IsBroken = true;
				// Particles are spawned at the robot's position with no parent.
				GameObject.Instantiate(dieParticles, transform.position, Quaternion.identity);

				animatorWrapper.SetTrigger(AnimationConstants.ROBOT_DIE_HASH);
			}
		}
	}

}
