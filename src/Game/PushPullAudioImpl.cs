/*
 * Plays sounds for push, pull, slide, vehicle, impact, explosion, lightning, leak, electricity and
 * fire events taken from the global event bus. Init subscribes the handlers and OnCleanup removes
 * them. One-shot sounds go through TryPlay2D, while continuous sounds go through StartLoop and
 * StopLoop. Loops are stored in a dictionary keyed by the object that caused them and are placed
 * in 3D when that object is a Component. Loading a scene cuts every running loop.
 * ObjectImpactAudio entries pair an impactor type and a surface with an impact sound.
 */
using System.Collections.Generic;
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game
{
    /// <summary>
    /// Pairs one surface identifier with the asset to play for it.
    /// </summary>
    [System.Serializable]
    public class SurfaceAudio
    {
        public SurfaceIdentifiers SurfaceType;
        public AudioAsset AudioAsset;
    }

    [System.Serializable]
    public class PlayerSurfaceInteractionAudio
    {
        public SurfaceAudio[] SurfaceAudios;
    }

    [System.Serializable]
    public class EventSurfaceInteractionAudio
    {
        public ObjectSurfaceInteractionAudio[] ObjectSurfaceInteractionAudio;
    }

    [System.Serializable]
    public class ObjectSurfaceInteractionAudio
    {
        /// <summary>
        /// Type name kept as a string, with the editor dropdown limited to IPushable and IPullable
        /// types.
        /// </summary>
        [MultiTypeDropdown(new System.Type[] { typeof(IPushable), typeof(IPullable) })]
        public string Interactor;
        public SurfaceAudio[] SurfaceAudios;
    }

    [System.Serializable]
    public class ObjectInteractionAudio
    {
        [TypeDropdown(typeof(IInteractionEvent), null)]
        public string Event;
        [MultiTypeDropdown(new System.Type[] { typeof(IPushable), typeof(IPullable) })]
        public string Interactor;
        public AudioAsset AudioAsset;
    }

    [System.Serializable]
    public class ObjectImpactAudio
    {
        public SurfaceIdentifiers SurfaceType;
        /// <summary>
        /// HandleImpactEvent matches this against the runtime type of the impacting object with
        /// IsOfType.
        /// </summary>
        [MultiTypeDropdown(new System.Type[] { typeof(IPushable), typeof(IPullable) })]
        public string Impactor;
        public AudioAsset AudioAsset;
    }

    [System.Serializable]
    public class GeneralEventAudio
    {
        [TypeDropdown(typeof(IInteractionEvent), null)]
        public string Event;
        public AudioAsset AudioAsset;
    }

    [System.Serializable]
    public class BreakableAudio
    {
        public SurfaceIdentifiers Surface;
        public AudioAsset AudioAsset;
    }

    [System.Serializable]
    public class PlayerBreakableInteractionAudio
    {
        public BreakableAudio[] BreakableAudios;
    }

    [System.Serializable]
    public class ObjectBreakableInteractionAudio
    {
        [TypeDropdown(typeof(ICollectible), null)]
        public string Tool;
        public BreakableAudio[] BreakableAudios;
    }

    public class PushPullAudioImpl : AudioImpl
    {
        [SerializeField]
        private AudioAsset woodBoxSurfaceInteractionAudio;
        [SerializeField]
        private AudioAsset containerSurfaceInteractionAudio;
        [SerializeField]
        private AudioAsset metalBoxSurfaceInteractionAudio;
        [SerializeField]
        private AudioAsset oilBarrelSurfaceInteractionAudio;
        [SerializeField]
        private AudioAsset shopppingCartSurfaceInteractionAudio;
        [SerializeField]
        private ObjectImpactAudio[] objectImpactAudio;
        [SerializeField]
        private LoopSet slidePlayerLoop;
        [SerializeField]
        private LoopSet slideObjectLoop;
        [SerializeField]
        private LoopSet slideBarrelLoop;
        [SerializeField]
        private LoopSet slideShoppingCartLoop;
        [SerializeField]
        private LoopSet busLoop;
        [SerializeField]
        private LoopSet electricityWaterLoop;
        [SerializeField]
        private LoopSet electricityMetalLoop;
        [SerializeField]
        private LoopSet electricalWireLoop;
        [SerializeField]
        private LoopSet waterLoop;
        [SerializeField]
        private LoopSet gaspipeFireLoop;
        [SerializeField]
        private LoopSet lanternFireLoop;
        [SerializeField]
        private AudioAsset explosion;
        [SerializeField]
        private AudioAsset lightning;
        private GlobalEvents globalEvents;

        /// <summary>
        /// There is at most one running loop per key, and keys are shared across all loop kinds. If
        /// an object already has a water loop, for example, a later electricity start for that same
        /// object is ignored until the first loop is stopped.
        /// </summary>
        private Dictionary<object, AudioPlayer> loops;

        /// <summary>
        /// Starts at zero, so the first lightning sound can only play once game time exceeds 0.2
        /// seconds.
        /// </summary>
        private float lastLightningTime;

        public override bool ReadyForCleanup
        {
            get { return false; }
        }

        public override void Init(ChanneledAudio channeledAudio, object context)
        {
            base.Init(channeledAudio, context);

            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            // Created before the subscriptions below because every loop handler reads it.
            loops = new Dictionary<object, AudioPlayer>();

            // Receives every event; OnAnyEvent keeps only interaction events, while the typed
            // subscriptions below cover the other kinds.
            globalEvents.SubscribeToAnyEvent(OnAnyEvent);
            globalEvents.Subscribe<ExplosionEvent>(OnExplosionEvent);
            globalEvents.Subscribe<LightningEvent>(OnLightningEvent);
            globalEvents.Subscribe<LeakableStartLeakingEvent>(OnLeakableStartLeakingEvent);
            globalEvents.Subscribe<LeakableStopLeakingEvent>(OnLeakableStopLeakingEvent);
            globalEvents.Subscribe<ElectrifyStartEvent>(OnElectrifyStartEvent);
            globalEvents.Subscribe<ElectrifyStopEvent>(OnElectrifyStopEvent);
            globalEvents.Subscribe<ElectrifierStartEvent>(OnElectrifierStartEvent);
            globalEvents.Subscribe<ElectrifierStopEvent>(OnElectrifierStopEvent);
            globalEvents.Subscribe<FlamesStartEvent>(OnFlamesStartEvent);
            globalEvents.Subscribe<FlamesStopEvent>(OnFlamesStopEvent);

            // Removed again in OnCleanup.
            SceneManager.sceneLoaded += OnSceneLoaded;
        }

        private void OnFlamesStartEvent(FlamesStartEvent e)
        {
            // Gas uses the gas pipe fire loop and OilSpill uses the lantern fire loop; any other
            // flammable plays nothing.
            LoopSet loop = e.Flammable is Gas ? gaspipeFireLoop : (e.Flammable is OilSpill ? lanternFireLoop : null);

            if (loop == null) return;

            StartLoop(loop, e.Flammable);

            if (e.Flammable is OilSpill)
            {
                // An oil spill loop is told to fade out over 1.5 s immediately after it starts, so
                // it plays as a short burst with its stop asset. A later FlamesStopEvent for the
                // same spill then finds no key and does nothing.
                StopLoop(loop, e.Flammable, 1.5f);
            }
        }

        private void OnFlamesStopEvent(FlamesStopEvent e)
        {
            LoopSet loop = e.Flammable is Gas ? gaspipeFireLoop : (e.Flammable is OilSpill ? lanternFireLoop : null);

            if (loop == null) return;
            
            StopLoop(loop, e.Flammable, 0.5f);
        }

        public override void OnCleanup()
        {
            base.OnCleanup();

            // Each removal mirrors a subscription in Init, so a handler added there needs its
            // matching line here.
            globalEvents.UnsubscribeToAnyEvent(OnAnyEvent);
            globalEvents.Unsubscribe<ExplosionEvent>(OnExplosionEvent);
            globalEvents.Unsubscribe<LightningEvent>(OnLightningEvent);
            globalEvents.Unsubscribe<LeakableStartLeakingEvent>(OnLeakableStartLeakingEvent);
            globalEvents.Unsubscribe<LeakableStopLeakingEvent>(OnLeakableStopLeakingEvent);
            globalEvents.Unsubscribe<ElectrifyStartEvent>(OnElectrifyStartEvent);
            globalEvents.Unsubscribe<ElectrifyStopEvent>(OnElectrifyStopEvent);
            globalEvents.Unsubscribe<ElectrifierStartEvent>(OnElectrifierStartEvent);
            globalEvents.Unsubscribe<ElectrifierStopEvent>(OnElectrifierStopEvent);
            globalEvents.Unsubscribe<FlamesStartEvent>(OnFlamesStartEvent);
            globalEvents.Unsubscribe<FlamesStopEvent>(OnFlamesStopEvent);

            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        private void OnAnyEvent(object e)
        {
            var interactionEvent = e as IInteractionEvent;

            // Events that are not IInteractionEvent are ignored here; the typed handlers deal with
            // them.
            if (interactionEvent == null) return;

            // Exact type comparisons: a subclass of PushEvent or SlideStartEvent does not reach
            // these handlers and falls through to the impact check instead.
            if (interactionEvent.GetType() == typeof(PushEvent) || interactionEvent.GetType() == typeof(PullEvent))
            {
                HandlePushPullEvent(interactionEvent);
            }
            else if (interactionEvent.GetType() == typeof(SlideStartEvent))
            {
                HandleSlideStartEvent(interactionEvent);
            }
            else if (interactionEvent.GetType() == typeof(SlideStopEvent))
            {
                HandleSlideStopEvent(interactionEvent);
            }
            else if (interactionEvent.GetType() == typeof(EnterVehicleEvent))
            {
                HandleEnterVehicleEvent(interactionEvent);
            }
            else if (interactionEvent.GetType() == typeof(ExitVehicleEvent))
            {
                HandleExitVehicleEvent(interactionEvent);
            }
            else if (interactionEvent.InteractionInfo != null && interactionEvent.InteractionInfo.TryGet<ImpactInfo>(out var impactInfo))
            {
                HandleImpactEvent(impactInfo);
            }
        }

        private void OnExplosionEvent(ExplosionEvent e)
        {
            TryPlay2D(explosion);
        }

        private void OnLightningEvent(LightningEvent e)
        {
            // Drops lightning within 0.2 s of the last one that played. After a sound at t=10.0,
            // an event at 10.15 is silent and one at 10.25 plays. The time updates only when a
            // sound plays, so dropped events do not push the window forward.
            if (Time.time > lastLightningTime + 0.2f)
            {
                TryPlay2D(lightning);
                lastLightningTime = Time.time;
            }
        }

        private void OnLeakableStartLeakingEvent(LeakableStartLeakingEvent e)
        {
            // Keyed by the leaker, fading in over 0.5 s and out over 1.5 s in the stop handler.
            StartLoop(waterLoop, e.Leaker, 0.5f);
        }

        private void OnLeakableStopLeakingEvent(LeakableStopLeakingEvent e)
        {
            StopLoop(waterLoop, e.Leaker, 1.5f);
        }

        private void OnElectrifyStartEvent(ElectrifyStartEvent e)
        {
            // Electrified objects that are ISwimmable get the water sound and everything else gets
            // the metal sound. The stop handler applies the same test, so the matching stop asset
            // plays.
            var audioSet = e.Electrifiable is ISwimmable ? electricityWaterLoop : electricityMetalLoop;

            StartLoop(audioSet, e.Electrifiable, 0.1f);
        }

        private void OnElectrifyStopEvent(ElectrifyStopEvent e)
        {
            var audioSet = e.Electrifiable is ISwimmable ? electricityWaterLoop : electricityMetalLoop;

            StopLoop(audioSet, e.Electrifiable, 0.1f);
        }

        private void OnElectrifierStartEvent(ElectrifierStartEvent e)
        {
            StartLoop(electricalWireLoop, e.Electrifier, 0.1f);
        }

        private void OnElectrifierStopEvent(ElectrifierStopEvent e)
        {
            StopLoop(electricalWireLoop, e.Electrifier, 0.1f);
        }

        private void OnSceneLoaded(Scene scene, LoadSceneMode loadSceneMode)
        {
            // Stops a copy of the entries rather than the live dictionary, then clears it. Every
            // loop ends with zero fade and no stop asset, whatever the load mode, so additive
            // loads end running loops too.
            var loopsCopy = new Dictionary<object, AudioPlayer>(loops);

            foreach (var kvp in loopsCopy)
            {
                kvp.Value.FadeOutAndStop(0.0f);
            }

            loops.Clear();
        }

        private void HandlePushPullEvent(IInteractionEvent interactionEvent)
        {
            // Missing interaction info or a missing interactable ends the handler without sound.
            var interactableInfo = interactionEvent.InteractionInfo.Get<PuzzleElementInteractionInfo>();
            var interactable = interactableInfo == null ? null : interactableInfo.Interactable;

            if (!interactable) return;

            var surfaceInteractionAudio = GetPushPullAudio(interactable);

            if (surfaceInteractionAudio == null) return;

            // Push and pull sounds are always non-positional, even for objects that have a world
            // position.
            TryPlay2D(surfaceInteractionAudio);
        }

        private void HandleSlideStartEvent(IInteractionEvent interactionEvent)
        {
            // Without interaction info there is no way to find the sliding object, so only a
            // warning is logged.
            if (interactionEvent.InteractionInfo == null)
            {
                Debug.LogWarning("interactionEvent.InteractionInfo = null! Not able to play SlideStart audio");
                return;
            }
            
            var playerInfo = interactionEvent.InteractionInfo.Get<PlayerInfo>();
            var player = playerInfo == null ? null : playerInfo.Player;
            var puzzleInfo = interactionEvent.InteractionInfo.Get<PuzzleElementInteractionInfo>();
            var interactableMovable = puzzleInfo == null ? null : puzzleInfo.Interactable as IMovable;
            var surfaceInfo = interactionEvent.InteractionInfo.Get<SurfaceNavigationInfo>();
            var source = surfaceInfo == null ? null : surfaceInfo.Source as ISurfaceIdentifiable;
            var destination = surfaceInfo == null ? null : surfaceInfo.Destination as ISurfaceIdentifiable;
            var sourceSlippery = source is ISlippery;
            var destinationSlippery = destination is ISlippery;
            var hasShoppingCart = interactableMovable is ShoppingCart;

            // A slide loop starts only when the source or destination surface is ISlippery, or
            // when the moved object is a ShoppingCart. Moving between two surfaces that are not
            // slippery starts nothing, unless the object is a cart.
            if (sourceSlippery || destinationSlippery || hasShoppingCart)
            {
                // The moved object takes priority over the player, so pushing something keys the
                // loop on that object and a lone player keys it on the player.
                var context = interactableMovable != null ? interactableMovable : player;

                if(context != null)
                {
                    var loop = GetSlideSet(context);

                    StartLoop(loop, context);
                }
            }
        }

        private void HandleSlideStopEvent(IInteractionEvent interactionEvent)
        {
            if (interactionEvent.InteractionInfo == null)
            {
                Debug.LogWarning("interactionEvent.InteractionInfo = null! Not able to stop SlideStart audio");
                return;
            }
            
            // No slipperiness check here; StopLoop ignores keys without a running loop, so
            // stopping a slide that never started does nothing.
            var playerInfo = interactionEvent.InteractionInfo.Get<PlayerInfo>();
            var player = playerInfo == null ? null : playerInfo.Player;
            var puzzleInfo = interactionEvent.InteractionInfo.Get<PuzzleElementInteractionInfo>();
            var interactableMovable = puzzleInfo == null ? null : puzzleInfo.Interactable as IMovable;
            // Uses the same object-before-player rule as the start handler so the key matches the
            // one stored at start.
            var context = interactableMovable != null ? interactableMovable : player;

            if(context != null)
            {
                var loop = GetSlideSet(context);

                StopLoop(loop, context);
            }
        }

        private void HandleEnterVehicleEvent(IInteractionEvent interactionEvent)
        {
            if (interactionEvent.InteractionInfo != null && interactionEvent.InteractionInfo.TryGet<EnterVehicleInteractionInfo>(out var enterVehicleInfo))
            {
                TryPlay2D(busLoop.StartAsset);
                // The loop is keyed by the vehicle, so the exit handler must resolve the same
                // vehicle to stop it.
                StartLoop(busLoop, enterVehicleInfo.Entrance.Vehicle);
            }
        }

        private void HandleExitVehicleEvent(IInteractionEvent interactionEvent)
        {
            if (interactionEvent.InteractionInfo != null && interactionEvent.InteractionInfo.TryGet<ExitVehicleInteractionInfo>(out var exitVehicleInfo))
            {
                StopLoop(busLoop, exitVehicleInfo.Entrance.Vehicle);
            }
        }

        private void HandleImpactEvent(ImpactInfo impactInfo)
        {
            // Every matching entry plays, so two entries with the same surface and impactor type
            // both sound. A null impactor matches nothing.
            foreach (var info in objectImpactAudio)
            {
                if (impactInfo.Impactor != null && info.Impactor.IsOfType(impactInfo.Impactor.GetType()) && info.SurfaceType == impactInfo.SurfaceIdentifier)
                {
                    TryPlay2D(info.AudioAsset);
                }
            }
        }

        private AudioPlayer TryPlay2D(AudioAsset audioAsset)
        {
            // A null player means nothing played, so callers must check before using it. Passing
            // no position together with a spatialBlend of 0 makes the sound fully 2D.
            var audioPlayer = channeledAudio.TryPlay(audioAsset, null, 1f, 1f);

            if (audioPlayer != null)
            {
                audioPlayer.source.spatialBlend = 0f;
            }

            return audioPlayer;
        }

        private AudioPlayer TryPlay3D(AudioAsset audioAsset, Vector3 position)
        {
            var audioPlayer = channeledAudio.TryPlay(audioAsset, position, 1f, 1f);

            if (audioPlayer != null)
            {
                // A spatialBlend of 1 makes the AudioSource fully 3D, so distance from the
                // listener affects what is heard.
                audioPlayer.source.spatialBlend = 1f;
            }

            return audioPlayer;
        }

        private void StartLoop(LoopSet loopSet, object loopContext, float fadeInDuration = 0.0f)
        {
            // A key that already has a loop blocks both the loop and its start asset.
            if (loops.ContainsKey(loopContext)) return;

            // Read once here, so the start asset and the loop both use the object's position at
            // start time.
            var worldPosition = GetContextPosition(loopContext);

            if (loopSet.StartAsset != null)
            {
                if (worldPosition.HasValue)
                {
                    TryPlay3D(loopSet.StartAsset, worldPosition.Value);
                }
                else
                {
                    TryPlay2D(loopSet.StartAsset);
                }
            }

            AudioPlayer audioPlayer;

            if (worldPosition.HasValue)
            {
                audioPlayer = TryPlay3D(loopSet.LoopAsset, worldPosition.Value);
            }
            else
            {
                audioPlayer = TryPlay2D(loopSet.LoopAsset);
            }

            if (audioPlayer != null)
            {
                // Fades from silence to full volume over fadeInDuration; the default of 0 means
                // the loop is heard at once.
                audioPlayer.SetVolume(0f);
                audioPlayer.FadeVolume(1f, fadeInDuration);
                // Starts at a random sample, from 0 up to but not including the clip length, so
                // several loops of the same clip do not play in step.
                audioPlayer.source.timeSamples = Random.Range(0, audioPlayer.source.clip.samples);

                // Recorded only when playback succeeded, so a failed start leaves no key and a
                // later start can try again.
                loops.Add(loopContext, audioPlayer);
            }
        }

        private void StopLoop(LoopSet loopSet, object loopContext, float fadeOutDuration = 0.0f)
        {
            // An unknown key plays no stop asset and changes nothing.
            if (loops.ContainsKey(loopContext))
            {
                loops[loopContext].FadeOutAndStop(fadeOutDuration);
                loops.Remove(loopContext);

                if (loopSet.StopAsset != null)
                {
                    // Read at stop time, so the stop sound plays wherever the object is at that
                    // moment.
                    var worldPosition = GetContextPosition(loopContext);

                    if (worldPosition.HasValue)
                    {
                        TryPlay3D(loopSet.StopAsset, worldPosition.Value);
                    }
                    else
                    {
                        TryPlay2D(loopSet.StopAsset);
                    }
                }
            }
        }

        private LoopSet GetSlideSet(object context)
        {
            // Tested in order: Player, IBarrel, ShoppingCart, and everything else uses the generic
            // object slide loop.
            return context is Player ? slidePlayerLoop : (context is IBarrel ? slideBarrelLoop : (context is ShoppingCart ? slideShoppingCartLoop : slideObjectLoop));
        }

        private AudioAsset GetPushPullAudio(PuzzleElement puzzleElement)
        {
            // MetalBox is tested first, so a MetalBox never reaches the Box branch, even if it is
            // also a Box.
            if (puzzleElement is MetalBox)
            {
                return metalBoxSurfaceInteractionAudio;
            }

            if (puzzleElement is Box)
            {
                // Plastic boxes use the container sound; every other surface uses the wood box
                // sound.
                return (puzzleElement as Box).SurfaceIdentifier != SurfaceIdentifiers.Plastic ? woodBoxSurfaceInteractionAudio : containerSurfaceInteractionAudio;
            }

            if (puzzleElement is IBarrel)
            {
                return oilBarrelSurfaceInteractionAudio;
            }

            if (puzzleElement is ShoppingCart)
            {
                return shopppingCartSurfaceInteractionAudio;
            }

            // A null result makes HandlePushPullEvent return without playing anything.
            return null;
        }

        private Vector3? GetContextPosition(object context)
        {
            // Only Components have a world position here; any other context object makes its
            // sounds play in 2D.
            var component = context as Component;
            Vector3? position = null;

            if (component != null)
            {
                position = component.gameObject.transform.position;
            }

            return position;
        }

        /// <summary>
        /// StartAsset and StopAsset may be left empty and are then skipped, while LoopAsset is
        /// always played by StartLoop.
        /// </summary>
        [System.Serializable]
        public class LoopSet
        {
            [SerializeField]
            public AudioAsset StartAsset;
            [SerializeField]
            public AudioAsset LoopAsset;
            [SerializeField]
            public AudioAsset StopAsset;
        }
    }
}
