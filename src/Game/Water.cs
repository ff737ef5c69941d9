/*
 * Water body spanning several nodes, whose level is a height above the bottom of its bounding box.
 * SetLevel moves the graphic to that height and hides the renderer when the level is not above
 * zero. SurfaceHeight and CurrentBox follow the level, so swim checks and the fire service's
 * under-water test see the current extent. Leaks and targets are lists that their setters replace
 * wholesale, and Electrified toggles an optional effect object only on change.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class Water : MultiNodePuzzleElement, ISwimmable, IElectrifiable, ILeakable, ISurfaceIdentifiable, IPuzzleObjectProperty
    {
        [SerializeField]
        private Transform graphic;

        [SerializeField]
        private Transform electrifyObject;

        private const float BASE_OFFSET = 0f;

        [SerializeField]
        private float startLevel = 1f;

        [SerializeField]
        private bool isTraversible = true;

        private Renderer graphicRenderer;

        private bool electrified = false;

        private List<ILeak> leaks = new List<ILeak>();
        private List<ILeakable> targets = new List<ILeakable>();

        /// <summary>
        /// The level is measured up from BoundingBox.min.y, not as a world height; it is -1 until
        /// Awake sets it to startLevel.
        /// </summary>
        private float currentHeight = -1f;

        public float CurrentLevel
        {
            get { return currentHeight; }
        }

        public override float SurfaceHeight
        {
            get
            {
                return (BoundingBox.min.y + currentHeight);
            }
        }

        public override bool IsLinkable
        {
            get { return isTraversible; }
        }

        public override bool IsBlocking
        {
            get { return true; }
        }

        public bool IsSwimmable
        {
            // Water 0.1 deep or less cannot be swum, yet it still draws while its level stays
            // above Epsilon.
            get { return currentHeight > 0.1f; }
        }

        public List<ILeak> Leaks
        {
            get { return leaks; }
        }

        public List<ILeakable> Targets
        {
            get { return targets; }
        }

        /// <summary>
        /// The bounding box cut to the current surface: a box from y 0 to 3 at level 1 gives y 0 to
        /// 1. A level above the box height stretches the box upward.
        /// </summary>
        public Bounds CurrentBox
        {
            get
            {
                Bounds bounds = BoundingBox;
                Vector3 max = bounds.max;
                max.y = SurfaceHeight;
                bounds.max = max;
                return bounds;
            }
        }

        public SurfaceIdentifiers SurfaceIdentifier
        {
            get
            {
                return SurfaceIdentifiers.Water;
            }
        }

        public bool Electrified
        {
            set
            {
                // Comparing first means the effect object is toggled only on a real change.
                if (electrified != value)
                {
                    electrified = value;
                    if (electrifyObject)
                    {
                        electrifyObject.gameObject.SetActive(value);
                    }
                }
            }

            get
            {
                return electrified;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            if (electrifyObject)
            {
                // The effect starts hidden to match the default electrified value of false.
                electrifyObject.gameObject.SetActive(false);
            }

            graphicRenderer = graphic.GetComponentInChildren<Renderer>();
            currentHeight = startLevel;
            // ChangeLevel(0) applies startLevel to the graphic and renderer without altering it.
            ChangeLevel(0f);
        }

        public void SetLeaks(List<ILeak> leaks)
        {
            this.leaks.Clear();
            this.leaks.AddRange(leaks);
        }

        public void SetTargets(List<ILeakable> targets)
        {
            this.targets.Clear();
            this.targets.AddRange(targets);
        }

        public void ChangeLevel(float amount)
        {
            // A positive amount lowers the water: level 2 with amount 0.5 becomes 1.5. The level
            // is not clamped, so it can go negative.
            SetLevel(currentHeight - amount);
        }

        public void SetLevel(float level)
        {
            currentHeight = level;
            Vector3 position = graphic.transform.position;
            // Only the graphic's y moves; its x and z keep their scene values.
            position.y = BoundingBox.min.y + currentHeight;
            graphic.transform.position = position;
            if (!graphicRenderer)
            {
                return;
            }
            graphicRenderer.enabled = currentHeight > Mathf.Epsilon;
        }

        public void Round()
        {
            // Snaps the level to the nearest half unit: 1.26 doubles to 2.52, rounds to 3 and
            // gives 1.5. Mathf.Round sends ties to even, so 0.25 gives 0.
            currentHeight = Mathf.Round(currentHeight * 2f) / 2f;
            SetLevel(currentHeight);
        }

        public void OnDrawGizmos()
        {
            Gizmos.color = Color.cyan;
            Bounds bounds = CurrentBox;
            // Draws the current water extent in cyan, plus a sphere at each leak point.
            Gizmos.DrawWireCube(bounds.center, CurrentBox.size);

            foreach (var leak in leaks)
            {
                Gizmos.DrawSphere(leak.LeakPoint, 0.5f);
            }
        }
    }
}
