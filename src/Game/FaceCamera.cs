/*
 * Each LateUpdate, sets this object's rotation to the forward and up of the first Camera found
 * under its root, so it faces the same way as that camera.
 */
using UnityEngine;

namespace Game
{
    public class FaceCamera : MonoBehaviour
    {
        private Camera usedCamera;

        private void Awake()
        {
            usedCamera = transform.root.GetComponentInChildren<Camera>();
        }

        private void LateUpdate()
        {
            
            transform.rotation = Quaternion.LookRotation(usedCamera.transform.forward, usedCamera.transform.up);
        }
    }

}
