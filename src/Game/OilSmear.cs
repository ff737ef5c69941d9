/*
 * Stretches a smear between StartPosition and EndPosition: every change that alters a value moves
 * the object to the midpoint, points it along the trail and sets its z scale to the trail length.
 */
using UnityEngine;

namespace Game
{
	public class OilSmear : MonoBehaviour, ISmear
	{
		private Vector3 startPosition;
		private Vector3 endPosition;
		private Transform baseTransform;

		public Transform Transform
		{
			get { return baseTransform; }
		}

		public Vector3 StartPosition
		{
			get { return startPosition; }
			set
			{
				if (startPosition != value)
				{
					startPosition = value;
					UpdateScale();
				}
			}
		}

		public Vector3 EndPosition
		{
			get { return endPosition; }
			set
			{
				if (endPosition != value)
				{
					endPosition = value;
					UpdateScale();
				}
			}
		}

		protected void Awake()
		{
			baseTransform = transform;
			baseTransform.localScale = new Vector3(0.3f, 1f, 0.1f);
		}

		private void UpdateScale()
		{
			Vector3 trailVector = endPosition - startPosition;
			float trailLength = trailVector.magnitude;
			baseTransform.position = (endPosition + startPosition) / 2.0f;

			// Very short trails keep their previous facing; e.g. start (0,0,0) and end (0,0,2)
			// give position (0,0,1) and z scale 2.
			if (trailLength > 0.1f)
			{
				baseTransform.forward = trailVector;
			}

			baseTransform.localScale = new Vector3(0.3f, 1.0f, trailLength);
		}
	}
}
