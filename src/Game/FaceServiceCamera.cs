/*
 * Each LateUpdate, copies the forward and up of the camera from ICameraService into this object's
 * rotation. The camera is fetched once in Awake.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class FaceServiceCamera : MonoBehaviour
    {
        private Camera usedCamera;
        
        private void Awake()
        {
            usedCamera = GlobalServiceLocator.Instance.Get<ICameraService>().Camera;
        }

        private void LateUpdate()
        {
            
            transform.rotation = Quaternion.LookRotation(usedCamera.transform.forward, usedCamera.transform.up);
        }
    }

}
