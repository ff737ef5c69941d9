using UnityEngine;

namespace Game
{
    /// <summary>
    /// Turns its transform at a steady speed (degrees per second about each local axis) unless
    /// paused; Add turns it at once by extra angles, as a drag on the globe does.
    /// </summary>
    public class Rotate : MonoBehaviour
    {
        [SerializeField]
        private Vector3 speed;

        public bool Paused { get; set; }

        public void Add(Vector3 angles)
        {
            transform.Rotate(angles, Space.Self);
        }

        protected void Update()
        {
            if (!Paused)
            {
                transform.Rotate(speed * Time.deltaTime, Space.Self);
            }
        }
    }
}
