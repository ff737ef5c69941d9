/*
 * Drives the camera from point-of-interest areas. Outside any area it follows the player at the
 * offset captured in Start; inside one it moves to the area's computed position, shifted along the
 * area's forward by the zoom level. Start captures the starting facing and offset and subscribes
 * Update; Stop unsubscribes. Each frame snaps the camera if the player moved more than 3 units or
 * the camera began too far away, and otherwise eases position and facing toward the target.
 */
using Fenralor.Utils;
using Fenralor.Utils.Flow;
using UnityEngine;

namespace Game
{
    public class CameraPointOfInterestService : IScopedService
    {
        private const float POSITION_UPDATE_FACTOR = 0.5f;
        
        private readonly ICameraService cameraService;
        private readonly ICallbackService callbackService;
        private readonly Player player;
        private readonly PointOfInterestService pointOfInterestService;

        private Vector3 startOffset;
        private Vector3 startForward;
        /// <summary>
        /// Starts far away, so the first Update almost always sees a jump and snaps the camera into
        /// place.
        /// </summary>
        private Vector3 lastPlayerPosition = Vector3.one * 10000;
        /// <summary>
        /// Squared, so the threshold is 3 units.
        /// </summary>
        private const float SQR_TELEPORT_TRIGGER_DISTANCE = 9f;
        /// <summary>
        /// Set in Start when the camera is more than 3 units from the player; cleared after the
        /// first snap.
        /// </summary>
        private bool initialDistanceTooBig;

        public CameraPointOfInterestService(ICameraService cameraService, ICallbackService callbackService, Player player, PointOfInterestService pointOfInterestService)
        {
            this.cameraService = cameraService;
            this.callbackService = callbackService;
            this.player = player;
            this.pointOfInterestService = pointOfInterestService;
        }
        
        public void Start()
        {
            callbackService.UpdateEvent += Update;

            startForward = cameraService.Camera.transform.forward;
            // Measured to the point one unit above the player, matching the follow target computed
            // in Update.
            startOffset = (player.GraphicPosition + Vector3.up) - cameraService.Camera.transform.position;

            initialDistanceTooBig = Vector3.SqrMagnitude(cameraService.Camera.transform.position - player.GraphicPosition) > SQR_TELEPORT_TRIGGER_DISTANCE;
        }

        public void Stop()
        {
            callbackService.UpdateEvent -= Update;
        }

        private void Update()
        {
            Transform camTransform = cameraService.Camera.transform;
            PointOfInterestArea area = pointOfInterestService.GetAreaForPosition(player.GraphicPosition);
            Vector3 targetPosition = (player.GraphicPosition + Vector3.up) - startOffset;
            Vector3 targetForward = startForward;

            if (area != null)
            {
                targetForward = area.Forward;
                // The zoom is added along the area's forward, so a positive zoom level moves the
                // camera forward and a negative one pulls it back.
                targetPosition = area.CalculatePosition(player) + targetForward * area.CalculateZoomLevel(player);
            }

            // Compared with last frame's graphic position before that position is overwritten.
            bool teleport = Vector3.SqrMagnitude(lastPlayerPosition - player.GraphicPosition) > SQR_TELEPORT_TRIGGER_DISTANCE;
            lastPlayerPosition = player.GraphicPosition;

            if (teleport || initialDistanceTooBig)
            {
                camTransform.position = targetPosition;
                camTransform.forward = targetForward;

                initialDistanceTooBig = false;
            }
            else
            {
                // The factor is 0.5 × deltaTime, so at 60 frames per second about 1/120 of the gap
                // closes each frame.
                camTransform.position =Vector3.Lerp(camTransform.position, targetPosition, POSITION_UPDATE_FACTOR * Time.deltaTime);
                camTransform.forward = Vector3.Lerp(camTransform.forward, targetForward, POSITION_UPDATE_FACTOR * Time.deltaTime);
            }
        }
    }
}
