/*
 * An event that carries the InteractionInfo of an interaction.
 */
using Fenralor.Utils.Events;

namespace Game
{
    public interface IInteractionEvent : IEvent
    {
        InteractionInfo InteractionInfo { get; }
    }
}
