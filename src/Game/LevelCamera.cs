using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class LevelCamera : MonoBehaviour
    {
        private LevelCameraService levelCameraService;
        private Camera levelCamera;
        private float fov;

        protected void Awake()
        {
            levelCameraService = GlobalServiceLocator.Instance.Get<LevelCameraService>();
            levelCamera = GetComponent<Camera>();
            levelCameraService.RegisterCamera(levelCamera);
            fov = levelCamera.fieldOfView;
        
            // Keeps the horizontal field of view of a 16:9 screen on narrower screens by widening
            // the vertical one.
            levelCamera.fieldOfView = GetAdjustedHorizontalFOV();
        }

        /// <summary>
        /// Takes the editor FOV as vertical at 16:9 and returns the vertical FOV that gives the
        /// same horizontal FOV at the current aspect; wider screens keep it unchanged.
        /// </summary>
        float GetAdjustedHorizontalFOV()
        {
            float currentAspect = levelCamera.aspect;

            float referenceAspect = 16f / 9f;
            if (currentAspect > referenceAspect)
            {
                return fov;
            }
            
            float halfVFovDegrees = (fov) * 0.5f;
            float halfVFovRadians = halfVFovDegrees * Mathf.Deg2Rad;
            
            float tanVHalfFov = Mathf.Tan(halfVFovRadians);
            float tanHHalfFov = tanVHalfFov * referenceAspect;
            
            // This holds the full horizontal angle in radians, not a half angle.
            float halfHFovRadians = Mathf.Atan(tanHHalfFov) * 2.0f;
            float tanHHalfFovToUse = Mathf.Tan(halfHFovRadians * 0.5f);
            float atanHHalfFovToUse = Mathf.Atan(tanHHalfFovToUse / currentAspect) * 2.0f;
            
            // The result is the full vertical FOV in degrees, e.g. 60 at 16:9 becomes about 88 at
            // 4:3.
            float vHalfFovDegreesResult = atanHHalfFovToUse * Mathf.Rad2Deg;
            return vHalfFovDegreesResult;
        }
    }
}
