/*
 * Flat puzzle surface whose normal is one axis of the base transform, chosen in the inspector. It
 * counts as walkable, and so as linkable, when that normal points mostly up or down. IsWalkable is
 * virtual and is cached once per frame, so subclasses can replace the rule. In the editor the
 * surface draws itself as a gizmo square.
 */
using UnityEngine;

namespace Game
{
    public class Surface : PuzzleElement, ISurface, ILaserBlocker, IPuzzleObjectProperty, ISurfaceIdentifiable
    {
        public enum SurfaceNormal
        {
            X,
            Y,
            Z
        }

        [SerializeField]
        private SurfaceNormal normal;

        [SerializeField]
        private SurfaceIdentifiers surfaceType;

        private bool cachedIsWalkable;
        /// <summary>
        /// -1 never equals a frame count, so the first read always computes the value.
        /// </summary>
        private int frameWalkableCached = -1;

        public SurfaceIdentifiers SurfaceIdentifier
        {
            get { return surfaceType; }
        }

        public virtual bool IsWalkable
        {
            /// <summary>
            /// Calculates if the surface is walkable. non static because of overrides
            /// </summary>
            get
            {
                if (frameWalkableCached != UnityEngine.Time.frameCount)
                {
                    frameWalkableCached = UnityEngine.Time.frameCount;
                    // The surface is walkable when its normal is within 60 degrees of vertical. A
                    // normal tilted 45 degrees gives a dot of about 0.71 and passes, while a wall
                    // normal gives 0 and fails.
                    cachedIsWalkable =  Mathf.Abs(Vector3.Dot(Normal, Vector3.up)) > .5f;
                }
                return cachedIsWalkable;
            }
        }

        public bool UseNormal
        {
            get
            {
                return true;
            }
        }

        public Vector3 Normal
        {
            get
            {
                switch (normal)
                {
                    case SurfaceNormal.X:
                        return baseTransform.right;
                    case SurfaceNormal.Y:
                        return baseTransform.up;
                    case SurfaceNormal.Z:
                        return baseTransform.forward;
                    default:
                        // No defined enum value reaches this case; a zero normal would make
                        // IsWalkable false.
                        return Vector3.zero;
                }
            }
        }

        public override bool IsLinkable
        {
            get { return IsWalkable; }
        }

        public override bool IsBlocking
        {
            get { return true; }
        }

        private void OnDrawGizmos()
        {
            // An unselected surface is drawn faintly only when it sits under a GraphBlock; a
            // selected one is always drawn.
            if (GetComponentInParent<GraphBlock>())
            {
                DrawSurface(.2f);
            }
            
        }

        private void OnDrawGizmosSelected()
        {
            DrawSurface(0.8f);
        }

		protected void DrawSurface(float alpha)
		{
			Color color = Color.white;
			color.a = alpha;
			// A unit cube flattened to zero along the normal axis, giving a 1 by 1 square in the
			// draw transform's local space.
			Vector3 size = new Vector3(1f, 1f, 1f);
			if (normal == SurfaceNormal.X)
			{
				size.x *= 0f;
			}
			if (normal == SurfaceNormal.Y)
			{
				size.y *= 0f;
			}
			if (normal == SurfaceNormal.Z)
			{
				size.z *= 0f;
			}
			// Falls back to this object's own transform when baseTransform is unset.
			Transform drawTransform = ((!(baseTransform != null)) ? base.transform : BaseTransform);
			Vector3 offset = Vector3.zero;
			if (baseTransform != null)
			{
				// Moves the square to SurfaceHeight, measured from the draw transform's world y.
				offset.y = SurfaceHeight - drawTransform.position.y;
			}
			// The previous Gizmos matrix is saved here and restored at the end, so later gizmo
			// drawing is unaffected.
			Matrix4x4 previousMatrix = Gizmos.matrix;
			Gizmos.matrix = drawTransform.localToWorldMatrix;
			Gizmos.color = color;
			Gizmos.DrawCube(offset, size);
			color.a = alpha;
			Gizmos.color = color;
			Gizmos.DrawWireCube(offset, size);
			Gizmos.color = Color.white;
			Gizmos.matrix = previousMatrix;
		}
    }
}
