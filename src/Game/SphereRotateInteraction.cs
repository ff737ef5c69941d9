/*
 * Relays Unity's mouse drag and mouse release callbacks on this object as two C# events.
 */
using Fenralor.Utils.Services;
using System;
using UnityEngine;
using Fenralor.Utils.Audio;

namespace Game
{
    public class SphereRotateInteraction : MonoBehaviour
    {
        /// <summary>
        /// Empty default handlers let Invoke run when nothing has subscribed.
        /// </summary>
        public event Action MouseDragEvent = () => { }, EndDragEvent = () => { };

        private void OnMouseDrag()
        {
            MouseDragEvent.Invoke();
        }

        private void OnMouseUp()
        {
            EndDragEvent.Invoke();
        }
    }
}
