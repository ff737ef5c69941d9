/*
 * A walkable steel plate acting as a coloured switch that is triggered by walking on it.
 */
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
	public class PressurePlate : PuzzleElement, ISurface, ISwitch, ITriggerFromWalking
	{
		[SerializeField]
		private ColorID id;

		[SerializeField]
		private Animator plateAnimator;
		
		private bool isOn;

		private AnimatorWrapper animatorWrapper;

		public override bool IsLinkable
		{
			get { return true; }
		}

		public ColorID ID
		{
			get { return id; }
		}

		public AnimatorWrapper AnimatorWrapper
		{
			get { return animatorWrapper; }
		}

		public bool IsWalkable
		{
			get { return true; }
		}

		public Vector3 Normal
		{
			get { return Vector3.up; }
		}

		public SurfaceIdentifiers SurfaceIdentifier
		{
			get { return SurfaceIdentifiers.Steel; }
		}

		public bool IsOn
		{
			get { return isOn; }
			set
			{
				// Only a real change is applied, and it is mirrored to the animator's switch-on
				// bool when one exists.
				if (isOn != value)
				{
					isOn = value;

					if (AnimatorWrapper != null)
					{
						AnimatorWrapper.SetBool(AnimationConstants.SWITCH_ON_HASH, isOn);
					}
				}
			}
		}

		protected override void Awake()
		{
			base.Awake();
			// The animator is optional; without one AnimatorWrapper stays null and IsOn changes
			// only the flag.
			if (plateAnimator)
			{
				animatorWrapper = new AnimatorWrapper(plateAnimator);
			}
		}
	}
}
