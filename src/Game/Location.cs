/*
 * Drives one chapter marker on a map. It fades the marker in or out as chapters are selected,
 * fades its circle and swaps between three label variants as it turns relative to the camera, and
 * turns taps into chapter selection or a NextEvent. Awake fetches global services and applies the
 * current selection instantly. OnEnable and OnDisable follow later selections, and
 * InjectDependencies supplies the event channel. After a NextEvent is seen, further taps are
 * ignored.
 */
namespace Game
{
	using Fenralor.Utils;
	using Fenralor.Utils.Events;
	using Fenralor.Utils.Services;
	using System.Collections;
	using UnityEngine;
	using UnityEngine.EventSystems;

	public class Location : MonoBehaviour
	{
		[SerializeField]
		private MissionChapter chapter;

		[SerializeField]
		private Transform focus;
		[SerializeField]
		private Transform circleElement;
		[SerializeField]
		private Transform map;

		[SerializeField]
		private Renderer normalText;
		[SerializeField]
		private Renderer leftSideText;
		[SerializeField]
		private Renderer rightSideText;
		[SerializeField]
		private TextMesh[] textMesh;

		[SerializeField]
		private bool applyHiding;

		[SerializeField]
		private string randomTechNumber;

		[SerializeField]
		private float zoomPercentage = 0.5f;
		public float ZoomPercentage { get { return zoomPercentage; } }

		public MissionChapter Chapter { get { return chapter; } }
		public Vector3 Up { get { return map.up; } }

		private ChapterSelectionService chapterSelect;

		/// <summary>
		/// Every renderer under focus shares one fade; circle renderers are also faded by camera
		/// angle.
		/// </summary>
		private Renderer[] allRenderers;
		private Renderer[] circleRenderers;
		private Camera usedCamera;

		/// <summary>
		/// Both thresholds compare dot products of unit directions, which lie between -1 and 1.
		/// </summary>
		private const float DOT_FORWARD_THRESHOLD = 0.2f;
		private const float DOT_RIGHT_THRESHOLD = 0.7f;

		private CharacterDescriptionTable characterTable;

		private IEventDispatcher communicationChannel;
		private MissionUnlockedService missionUnlockedService;
		/// <summary>
		/// Set by any NextEvent on the channel, including one this marker sent itself.
		/// </summary>
		private bool isGoingNext;

		/// <summary>
		/// True only while no chapter is selected; while false, LateUpdate does no circle fading or
		/// label switching.
		/// </summary>
		private bool visible = true;

		protected void Awake()
		{
			chapterSelect = GlobalServiceLocator.Instance.Get<ChapterSelectionService>();
			characterTable = GlobalServiceLocator.Instance.Get<CharacterDescriptionTable>();
			missionUnlockedService = GlobalServiceLocator.Instance.Get<MissionUnlockedService>();

			CharacterDescription description = characterTable.GetCharacterDescription(chapter);

			allRenderers = focus.GetComponentsInChildren<Renderer>();
			circleRenderers = circleElement.GetComponentsInChildren<Renderer>();
			// The first camera found under this object's root is the one used for angle checks.
			usedCamera = transform.root.GetComponentInChildren<Camera>();

			// Passing fromAwake as true gives the fade zero duration, so the marker starts in its
			// final state.
			OnChapterSelected(chapterSelect.Chapter, true);

			for (int i = 0; i < textMesh.Length; ++i)
			{
				// Each text mesh shows the translated label with randomTechNumber on a second
				// line.
				textMesh[i].text = I2.Loc.ScriptLocalization.Get(description.EarthLabelKey) + "\n" + randomTechNumber;
			}
		}

		protected void OnEnable()
		{
			chapterSelect.OnChapterSelected += OnChapterSelected;
		}

		protected void OnDisable()
		{
			chapterSelect.OnChapterSelected -= OnChapterSelected;
		}

		protected void OnDestroy()
		{
			communicationChannel.Unsubscribe<NextEvent>(OnNextEvent);
		}

		protected void OnMouseUpAsButton()
		{
			if (isGoingNext)
			{
				return;
			}

			// A touch that began or a left mouse release counts as a press.
			bool isMousePress = (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began) || Input.GetMouseButtonUp(0);
			if (isMousePress)
			{
				// With a touch, the first finger's id is checked; otherwise the mouse pointer is.
				// A press over UI does nothing.
				bool isOverUI = Input.touchCount > 0 ? EventSystem.current.IsPointerOverGameObject(Input.GetTouch(0).fingerId) : EventSystem.current.IsPointerOverGameObject();
				if (!isOverUI)
				{
					// A tap on the already selected and unlocked chapter moves on; any other tap,
					// including one on a selected but locked chapter, just selects this location's
					// chapter.
					if (chapterSelect.Chapter == chapter && missionUnlockedService.IsChapterUnlocked(chapterSelect.Chapter))
					{
						communicationChannel.Invoke(new NextEvent());
					}
					else
					{
						chapterSelect.Chapter = Chapter;
					}
				}
			}
		}

		protected void LateUpdate()
		{
			if (visible && applyHiding)
			{
				// how far is location off to the horizontal on the surface, from 0 and 90 degree
				float dotForward = Vector3.Dot(transform.forward, usedCamera.transform.forward);
				float dotRight = Vector3.Dot(transform.forward, usedCamera.transform.right);
		
				// Below the threshold the circle fades linearly: a dotForward of 0.1 gives alpha
				// 0.5, and zero or negative gives alpha 0.
				if (dotForward < DOT_FORWARD_THRESHOLD)
				{
					for (int i = 0; i < circleRenderers.Length; ++i)
					{
						Color color = circleRenderers[i].material.color;
						color.a = Mathf.Clamp01(dotForward / DOT_FORWARD_THRESHOLD);
						circleRenderers[i].material.color = color;
					}
				}

				// Turning far to one side picks the opposite label: a dotRight of -0.8 calls
				// SetText(1) and shows the right-side text, 0.8 shows the left-side text, and
				// anything from -0.7 to 0.7 shows the normal text.
				if (dotRight < -DOT_RIGHT_THRESHOLD)
				{
					SetText(1);
				}
				else if (dotRight > DOT_RIGHT_THRESHOLD)
				{
					SetText(-1);
				}
				else
				{
					SetText(0);
				}
			}
		}

		public void InjectDependencies(IEventDispatcher communicationChannel)
		{
			this.communicationChannel = communicationChannel;
			this.communicationChannel.Subscribe<NextEvent>(OnNextEvent);
		}

		/// <summary>
		/// Handler for later selection events, which always fade over 0.3 seconds.
		/// </summary>
		private void OnChapterSelected(MissionChapter chapter)
		{
			OnChapterSelected(chapter, false);
		}

		private void OnNextEvent(NextEvent nextEvent)
		{
			isGoingNext = true;
		}

		private void OnChapterSelected(MissionChapter chapter, bool fromAwake)
		{
			// Stops every running fade on this object, text fades included, so the new fade runs
			// alone.
			StopAllCoroutines();

			if (chapter == MissionChapter.None)
			{
				visible = true;
				StartCoroutine(FadeToImpl(allRenderers, fromAwake ? 0f : 0.3f, 1f));
			}
			else
			{
				visible = false;
				StartCoroutine(FadeToImpl(allRenderers, fromAwake ? 0f : 0.3f, 0f));
			}
		}

		/// <summary>
		/// A negative side fades in the left text, a positive side the right text, and zero the
		/// normal text, while the other two fade out over 0.1 seconds; LateUpdate calls this each
		/// frame, so new fades start every frame.
		/// </summary>
		private void SetText(int side)
		{
			if (side < 0)
			{
				StartCoroutine(FadeText(normalText, 0.1f, 0f));
				StartCoroutine(FadeText(rightSideText, 0.1f, 0f));
				StartCoroutine(FadeText(leftSideText, 0.1f, 1f));
			}
			else if (side > 0)
			{
				StartCoroutine(FadeText(normalText, 0.1f, 0f));
				StartCoroutine(FadeText(leftSideText, 0.1f, 0f));
				StartCoroutine(FadeText(rightSideText, 0.1f, 1f));
			}
			else
			{
				StartCoroutine(FadeText(leftSideText, 0.1f, 0f));
				StartCoroutine(FadeText(rightSideText, 0.1f, 0f));
				StartCoroutine(FadeText(normalText, 0.1f, 1f));
			}
		}

		private IEnumerator FadeText(Renderer text, float time, float dst)
		{
			Timer timer = new Timer(time);
			// The start alpha is read once, so the lerp runs from the alpha at the moment the fade
			// began.
			float src = text.material.color.a;

			while (timer)
			{
				yield return null;

				Color materialColor = text.material.color;
				materialColor.a = Mathf.Lerp(src, dst, timer.progress);
				text.material.color = materialColor;
			}
		}

		private IEnumerator FadeToImpl(Renderer[] renderers, float time, float dst)
		{
			Timer timer = new Timer(time);
			// Only the first renderer's alpha is read, and it is used as the start value for all
			// of them.
			float src = renderers[0].material.color.a;

			while (timer)
			{
				yield return null;

				for (int i = 0; i < renderers.Length; ++i)
				{
					Color color = renderers[i].material.color;
					color.a = Mathf.Lerp(src, dst, timer.progress);
					renderers[i].material.color = color;
				}
			}

			// Writes exactly dst to every renderer once the timer ends, so the final alpha does
			// not depend on the last lerp step.
			for (int i = 0; i < renderers.Length; ++i)
			{
				Color color = renderers[i].material.color;
				color.a = dst;
				renderers[i].material.color = color;
			}
		}
	}
}
