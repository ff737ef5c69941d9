// Stand-in for the engine's mouse messages to colliders (OnMouseOver, OnMouseExit, OnMouseDrag, OnMouseUp, OnMouseUpAsButton): the engine can't run here.
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Each frame, before Update: the collider under the mouse gets OnMouseOver, and the one it was
    /// over before OnMouseExit when the mouse has left it; the collider under the mouse when button 0 goes down gets
    /// OnMouseDrag every frame the button stays held, then OnMouseUp when it is let go, and
    /// OnMouseUpAsButton too when it is let go over the same collider. The collider
    /// under the mouse is the nearest one, seen from the main camera, whose bounds cover the mouse
    /// on screen; colliders on the Ignore Raycast layer (volumes such as camera areas) are skipped.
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
            Collider nearest = null;
            float nearestDepth = float.MaxValue;
            int ignoreRaycast = LayerMask.NameToLayer("Ignore Raycast");
            foreach (Collider collider in EngineLoop.SceneObjects().Where(g => g.activeInHierarchy && g.layer != ignoreRaycast).SelectMany(g => g.components.OfType<Collider>()))
            {
                Bounds b = collider.bounds;
                Vector3[] corners = Enumerable.Range(0, 8).Select(i => camera.WorldToScreenPoint(new Vector3(
                    (i & 1) == 0 ? b.min.x : b.max.x, (i & 2) == 0 ? b.min.y : b.max.y, (i & 4) == 0 ? b.min.z : b.max.z))).ToArray();
                Vector3 mouse = Input.mousePosition;
                float depth = camera.WorldToScreenPoint(b.center).z;
                if (corners.Any(p => p.z <= 0f) || depth >= nearestDepth
                    || mouse.x < corners.Min(p => p.x) || mouse.x > corners.Max(p => p.x) || mouse.y < corners.Min(p => p.y) || mouse.y > corners.Max(p => p.y)) continue;
                nearest = collider;
                nearestDepth = depth;
            }
            return nearest;
        }
    }
}
