/*
 * Describes a camera area built from box colliders. The camera looks along a fixed forward and
 * frames a focus point: a weighted average of the player and the points of interest, with each
 * point faded by distance. Awake captures the bounds and a fixed camera-to-focus offset, and the
 * area registers with the service while enabled. CalculatePosition and CalculateZoomLevel give the
 * camera service its target each frame.
 */
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class PointOfInterestArea : MonoBehaviour
    {
		/// <summary>
		/// One weighted target; a falloffRadius of 0 or less turns off distance fading, and
		/// zoomLevel feeds CalculateZoomLevel.
		/// </summary>
		[System.Serializable]
		public class PointOfInterest
		{
			public Transform transform;
			public float falloffRadius;
			public float zoomLevel;
			public float weight = 1f;
		}

        private PointOfInterestService pointOfInterestService;

        [SerializeField]
        private Transform cameraPosition;

        [SerializeField]
        private PointOfInterest[] pointsOfInterest;

        [SerializeField]
        private float playerWeight = 2f;

        [SerializeField]
        private BoxCollider playerBounds;

        [SerializeField]
        private BoxCollider[] extraBounds;

        /// <summary>
        /// World-space bounds copied from the colliders once in Awake, so later collider moves are
        /// not reflected.
        /// </summary>
        private readonly List<Bounds> allBounds = new List<Bounds>();
        /// <summary>
        /// Exponent on the falloff ratio, making weight drop sharply outside the radius: at twice
        /// the radius a point keeps 0.5^8 ≈ 0.004 of its weight.
        /// </summary>
        private const float FALLOFF_POWER = 8f;

        public List<Bounds> PlayerBounds
        {
            get
            {
                return allBounds;
            }
        }

        public Vector3 Forward
        {
            get
            {
                return cameraPosition.forward;
            }
        }

        public Vector3 Position
        {
            get
            {
                return cameraPosition.position;
            }
        }

        public Vector3 Offset { get; private set; }

        protected void Awake()
        {
            if (playerBounds != null)
            {
                allBounds.Add(playerBounds.bounds);
            }

            for (int i = 0; i < extraBounds.Length; i++)
            {
                if (extraBounds[i] != null)
                {
                    allBounds.Add(extraBounds[i].bounds);
                }
            }
            
            // Fetched in Awake because Unity calls Awake before OnEnable, and OnEnable needs the
            // service to register.
            pointOfInterestService = GlobalServiceLocator.Instance.Get<PointOfInterestService>();
            
            // Uses the focus without the player and without falloff. The offset keeps the authored
            // camera distance to that focus but points straight back along the camera's forward,
            // so computed positions always look along Forward.
            Offset = (Position - CalculateFocus(Vector3.zero, 0)).magnitude * -cameraPosition.forward;
        }

        protected void OnEnable()
        {
            pointOfInterestService.RegisterCameraArea(this);
        }

        protected void OnDisable()
        {
            pointOfInterestService.UnregisterCameraArea(this);
        }

        private Vector3 CalculateFocusWithPlayer(Player player)
        {
            // The player counts at one unit above its graphic position, weighted by playerWeight;
            // distance fading is also measured from that point.
            Vector3 initialResult = (player.GraphicPosition + Vector3.up) * playerWeight;
            float initialWeight = playerWeight;
            return CalculateFocus(initialResult, initialWeight, (player.GraphicPosition + Vector3.up));
        }

        /// <summary>
        /// Weighted average seeded with initialResult (already multiplied by its weight) and
        /// initialWeight. With the player at (0,0,0) weighing 2 and one point at (3,0,0) weighing 1
        /// inside its radius, the focus is (3,0,0)/3 = (1,0,0).
        /// </summary>
        private Vector3 CalculateFocus(Vector3 initialResult, float initialWeight, Vector3? distanceFalloffPoint = null)
        {
            Vector3 result = initialResult;
            float weight = initialWeight;

            for (int i = 0; i < pointsOfInterest.Length; i++)
            {
                float currentWeight = pointsOfInterest[i].weight;
                if (distanceFalloffPoint != null && pointsOfInterest[i].falloffRadius > 0)
                {
                    // The ratio of radius to distance is clamped to 1, so inside the radius the
                    // full weight applies and beyond it the weight falls as (radius/distance)^8.
                    currentWeight *= Mathf.Pow(
                        Mathf.Clamp01(pointsOfInterest[i].falloffRadius / Vector3.Magnitude(pointsOfInterest[i].transform.position - distanceFalloffPoint.Value)), FALLOFF_POWER);
                }

                result += pointsOfInterest[i].transform.position * currentWeight;
                weight += currentWeight;
            }

            return result / weight;
        }

        public Vector3 CalculatePosition(Player player)
        {
            return CalculateFocusWithPlayer(player) + Offset;
        }
        
        public float CalculateZoomLevel(Player player)
        {
            float result = 0f;
            float weight = 0f;

            for (int i = 0; i < pointsOfInterest.Length; i++)
            {
                // Weights by the inverse fifth power of distance, so nearer points dominate: a
                // point at 1 unit outweighs one at 2 units by 32 to 1. Distances under 0.01 count
                // as 0.01.
                var currentWeight = Mathf.Pow(1f / Mathf.Max(0.01f, Vector3.Magnitude(pointsOfInterest[i].transform.position - player.GraphicPosition)), 5f);

                result += pointsOfInterest[i].zoomLevel * currentWeight;
                weight += currentWeight;
            }

            return result / weight;
        }

        /// <summary>
        /// Draws only in play mode while the player has a current node. Each point's sphere grows
        /// with its faded weight, a faint blue sphere marks its falloff radius, and a yellow cube
        /// marks the focus.
        /// </summary>
        protected void OnDrawGizmos()
        {
            if (!Application.isPlaying)
            {
                return;
            }

            Player player = GlobalServiceLocator.Instance.Get<Player>();
            if (player != null && player.CurrentNode != null)
            {
                for (int i = 0; i < pointsOfInterest.Length; i++)
                {
                    float currentWeight = pointsOfInterest[i].weight;
                    if (pointsOfInterest[i].falloffRadius > 0)
                    {
                        currentWeight *= Mathf.Pow(
                            Mathf.Clamp01(pointsOfInterest[i].falloffRadius / Vector3.Magnitude(pointsOfInterest[i].transform.position - player.GraphicPosition + Vector3.up)), FALLOFF_POWER);
                    }

                    Gizmos.color = new Color(1,1,0,.7f);

                    Gizmos.DrawSphere(pointsOfInterest[i].transform.position, currentWeight/15f);
                    
                    Gizmos.color = Color.blue * 0.3f;
                    Gizmos.DrawSphere(pointsOfInterest[i].transform.position, pointsOfInterest[i].falloffRadius);
                }


                Gizmos.color = new Color(1, 1, 0, .7f);
                Gizmos.DrawSphere(player.GraphicPosition, playerWeight/15f);

                Gizmos.color = Color.yellow;
                Gizmos.DrawCube(CalculateFocusWithPlayer(player), Vector3.one * 0.25f);
            }
        }
    }
}
