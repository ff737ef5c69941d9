/*
 * Marks a region of the scene with a player box, an optional camera box, a camera transform and a
 * focus transform. Each area registers itself with the global CameraAreaService while enabled, and
 * that service looks areas up by player position. It exposes camera placement and bounds as
 * read-only properties and draws its boxes as editor gizmos.
 */
using Fenralor.Utils.DebugDrawing;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class CameraArea : MonoBehaviour
    {
        private readonly Color CameraBoundsColor = new Color(1f, 0f, 1f, 0.3f);

        [SerializeField]
        private Color playerBoundsColor = new Color(0f, 1f, 0f, 0.3f);
        [SerializeField]
        private BoxCollider playerBounds;
        [SerializeField]
        private BoxCollider cameraBounds;
        [SerializeField]
        private Transform cameraPosition;
        [SerializeField]
        private Transform focusPoint;
        [SerializeField]
        private bool centerOnEnter;
        /// <summary>
        /// Resolved in Awake, which Unity runs before OnEnable, so the service is already set when
        /// the area registers.
        /// </summary>
        private CameraAreaService cameraAreaService;

        public bool CenterOnEnter
        {
            get { return centerOnEnter; }
        }

        public Vector3 CameraPosition
        {
            get { return cameraPosition.position; }
        }

        public Vector3 Direction
        {
            // Points from the raised focus point toward the camera, not along the camera's own
            // forward axis.
            get { return cameraPosition.position - FocusPoint; }
        }

        public Vector3 Forward
        {
            get { return cameraPosition.forward; }
        }

        public Vector3 FocusPoint
        {
            // Lifted one world unit above the focus transform; Direction uses this raised point
            // too.
            get { return focusPoint.position + Vector3.up; }
        }

        public Bounds PlayerBounds
        {
            get { return playerBounds.bounds; }
        }

        public Bounds CameraBounds
        {
            // Without its own camera box, an area reuses its player box, so both gizmo cubes land
            // in the same place.
            get { return cameraBounds != null ? cameraBounds.bounds : PlayerBounds; }
        }

        private void Awake()
        {
            cameraAreaService = GlobalServiceLocator.Instance.Get<CameraAreaService>();
        }

        private void OnEnable()
        {
            cameraAreaService.RegisterCameraArea(this);
        }

        private void OnDisable()
        {
            // Paired with OnEnable so a disabled or destroyed area can no longer be returned by
            // GetAreaForPosition.
            cameraAreaService.UnregisterCameraArea(this);
        }

        private void OnDrawGizmos()
        {
            // Gizmos are drawn even in edit mode, so a missing player box would otherwise throw
            // here.
            if (playerBounds == null) return;

            Gizmos.color = playerBoundsColor;
            Gizmos.DrawCube(PlayerBounds.center, PlayerBounds.size);
            Gizmos.color = CameraBoundsColor;
            Gizmos.DrawCube(CameraBounds.center, CameraBounds.size);
            Gizmos.color = Color.white;
            GizmosUtils.DrawBounds(PlayerBounds);
            GizmosUtils.DrawBounds(PlayerBounds);
            GizmosUtils.DrawBounds(PlayerBounds);
        }
    }
}
