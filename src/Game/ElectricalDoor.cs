/*
 * Door surface keyed by colour ID whose on state drives an Animator and decides whether it blocks
 * or can be linked. Setting IsOn writes the "open" flag and marks the animator initialized, and
 * while on the door reports itself as leaking from LeakPoint. IsPotentialLeak passes only real
 * changes on to SetLeakPotential.
 */
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class ElectricalDoor : Surface, IDoor
    {
        [SerializeField] private ColorID id;
        [SerializeField] private Animator animator;
        [SerializeField] private Transform leakPoint;

        private bool isOn;
        private bool isPotentialLeak;

        #region Properties
        public override bool IsLinkable
        {
            get
            {
                // Linkable only when the underlying surface is walkable and IsOn is false.
                return IsWalkable && !IsOn;
            }
        }

        /// <summary>
        /// Blocks only when the surface is not walkable and the door is off; a door that is on
        /// never blocks.
        /// </summary>
        public override bool IsBlocking { get { return !IsWalkable && !IsOn; } }

        public bool IsLeaking { get { return IsOn; } }

        /// <summary>
        /// Falls back to the door's own position when no leak point is assigned.
        /// </summary>
        public Vector3 LeakPoint { get { return (leakPoint == null) ? transform.position : leakPoint.position; } }

        public ColorID ID { get { return id; } }

        public bool IsPotentialLeak
        {
            get
            {
                return isPotentialLeak;
            }
            set
            {
                if (isPotentialLeak != value)
                {
                    isPotentialLeak = value;
                    SetLeakPotential(value);
                }
            }
        }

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
                isOn = value;
                // Both animator bools are written on every assignment, even when the value did not
                // change.
                animator.SetBool("open", isOn);
                animator.SetBool("initialized", true);
            }
        }
        #endregion

        private void SetLeakPotential(bool to)
        {
        }

    }
}
