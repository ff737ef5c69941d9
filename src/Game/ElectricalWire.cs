/*
 * Wire element keyed by colour ID that shows sparks while on and announces its transitions on the
 * global event bus. The bus is fetched in Awake, so IsOn must not be set before then. Only
 * off-to-on and on-to-off changes raise ElectrifierStartEvent or ElectrifierStopEvent.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class ElectricalWire : PuzzleElement, ISwitchable, IElectrifier
    {
        [SerializeField] private ColorID id;
        [SerializeField] private Transform contactPoint;
        [SerializeField] private GameObject sparks;

        private bool isOn;
        private GlobalEvents globalEvents;

        #region Properties
        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public ColorID ID { get { return id; } }

        /// <summary>
        /// Reads the contact transform's world position on each call.
        /// </summary>
        public Vector3 ContactPoint { get { return contactPoint.position; } }

        public IAnimator Animator
        {
            get
            {
                return null;
            }
        }

        public bool IsOn
        {
            get
            {
                return isOn;
            }
            set
            {
                // Keeps the previous value so that assigning the same state again raises no event,
                // while sparks are still set each time.
                bool was = isOn;
                isOn = value;
                sparks.SetActive(isOn);

                if (!was && isOn)
                {
                    globalEvents.Invoke(new ElectrifierStartEvent(this));
                }
                else if (was && !isOn)
                {
                    globalEvents.Invoke(new ElectrifierStopEvent(this));
                }
            }
        }
        #endregion

        #region Base Overrides
        protected override void Awake()
        {
            base.Awake();
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
        }
        #endregion
    }
}
