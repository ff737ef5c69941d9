/*
 * Registers its Camera with the level camera service on Awake. On screens narrower than 16:9 it
 * widens the vertical field of view so the horizontal view matches what 16:9 shows.
 */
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
            // The authored FOV is kept as the 16:9 reference before the camera's value is
            // overwritten.
            fov = levelCamera.fieldOfView;
        
            levelCamera.fieldOfView = GetAdjustedVerticalFOV();
        }

        /// <summary>
        /// Keeps the horizontal FOV a 16:9 screen would have. For 60° at 4:3: tan 30° ≈ 0.577, ×
        /// 16/9 ≈ 1.026, so the horizontal FOV is about 91.5°; 1.026 / 1.333 ≈ 0.770, and 2·atan
        /// gives about 75.2° vertical. At exactly 16:9 the math returns the authored value.
        /// </summary>
        float GetAdjustedVerticalFOV()
        {
            float currentAspect = levelCamera.aspect;

            float referenceAspect = 16f / 9f;
            // Wider screens keep the authored vertical FOV and see more sideways.
            if (currentAspect > referenceAspect)
            {
                return fov;
            }
            
            float halfVFovDegrees = (fov) * 0.5f;
            float halfVFovRadians = halfVFovDegrees * Mathf.Deg2Rad;
            
            float tanVHalfFov = Mathf.Tan(halfVFovRadians);
            float tanHHalfFov = tanVHalfFov * referenceAspect;
            
            // The full horizontal FOV at 16:9, in radians.
            float hFovRadians = Mathf.Atan(tanHHalfFov) * 2.0f;
            float tanHHalfFovToUse = Mathf.Tan(hFovRadians * 0.5f);
            float vFovRadians = Mathf.Atan(tanHHalfFovToUse / currentAspect) * 2.0f;
            
            return vFovRadians * Mathf.Rad2Deg;
        }
    }
}
