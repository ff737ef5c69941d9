/*
 * Keeps a list of registered BoundsTrigger components and a list of game objects to test. Once
 * started, it tests every object against every trigger on each update event from the callback
 * service. Start adds the player's model and hooks the update, Stop removes the model and unhooks
 * it, and Clear empties both lists. Triggers add and remove themselves from their own lifecycle
 * methods.
 */
using Fenralor.Utils;
using Fenralor.Utils.Flow;
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    public class BoundsTriggerService : IScopedService
    {
        private readonly Player player;
        private readonly ICallbackService callbackService;
        private List<BoundsTrigger> triggers;
        private List<GameObject> objectsToCheck;

        public BoundsTriggerService(Player player, ICallbackService callbackService)
        {
            this.player = player;
            this.callbackService = callbackService;
            triggers = new List<BoundsTrigger>();
            objectsToCheck = new List<GameObject>();
        }

        public void RegisterTrigger(BoundsTrigger trigger)
        {
            // The Contains check keeps each trigger in the list once, so a repeated registration
            // does not test it twice per update.
            if (!triggers.Contains(trigger))
            {
                triggers.Add(trigger);
            }
        }

        public void UnregisterTrigger(BoundsTrigger trigger)
        {
            if (triggers.Contains(trigger))
            {
                triggers.Remove(trigger);
            }
        }

        public void RegisterObjectToCheck(GameObject go)
        {
            if (!objectsToCheck.Contains(go))
            {
                objectsToCheck.Add(go);
            }
        }

        public void UnregisterObjectToCheck(GameObject go)
        {
            if (objectsToCheck.Contains(go))
            {
                objectsToCheck.Remove(go);
            }
        }

        public void Start()
        {
            try
            {
                // If the player's model cannot be reached, the error is logged rather than thrown,
                // so the update hook below is still attached.
                RegisterObjectToCheck(player.Model.gameObject);
            }
            catch (System.Exception e)
            {
                Debug.LogError(e);
            }

            callbackService.UpdateEvent += Update;
        }

        public void Stop()
        {
            // Unity's bool check treats a destroyed model as false, so a torn-down model is not
            // dereferenced.
            if (player.Model)
            {
                UnregisterObjectToCheck(player.Model.gameObject);
            }

            callbackService.UpdateEvent -= Update;
        }

        public void Clear()
        {
            objectsToCheck.Clear();
            triggers.Clear();
        }

        private void Update()
        {
            // The cost per update is objects times triggers; the result of Contains is discarded
            // because each trigger sends its own enter and exit messages.
            for (int i = 0; i < objectsToCheck.Count; i++)
            {
                for (int j = 0; j < triggers.Count; j++)
                {
                    triggers[j].Contains(objectsToCheck[i]);
                }
            }
        }
    }
}
