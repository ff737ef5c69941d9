/*
 * A linkable surface that never blocks and that the player may not stand on, carrying a colour ID
 * and an on/off state. Writing IsOn stores the flag and pushes it to the animator's activate
 * parameter, so the animator field must be assigned before IsOn is first written.
 */
using UnityEngine;

namespace Game
{
	public class BatteryBay : Surface, IBatteryBay, ISwitch, IPuzzleObjectProperty
	{
		[SerializeField] private ColorID id;
		[SerializeField] private Animator animator;

		private bool isOn;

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
                return  true; 
            }
        }
		
		public override bool AllowPlayer
		{
			get 
			{
				return false;
			}
		}

		public override int Priority
		{
			get 
			{
				return -10;
			}
		}

		public ColorID ID
		{
			get 
			{
				return id;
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
				animator.SetBool (AnimationConstants.ACTIVATE_HASH, isOn);
			}
		}
	}
}
