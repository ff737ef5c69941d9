/*
 * Lightning that travels through the environment in steps, electrifies, and counts as a heat
 * source that starts active. Its step counts, direction and anchor are plain properties that some
 * other code sets; StepTaken fires the bolt effect and raises a LightningEvent on the global bus
 * fetched in Awake, and Anchored takes the effect out of manual mode.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using DigitalRuby.LightningBolt;

namespace Game
{
    public class Lightning : PuzzleElement, IEnvironmentTraverser, IElectrifier, IHeatSource
    {
        [SerializeField] private int steps;
        [SerializeField] private int initialSteps;
        [SerializeField] private Vector3 direction;
        [SerializeField] private Transform contactPoint;
        [SerializeField] private LightningBoltScript lightningEffect;

        private GlobalEvents globalEvents;

        #region Properties
        public Vector3 StartDirection { get { return direction; } }
        /// <summary>
        /// Starts as Vector3.zero; StartDirection keeps the serialized value.
        /// </summary>
        public Vector3 CurrentDirection { get; set; }

        public Vector3 ContactPoint { get { return contactPoint.position; } }
        public bool IsOn { get { return true; } }

        public int TotalSteps
        {
            get
            {
                return steps;
            }
        }

        public int CurrentSteps { get; set; }

        public int InitialSteps
        {
            get
            {
                return initialSteps;
            }
        }

        public bool SkipFirstExecution { get; set; }

        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public Node Anchor { get; set; }
        public Node PreviousNode { get; set; }

		public bool IsActive { get; set; }
		public bool StartActive { get { return true; } }

		public bool Depleted { get; set; }
		public bool RemoveWhenDepleted { get { return true; } }
		#endregion
		#region Public Methods

		public void StepTaken()
        {
            // With no effect assigned, a step raises no LightningEvent either.
            if (lightningEffect != null)
            {
                lightningEffect.Trigger(true);
                globalEvents.Invoke(new LightningEvent(this));
            }
        }

        public void Anchored()
        {
            // Unlike StepTaken there is no null check, so lightningEffect must be assigned by the
            // time anchoring happens.
            lightningEffect.ManualMode = false;
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();
            
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
        }

        public void Consume()
		{
		}
	}
}
