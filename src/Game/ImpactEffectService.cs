/*
 * While started, listens to every global event. For interaction events carrying an ImpactInfo, it
 * asks the surface impact library to spawn a matching effect at the impact point. Push events are
 * skipped. Player impacts use the surface-only lookup; other impacts also pass the impactor's
 * runtime type so object-specific effects can be chosen.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;

namespace Game
{
    public class ImpactEffectService : IScopedService
    {
        private readonly GlobalEvents globalEvents;
        private readonly SurfaceImpactEffectLibrary impactLibrary;

        public ImpactEffectService(GlobalEvents globalEvents, SurfaceImpactEffectLibrary impactLibrary)
        {
            this.globalEvents = globalEvents;
            this.impactLibrary = impactLibrary;
        }

        public void Start()
        {
            globalEvents.SubscribeToAnyEvent(OnImpactEvent);
        }

        public void Stop()
        {
            globalEvents.UnsubscribeToAnyEvent(OnImpactEvent);
        }

        private void OnImpactEvent(object evt)
        {
            var interactEvent = evt as IInteractionEvent;

            // Push events are skipped even when they carry impact info.
            if (interactEvent == null ||
                interactEvent.InteractionInfo == null ||
                evt is PushEvent)
            {
                return;
            }

            var impactInfo = interactEvent.InteractionInfo.Get<ImpactInfo>();
            if (impactInfo != null)
            {
                if (impactInfo.PlayerImpact)
                {
                    impactLibrary.InstantiateEffect(impactInfo.ImpactPosition, impactInfo.ImpactLayer, impactInfo.SurfaceIdentifier);
                }
                else
                {
                    // GetType gives the concrete impactor type, which the library matches against
                    // each entry's Impactor type name.
                    impactLibrary.InstantiateEffect(impactInfo.ImpactPosition, impactInfo.ImpactLayer, impactInfo.SurfaceIdentifier, impactInfo.Impactor.GetType());
                }
            }
        }
    }
}
