/*
 * Declares an empty event type that carries no data through the event channel.
 */
using Fenralor.Utils.Events;
using UnityEngine;

namespace Game
{
	public class ItemCollectedEvent: IEvent
	{
		
	}
}
