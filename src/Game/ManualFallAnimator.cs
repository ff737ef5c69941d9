/*
 * Moves a transform straight down by a fixed height, one step per Animate call. The caller must
 * keep calling Animate, typically every frame, until it reports completion.
 */
using System;
using Fenralor.Utils.Animations;
using UnityEngine;

namespace Game
{
	public class ManualFallAnimator : IAnimator
	{
		private const float FALL_SPEED = 4f;

		private readonly Transform fallingObject;

		private readonly Vector3 destination;

		private float ramp;

		public ManualFallAnimator(Transform fallingObject, float fallHeight)
		{
			this.fallingObject = fallingObject;
			destination = fallingObject.position + Vector3.down * fallHeight;
			ramp = 0f;
		}

		public void Animate(Action finishedCallback)
		{
			// ramp grows by the frame's delta time up to 1, so the cubic ease-in raises the step
			// per call from 0 to FALL_SPEED units over about one second.
			ramp = Mathf.Clamp01(Mathf.MoveTowards(ramp, 1f, Time.deltaTime));
			fallingObject.transform.position = Vector3.MoveTowards(fallingObject.transform.position, destination, FALL_SPEED * Easing.EaseInCubic(0f, 1f, ramp));
			// The fall counts as finished within 0.1 units of the target, which is a squared
			// distance of 0.01.
			if (Vector3.SqrMagnitude(fallingObject.transform.position - destination) <= 0.010000001f)
			{
				finishedCallback();
			}
		}

		public void Dispose()
		{
		}
	}
}
