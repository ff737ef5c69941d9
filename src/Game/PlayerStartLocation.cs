/*
 * Marks where the player starts and shows a hideable copy of the Graphic prefab there. Awake
 * registers with the global HideService and instantiates the prefab as a child with animation
 * components added; OnDestroy unregisters, and Hide and Show toggle the instance and the Hidden
 * flag.
 */
using Fenralor.Utils.Actors;
using Fenralor.Utils.Animations;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class PlayerStartLocation : PuzzleElement, IHideable
	{
		[SerializeField]
		private GameObject Graphic;

		private HideService hideService;

		private GameObject graphicInstance;

		public override bool IsLinkable
		{
			get { return false; }
		}

		public bool Hidden { get; private set; }

		public GameObject Prefab
		{
			get { return Graphic; }
		}

		protected override void Awake()
		{
			base.Awake();

			hideService = GlobalServiceLocator.Instance.Get<HideService>();
			hideService.Register(this);

			graphicInstance = Instantiate(Graphic, transform);
			graphicInstance.AddComponent<TransformRootMotionApplier>();
			graphicInstance.AddComponent<BiomechanicStateHandler>();
			graphicInstance.AddComponent<MecanimAnimationEvents>();
		}

		protected void OnDestroy()
		{
			hideService.Unregister(this);
		}

		public void OnDrawGizmos()
		{
			Gizmos.color = Color.green * 0.5f;
			// The 0.6 cube is raised by 0.3 so its bottom rests on the start position.
			Gizmos.DrawCube(transform.position + Vector3.up * 0.3f, Vector3.one * 0.6f);
		}

		public void Hide()
		{
			graphicInstance.SetActive(false);
			Hidden = true;
		}

		public void Show()
		{
			graphicInstance.SetActive(true);
			Hidden = false;
		}
	}
}
