/*
 * Animates water flowing from one leakable container to another through a leak. It spawns a stream
 * effect whose start, mid and end joints form an arc, plus splash particles at both ends. Over a
 * timer it moves both container levels by the level difference with a sine ease while the arc
 * collapses toward the leak. Animate runs this as a coroutine keyed to this instance, which is
 * what lets Dispose stop it. Start and stop events go out on the global event bus, and the spawned
 * objects are destroyed before the callback runs.
 */
using System;
using System.Collections;
using Fenralor.Utils;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class LeakAnimator : IAnimator
	{
		/// <summary>
		/// Flow duration scales linearly with the amount moved; a difference of 0.4 levels lasts 2
		/// seconds.
		/// </summary>
		private const float SECONDS_PER_WATER_LEVEL = 5f;

		/// <summary>
		/// Drops between 1.5 and 6 map the stream's end and mid ranges linearly between their MIN
		/// and MAX values. Drops outside that span are clamped by InverseLerp.
		/// </summary>
		private const float DROP_DISTANCE_FOR_MAX_RANGE = 6f;

		private const float DROP_DISTANCE_FOR_MIN_RANGE = 1.5f;

		private const float END_DISTANCE_MAX = 6f;

		private const float END_DISTANCE_MIN = 3f;

		private const float MID_DISTANCE_MAX = 3f;

		private const float MID_DISTANCE_MIN = 2f;

		/// <summary>
		/// These are the vertical offsets of the mid joint from the leak point: above it for the
		/// initial far arc, slightly below it for the final near arc.
		/// </summary>
		private const float MID_HEIGHT_FAR = 0.5f;

		private const float MID_HEIGHT_NEAR = -0.2f;

		private readonly ILeakable source;

		private readonly ILeakable destination;

		private readonly ILeak viaLeak;

		private readonly float levelDifference;

		private readonly Vector3 leakDirection;

		private readonly ICoroutineService coroutines;

		private readonly GlobalEvents globalEvents;

		private readonly GameObject effect;

		private readonly GameObject startParticles;

		private readonly GameObject endParticles;

		public LeakAnimator(ILeakable source, ILeakable destination, ILeak viaLeak, float levelDifference, Vector3 leakDirection)
		{
			this.source = source;
			this.destination = destination;
			this.viaLeak = viaLeak;
			this.levelDifference = levelDifference;
			// The direction is normalized once here so the offsets built from it in AnimateImpl
			// are in world units.
			this.leakDirection = leakDirection.normalized;
			this.coroutines = GlobalServiceLocator.Instance.Get<ICoroutineService>();
			this.globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
			// The prefabs are loaded once per animator and instantiated on each run of
			// AnimateImpl.
			this.effect = Resources.Load<GameObject>("WaterStreamEffect");
			this.startParticles = Resources.Load<GameObject>("StartSplash");
			this.endParticles = Resources.Load<GameObject>("EndSplash");
		}

		public void Animate(Action finishedCallback)
		{
			// This instance is registered as the coroutine's context, which is what StopContext in
			// Dispose cancels.
			this.coroutines.StartCoroutine(this.AnimateImpl(finishedCallback), this, string.Empty);
		}

		public void Dispose()
		{
			// Stopping mid-flow also skips the final level set, the object destruction and the
			// callback at the end of AnimateImpl.
			this.coroutines.StopContext(this);
		}

		private IEnumerator AnimateImpl(Action finishedCallback)
		{
			GameObject effectInstance = UnityEngine.Object.Instantiate(effect, viaLeak.LeakPoint, Quaternion.LookRotation(leakDirection));
			GameObject endParticlesInstance = UnityEngine.Object.Instantiate(endParticles);
			GameObject startParticlesInstance = UnityEngine.Object.Instantiate(startParticles);
			ParticleSystem startEffect = startParticlesInstance.GetComponent<ParticleSystem>();
			ParticleSystem endEffect = endParticlesInstance.GetComponent<ParticleSystem>();
			Transform startJoint = effectInstance.FindInChildren("Start_Joint").transform;
			Transform midJoint = effectInstance.FindInChildren("Mid_Joint").transform;
			Transform endJoint = effectInstance.FindInChildren("End_Joint").transform;
			Vector3 startScale = effectInstance.transform.localScale;
			// The timer is tested as a bool in the loop below, and its progress is used as a
			// 0-to-1 fraction.
			Timer timer = new Timer(levelDifference * SECONDS_PER_WATER_LEVEL);
			// Starting levels are captured once, so each frame sets an absolute level instead of
			// adding up deltas.
			float sourceLevel = source.CurrentLevel;
			float destinationLevel = destination.CurrentLevel;
			float dropDistance = viaLeak.LeakPoint.y - destination.SurfaceHeight;
			// Worked example: a 3.75 unit drop gives a fraction of 0.5, so the end range is 4.5
			// and the mid range is 2.5.
			float distanceFraction = Mathf.InverseLerp(DROP_DISTANCE_FOR_MIN_RANGE, DROP_DISTANCE_FOR_MAX_RANGE, dropDistance);
			float endRange = Mathf.Lerp(END_DISTANCE_MIN, END_DISTANCE_MAX, distanceFraction);
			float midRange = Mathf.Lerp(MID_DISTANCE_MIN, MID_DISTANCE_MAX, distanceFraction);
			Vector3 startPos = viaLeak.LeakPoint;
			// The far positions form the wide initial arc and the near positions the collapsed
			// arc, 1 and 1.2 units out. Each frame lerps from far toward near.
			Vector3 midPosFar = startPos + leakDirection * 1f * midRange + UnityEngine.Vector3.up * MID_HEIGHT_FAR;
			Vector3 midPosNear = startPos + leakDirection * 1f + UnityEngine.Vector3.up * MID_HEIGHT_NEAR;
			Vector3 endPosFar = startPos + leakDirection * 1f * endRange;
			Vector3 endPosNear = startPos + leakDirection * 1f * 1.2f;
			Vector3 endPos = endPosFar;
			Vector3 midPos = midPosFar;
			// The initial end point sits on the destination surface; inside the loop it is kept
			// 0.25 above it.
			endPos.y = destination.SurfaceHeight;
			startJoint.position = startPos;
			midJoint.position = midPos;
			endJoint.position = endPos;
			startParticlesInstance.transform.position = startPos;
			startParticlesInstance.transform.forward = leakDirection;
			startParticlesInstance.transform.localScale = UnityEngine.Vector3.one * 5f;
			endParticlesInstance.transform.position = endPos;
			endParticlesInstance.transform.forward = UnityEngine.Vector3.up;
			globalEvents.Invoke(new LeakableStartLeakingEvent(source));
			bool showingParticles = true;
			while (timer)
			{
				yield return null;
				// delta is the eased amount moved so far. With levelDifference 0.4 at progress
				// 0.5, the sine ease gives 0.2, so the source drops by 0.2 and the destination
				// rises by 0.2.
				float delta = levelDifference * Easing.EaseInOutSine(0f, 1f, timer.progress);
				source.SetLevel(sourceLevel - delta);
				destination.SetLevel(destinationLevel + delta);
				// The 0.26 power front-loads the collapse: at progress 0.1 the joints are already
				// about 55% of the way to the near positions.
				midPos = Vector3.Lerp(midPosFar, midPosNear, Mathf.Pow(timer.progress, 0.26f));
				// The stream starts at the lower of the leak point and the source surface, but
				// never below the mid joint.
				startPos.y = Mathf.Max(Mathf.Min(viaLeak.LeakPoint.y, source.SurfaceHeight), midPos.y);
				endPos = Vector3.Lerp(endPosFar, endPosNear, Mathf.Pow(timer.progress, 0.26f));
				endPos.y = destination.SurfaceHeight + 0.25f;
				endJoint.position = endPos;
				midJoint.position = midPos;
				startJoint.position = startPos;
				startParticlesInstance.transform.position = startPos;
				endParticlesInstance.transform.position = endPos;
				// Scale stays at 1 until progress 0.6 and then shrinks, for example to 0.6 at
				// progress 0.8 and to 0.2 at progress 1.
				float scaleFactor = 1f - Mathf.Max((timer.progress - 0.6f) / 0.5f, 0f);
				startParticlesInstance.transform.localScale = Vector3.one * 5f * scaleFactor;
				endParticlesInstance.transform.localScale = Vector3.one * 3f * scaleFactor;
				effectInstance.transform.localScale = startScale * scaleFactor;
				// The showingParticles flag ensures the particles are stopped and the stop event
				// is fired only once, on the first frame past 90% progress.
				if (timer.progress > 0.9 && showingParticles)
				{
					startEffect.Stop();
					endEffect.Stop();
					globalEvents.Invoke(new LeakableStopLeakingEvent(source));
					showingParticles = false;
				}
			}
			// Levels are set exactly after the loop, because the last eased frame may not land on
			// the full difference.
			source.SetLevel(sourceLevel - levelDifference);
			destination.SetLevel(destinationLevel + levelDifference);
			UnityEngine.Object.Destroy(startParticlesInstance);
			UnityEngine.Object.Destroy(endParticlesInstance);
			UnityEngine.Object.Destroy(effectInstance);
			finishedCallback();
		}
	}
}
