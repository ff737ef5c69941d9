/*
 * A data point with a used flag and an ID meant to stay stable across sessions. The ID joins the
 * active scene's build index with the floored world coordinates, so it depends on where the object
 * sits. Awake wraps the computer animator, so AnimatorWrapper is null before Awake.
 */
using UnityEngine;

namespace Game
{
	public class DataGathering : PuzzleElement, IDataPoint, IPuzzleObjectProperty, IGizmo
	{
        [SerializeField] private UnityEngine.Animator computerAnimator;
        [SerializeField] private Transform gizmoRoot;

		private bool used;
        private Fenralor.Utils.Animations.AnimatorWrapper animatorWrapper;

		public override bool IsLinkable { get { return false; } }
		public Transform GizmoRoot { get { return gizmoRoot; } }
		public Vector3 GizmoPosition() { return GizmoRoot.position; }
        public Vector3 GizmoForward() { return GizmoRoot.forward; }
        public Fenralor.Utils.Animations.AnimatorWrapper AnimatorWrapper { get { return animatorWrapper; } }

        public string PersistentID
		{
			get
			{
				// Example: build index 3 at (2.7, -0.2, 5.0) gives "3,2,-1,5"; two data points in
				// the same unit cell of one scene share an ID.
				int sceneIndex = UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
                int x = Mathf.FloorToInt(transform.position.x);
				int y = Mathf.FloorToInt(transform.position.y);
				int z = Mathf.FloorToInt(transform.position.z);

				return string.Format("{0},{1},{2},{3}", sceneIndex, x, y, z);
			}
		}

		/// <summary>
		/// A plain flag; nothing here saves it.
		/// </summary>
		public bool Used
		{
			get { return used; }
			set { used = value; } 
		}

        protected override void Awake()
        {
            base.Awake();
            animatorWrapper = new Fenralor.Utils.Animations.AnimatorWrapper(computerAnimator);
        }
	}
}
