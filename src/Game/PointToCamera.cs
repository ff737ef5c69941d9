/*
 * Each LateUpdate turns the object so its forward points away from the first camera under its
 * root, using that camera's up.
 */
using UnityEngine;

namespace Game
{
    public class PointToCamera : MonoBehaviour
    {
        private Camera usedCamera;

        private void Awake()
        {
            usedCamera = transform.root.GetComponentInChildren<Camera>();
        }

        private void LateUpdate()
        {
            transform.rotation = Quaternion.LookRotation(transform.position - usedCamera.transform.position, usedCamera.transform.up);
        }
    }
}
