/*
 * An input component that never reports input and never takes selection; it only shows which of
 * three renderers matches the kind of element a node holds, and destroys its game object on
 * Dispose.
 */
using System;
using UnityEngine;

namespace Game
{
    public class DropQuad : MonoBehaviour, IInputComponent
    {
        public event InputReceivedEvent OnInputReceived;
        [SerializeField] Renderer box, barrel, trolley;
        public Vector3 Position { get { return transform.position; } }
        public bool Selected { get { return false; } }
        
        public void Select(bool selected) 
        {
        }
        
        /// <summary>
        /// Turns on just the renderer that matches the element's type. An element of none of the
        /// three types hides all three.
        /// </summary>
        public void SetObject(Node objectNode)
        {
            var element = objectNode.SourceElement;
            box.enabled = element is Box;
            barrel.enabled = element is OilBarrel;
            trolley.enabled = element is ShoppingCart;
        }
        
        bool destroyed;
        
        void OnDestroy()
        {
            destroyed = true;
        }
        
        #region IDisposable implementation
        public void Dispose ()
        {
            // Skips Destroy when Unity has already destroyed the object.
            if (!destroyed) {
                Destroy (gameObject);
            }
        }
        #endregion
    }
}
