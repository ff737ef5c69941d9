/*
 * Builds a closed circle of density points at radius from the centre, drawn as a LineRenderer on a
 * new child of parent; each Create call adds another child. The points lie in the parent's local
 * XZ plane, and using local space keeps the circle moving with the parent.
 */
using UnityEngine;

namespace Game
{
    public class CircularLineRendererCreator
    {
        private readonly Transform parent;
        private readonly float radius;
        private readonly Material lineMaterial;
        private readonly int density;
        private readonly float thickness;

        public CircularLineRendererCreator(Transform parent, float radius, Material lineMaterial, int density, float thickness)
        {
            this.parent = parent;
            this.radius = radius;
            this.lineMaterial = lineMaterial;
            this.density = density;
            this.thickness = thickness;
        }

        public void Create()
        {
            var item = new GameObject("LineRenderer");
            var lineRenderer = item.AddComponent<LineRenderer>();
            var positions = new Vector3[density];

            item.transform.parent = parent;
            item.transform.localPosition = Vector3.zero;
            item.transform.localRotation = Quaternion.identity;
            item.transform.localScale = Vector3.one;

            for (int i = 0; i < density; i++)
            {
                // Progress runs from 0 up to but not including 1; the loop flag draws the closing
                // segment back to the first point.
                positions[i] = Calculate(i / (float)density) * radius;
            }

            lineRenderer.loop = true;
            lineRenderer.material = lineMaterial;
            lineRenderer.useWorldSpace = false;
            lineRenderer.widthMultiplier = thickness;
            lineRenderer.positionCount = density;
            lineRenderer.SetPositions(positions);
        }

        private Vector3 Calculate(float progress)
        {
            var direction = Vector3.forward;
            // Rotates forward about Y. With density 4, the angles 0, 90, 180 and 270 give (0,0,1),
            // (1,0,0), (0,0,-1) and (-1,0,0) before scaling by radius.
            var rotation = Quaternion.Euler(0f, 360f * progress, 0f);
            return rotation * direction;
        }
    }
}
