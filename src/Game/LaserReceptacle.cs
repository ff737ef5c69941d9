/*
 * Laser target keyed by colour ID that blocks beams and acts as a switch. Each IsOn assignment
 * writes the activate flag on its animator. Its normal is the base forward, and UseNormal reports
 * false.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class LaserReceptacle : PuzzleElement, ILaserReceptacle, ILaserBlocker, ISwitch
    {
        [SerializeField] private ColorID id;
        [SerializeField] private Animator animator;

        private bool isOn;

        #region Properties
        public override bool IsLinkable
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
                return true;
            }
        }

        public ColorID ID
        {
            get
            {
                return id;
            }
        }

        public IAnimator Animator
        {
            get
            {
                return null;
            }
        }

        public bool UseNormal
        {
            get
            {
                // Because this is false, Laser.GetCurrentBox shortens beams that end at this
                // receptacle by 0.5.
                return false;
            }
        }

        public Vector3 Normal
        {
            get
            {
                return BaseTransform.forward;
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
                isOn = value;
                animator.SetBool(AnimationConstants.ACTIVATE_HASH, isOn);
            }
        }
        #endregion
    }
}
