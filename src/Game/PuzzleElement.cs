/*
 * Base class for puzzle elements: it caches the transform in Awake, so subclasses overriding Awake
 * must call base first, and it supplies defaults for pip, height, blocking, player access and
 * priority.
 */
using UnityEngine;

namespace Game
{
	public abstract class PuzzleElement : MonoBehaviour
	{
		protected Transform baseTransform;

		private Vector3 _cachedPosition;

		private int positionCacheFrame = -1;

		public Transform BaseTransform
		{
			get { return baseTransform; }
		}

		public virtual Transform PipTransform
		{
			get { return baseTransform; }
		}

		/// <summary>
		/// Gets the position of the element, if this is an ISurface, this will return the same as PipTransform.Position
		/// </summary>
		public virtual Vector3 BasePosition
		{
			get { return cachedPosition; }
		}

		public abstract bool IsLinkable { get; }

		public virtual float SurfaceHeight
		{
			get { return cachedPosition.y; }
		}

		public virtual bool IsBlocking
		{
			get { return false; }
		}

		public virtual bool AllowPlayer
		{
			get { return true; }
		}

		public virtual int Priority
		{
			get { return 0; }
		}

		public GraphBlock ParentBlock { get; set; }

		public virtual Vector3 Forward
		{
			get { return BaseTransform.forward; }
		}

		/// <summary>
		/// Reads transform.position at most once per frame, keyed on Time.frameCount; the -1 start
		/// forces a read on first use, and moves later in the same frame are not seen until the
		/// next frame.
		/// </summary>
		protected Vector3 cachedPosition
		{
			get
			{
				if (Time.frameCount != positionCacheFrame)
				{
					CachePosition();
				}
				return _cachedPosition;
			}
		}

		protected virtual void Awake()
		{
			baseTransform = transform;
		}

		protected void CachePosition()
		{
			positionCacheFrame = Time.frameCount;
			_cachedPosition = transform.position;
		}
	}
}
