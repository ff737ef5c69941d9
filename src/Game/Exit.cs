/*
 * Exit element keyed by colour ID and surface type that, when marked used, hides its graphic and
 * may play a cutscene. MarkUsed fetches the needed services, instantiates the cutscene asset,
 * announces it, hides through HideService and subscribes to the end event before running the
 * sequence. OnCutsceneEndEvent shows again and unsubscribes itself.
 */
using System;
using UnityEngine;
using Fenralor.Utils.Animations;
using Fenralor.Utils;
using Fenralor.Utils.Cutscene;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
namespace Game
{
    public class Exit : PuzzleElement, ISurfaceIdentifiable
    {
        private const float GIZMO_RADIUS = 0.5f;
        [SerializeField] private ColorID id;
        [SerializeField] private SurfaceIdentifiers surfaceType;
        [SerializeField] private GameObject graphic;
        [SerializeField, GUIDResource(typeof(CutsceneSequence))] private string cutsceneResource;

        private GlobalEvents globalEvents;
        private CoroutineService coroutineService;
        private HideService hideService;
        private CutsceneSequence sequence;

        #region Properties
        public ColorID ID
        {
            get
            {
                return id;
            }
        }

        public override bool IsLinkable
        {
            get
            {
                return false;
            }
        }

        public SurfaceIdentifiers SurfaceIdentifier { get { return surfaceType; } }
        #endregion

        #region Editor Methods
        protected void OnDrawGizmos()
        {
            // The editor sphere takes the colour that ColorMap gives for the ID, with radius
            // GIZMO_RADIUS.
            Gizmos.color = ColorMap.Map(ID);
            Gizmos.DrawSphere(transform.position, GIZMO_RADIUS);
        }
        #endregion
        #region Public Methods
        public void MarkUsed()
        {
            graphic.SetActive(false);
            // Without a cutscene resource, marking used only hides the graphic and touches no
            // services.
            if (!string.IsNullOrEmpty(cutsceneResource))
            {
                globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
                coroutineService = GlobalServiceLocator.Instance.Get<CoroutineService>();
                hideService = GlobalServiceLocator.Instance.Get<HideService>();
                sequence = UnityEngine.Object.Instantiate(StringExtensions.Load<CutsceneSequence>(cutsceneResource));
                globalEvents.Invoke(new CutsceneEvent(sequence, true));
                hideService.Hide();
                // Subscribing before Run means an end event raised while the sequence starts is
                // still caught.
                globalEvents.Subscribe<CutsceneEndEvent>(OnCutsceneEndEvent);
                sequence.Run(coroutineService, globalEvents);
            }
        }
        #endregion
        #region Private Methods

        private void OnCutsceneEndEvent(CutsceneEndEvent evt)
        {
            hideService.Show();
            // Removing itself here makes the handler run once for each cutscene started by
            // MarkUsed.
            globalEvents.Unsubscribe<CutsceneEndEvent>(OnCutsceneEndEvent);
        }
        #endregion

    }
}
