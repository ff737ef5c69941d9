/*
 * Shakes the camera by running one coroutine per shake through the coroutine service. Each
 * coroutine nudges the camera by a random, curve-scaled amount in the plane facing the camera
 * every frame, for the shake's duration. Only the most recently added shake is remembered, so
 * StopShake can reach only that one, matched by identifier.
 */
using Fenralor.Utils;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class CameraShakeService : IService
    {
        [System.Serializable]
        public class ShakeData
        {
            [HideInInspector] public object Identifier;
            
            /// <summary>
            /// The default curve eases intensity from full at the start to zero at the end.
            /// </summary>
            public AnimationCurve IntensityCurve = AnimationCurve.EaseInOut(0f, 1f, 1f, 0f);
            public float Intensity = 1f;
            public float Duration = 1f;

            public ShakeData(AnimationCurve intensityCurve, float intensity, float duration, object identifier)
            {
                IntensityCurve = intensityCurve;
                Intensity = intensity;
                Duration = duration;
                Identifier = identifier;
            }
        }

        private readonly ICameraService cameraService;
        private readonly CoroutineService coroutineService;
        private ShakeData currentShake;

        public CameraShakeService(ICameraService cameraService, CoroutineService coroutineService)
        {
            this.coroutineService = coroutineService;
            this.cameraService = cameraService;
        }

        public YieldInstruction AddShake(float intensity, float duration, object identifier)
        {
            // A linear curve from 1 to 1 keeps the intensity constant for the whole duration.
            currentShake = new ShakeData(AnimationCurve.Linear(0, 1, 1, 1), intensity, duration, identifier);
            // The shake data object is the coroutine context, which StopShake later passes to
            // StopContext.
            return coroutineService.StartCoroutine(DoShake(currentShake), currentShake, "CameraShake " + identifier);            
        }

        public YieldInstruction AddShake(AnimationCurve intensityCurve, float intensity, float duration, object identifier)
        {
            currentShake = new ShakeData(intensityCurve, intensity, duration, identifier);
            return coroutineService.StartCoroutine(DoShake(currentShake), currentShake, "CameraShake " + identifier); 
        }
        
        /// <summary>
        /// Overwrites the identifier on the caller's data object.
        /// </summary>
        public YieldInstruction AddShake(ShakeData data, object identifier)
        {
            currentShake =  data;
            currentShake.Identifier = identifier;
            return coroutineService.StartCoroutine(DoShake(data), currentShake, "CameraShake " + identifier); 
        }
        
        /// <summary>
        /// Does nothing unless the latest shake carries an equal identifier; earlier shakes that
        /// are still running cannot be stopped here.
        /// </summary>
        public void StopShake(object identifier)
        {
            if(currentShake != null && currentShake.Identifier.Equals(identifier))
            {
                coroutineService.StopContext(currentShake);
            }
        }

        private System.Collections.IEnumerator DoShake(ShakeData data)
        {   
            Vector3 offset = Vector3.zero;
            
            // t.progress is sampled on the intensity curve as the loop runs.
            Fenralor.Utils.Timer t = new Fenralor.Utils.Timer(data.Duration, true);
            while (t)
            {
                float intensityScale = data.IntensityCurve.Evaluate(t.progress);

                // A random point in the unit sphere, flattened onto the plane facing the camera
                // and scaled by intensity, curve value and frame time, so higher frame rates give
                // smaller steps.
                Vector3 camOffset = Vector3.ProjectOnPlane(Random.insideUnitSphere, cameraService.Camera.transform.forward) * data.Intensity * intensityScale * Time.deltaTime;
                // Only x and y change; z stays put. The previous frame's offset is removed before
                // the new one is added, and the last one is removed when the shake ends.
                Vector3 restPosition = cameraService.Camera.transform.position - offset;
                offset = Vector3.zero;
                offset.x += camOffset.x;
                offset.y += camOffset.y;
                
                cameraService.Camera.transform.position = restPosition + offset;
                yield return null;
            }
            // Reached only when the loop ends by itself; if the coroutine stops being advanced
            // earlier, its last offset stays applied.
            cameraService.Camera.transform.position -= offset;
        }
    }
}
