using System;
using Fenralor.Utils.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.UI
{
    /// <summary>
    /// A button of a flow view that sends an event of the chosen type on its layer's channel when clicked.
    /// </summary>
    public class ButtonEventSender : MonoBehaviour
    {
        [SerializeField]
        [TypeDropdown(typeof(IEvent))]
        private string eventType;

        private IEventDispatcher communicationChannel;

        public void InjectDependencies(IEventDispatcher communicationChannel)
        {
            this.communicationChannel = communicationChannel;
        }

        protected void Awake()
        {
            GetComponent<Button>().onClick.AddListener(OnEvent);
        }

        protected virtual void OnEvent()
        {
            Type type = eventType.LoadType();
            communicationChannel.Invoke(type, Activator.CreateInstance(type));
        }
    }
}
