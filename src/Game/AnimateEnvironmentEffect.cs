/*
 * Drives one Unity Animator, and optionally every Animator found under it, from an elapsed-time
 * value. Start builds the list of wrappers. Update is then called with the current time. Once the
 * effect's own delay has passed, Update pushes each configured int, float and bool parameter whose
 * delay has passed to every wrapper. SwitchToEndState rebuilds the wrappers and fires the
 * end-state trigger at speed 1. Start has to run before Update, because Update reads the wrapper
 * list that Start creates.
 */
using System;
using System.Collections.Generic;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{

	/// <summary>
	/// Pairs a bool parameter with the effect time from which Update starts applying it; the int
	/// and float variants below work the same way.
	/// </summary>
	[Serializable]
	public class AnimatorEnvironmentBoolParameter
	{
		public float Delay;
		public AnimatorBoolParameter Parameter;
	}

	[Serializable]
	public class AnimatorEnvironmentIntParameter
	{
		public float Delay;
		public AnimatorIntParameter Parameter;
	}

	[Serializable]
	public class AnimatorEnvironmentFloatParameter
	{
		public float Delay;
		public AnimatorFloatParameter Parameter;
	}

	[Serializable]
	public class AnimateEnvironmentEffect : IEnvironmentEffectElement, IDisposable
	{
		/// <summary>
		/// Hashed once per instance so SwitchToEndState can set the end-state trigger and speed
		/// parameter without rehashing the names.
		/// </summary>
		private int ENDSTATEHASH = Animator.StringToHash("End State");
		private int SPEEDHASH = Animator.StringToHash("Speed");

		public float Delay
		{
			get
			{
				return delay;
			}
		}

		public float Duration
		{
			get
			{
				return duration;
			}
		}

		[SerializeField]
		private float delay;

		[SerializeField]
		private float duration;

		[SerializeField]
		private Animator animator;

		[SerializeField]
		private bool includeChildren;

		[SerializeField]
		private AnimatorEnvironmentIntParameter[] intParameters;

		[SerializeField]
		private AnimatorEnvironmentFloatParameter[] floatParameters;

		[SerializeField]
		private AnimatorEnvironmentBoolParameter[] boolParameters;

		/// <summary>
		/// Null until Start runs.
		/// </summary>
		private List<AnimatorWrapper> animatorWrappers;


		/// <summary>
		/// Creates a new list each call, so a second call replaces the wrappers rather than adding
		/// to them.
		/// </summary>
		public void Start()
		{
			animatorWrappers = new List<AnimatorWrapper>();
			animatorWrappers.Add(new AnimatorWrapper(animator));
			if (includeChildren)
			{
				var childAnimators = animator.GetComponentsInChildren<Animator>();
				for (int i = 0; i < childAnimators.Length; i++)
				{
					this.animatorWrappers.Add(new AnimatorWrapper(childAnimators[i]));
				}
			}
		}

		public void Update(Transform effectHolder, float time)
		{
			// The effect delay gates all parameters, so with an effect delay of 1 a parameter
			// whose Delay is 0.5 is first applied at time 1.
			if (time < delay)
			{
				return;
			}

			// Parameters whose delay has passed are set again on every call, not only on the first
			// call after their delay.
			for (int i = 0; i < intParameters.Length; i++)
			{
				if (intParameters[i].Delay <= time)
				{
					for(int j = 0; j < animatorWrappers.Count; j++)
					{
						var animator = animatorWrappers[j];
						animator.SetInteger(intParameters[i].Parameter.ParameterHash, intParameters[i].Parameter.Value);
					}
				}
			}

			for (int i = 0; i < floatParameters.Length; i++)
			{
				if (floatParameters[i].Delay <= time)
				{
					for(int j = 0; j < animatorWrappers.Count; j++)
					{
						var animator = animatorWrappers[j];
						animator.SetFloat(floatParameters[i].Parameter.ParameterHash, floatParameters[i].Parameter.Value);
					}
				}
			}

			for (int i = 0; i < boolParameters.Length; i++)
			{
				if (boolParameters[i].Delay <= time)
				{
					for(int j = 0; j < animatorWrappers.Count; j++)
					{
						var animator = animatorWrappers[j];
						// When TrySetBool returns false, the same hash is fired as a trigger
						// instead.
						if (!animator.TrySetBool(boolParameters[i].Parameter.ParameterHash, boolParameters[i].Parameter.Value))
						{
							animator.SetTrigger(boolParameters[i].Parameter.ParameterHash);
						}
					}
				}
			}
		}

		public void SwitchToEndState(Transform effectHolder)
		{
			// Rebuilds the wrapper list so it exists and matches the current children even if
			// Start was never called.
			Start();

			for (int j = 0; j < animatorWrappers.Count; j++)
			{
				animatorWrappers[j].SetTrigger(ENDSTATEHASH);
				animatorWrappers[j].SetFloat(SPEEDHASH, 1);
			}	
		}

		public void Dispose()
		{
		}
	}
}
