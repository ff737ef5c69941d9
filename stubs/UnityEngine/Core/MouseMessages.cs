// Stand-in for the engine's mouse messages to colliders (OnMouseOver, OnMouseExit, OnMouseDrag, OnMouseUp, OnMouseUpAsButton): the engine can't run here.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each frame, before Update: the collider under the mouse gets OnMouseOver, and the one it was
    /// over before OnMouseExit when the mouse has left it; the collider under the mouse when button 0 goes down gets
    /// OnMouseDrag every frame the button stays held, then OnMouseUp when it is let go, and
    /// OnMouseUpAsButton too when it is let go over the same collider. The collider
    /// under the mouse is the first one that the ray from the main camera through the mouse hits;
    /// colliders on the Ignore Raycast layer (volumes such as camera areas) are skipped.
    /// </summary>
    internal static class MouseMessages
    {
        static Collider pressed;
        static Collider over;

        internal static void Send()
        {
            Collider under = UnderMouse();
            if (over && over != under)
            {
                Tell(over, "OnMouseExit");
            }
            over = under;
            Tell(over, "OnMouseOver");
            if (Input.GetMouseButtonDown(0))
            {
                pressed = under;
            }
            else if (Input.GetMouseButton(0))
            {
                Tell(pressed, "OnMouseDrag");
            }
            if (Input.GetMouseButtonUp(0) && pressed)
            {
                Tell(pressed, "OnMouseUp");
                if (pressed == under) Tell(pressed, "OnMouseUpAsButton");
                pressed = null;
            }
        }

        static void Tell(Collider collider, string message)
        {
            if (!collider || !collider.gameObject.activeInHierarchy) return;
            Messages.SendToScripts(collider.gameObject, message);
        }

        static Collider UnderMouse()
        {
            Camera camera = Camera.main;
            if (camera == null) return null;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            int ignoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
            Collider nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (Collider collider in EngineLoop.SceneObjects().Where(g => g.activeInHierarchy && g.layer != ignoreRaycast).SelectMany(g => g.components.OfType<Collider>()))
            {
                if (collider.Raycast(ray, out float distance) && distance < nearestDistance)
                {
                    nearest = collider;
                    nearestDistance = distance;
                }
            }
            return nearest;
        }
    }
}
