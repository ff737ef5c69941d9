/*
 * Base class for components that send a UI audio event when a Selectable of type T is used. The
 * global event bus and the control are looked up in Awake. OnClickEvent and OnValueChanged are
 * protected handlers that subclasses can attach, and both send the same event carrying the
 * designer-chosen audio type. Nothing is sent while SendAudioEvent is false.
 */
using Fenralor.Utils.Audio;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Components
{
    [DisallowMultipleComponent]
    public abstract class AudioComponent<T> : MonoBehaviour where T : Selectable
    {
        [SerializeField]
        protected bool sendAudioEvent = true;
        
        [SerializeField]
        [ConstantTag(typeof(string), typeof(UIAudioType))]
        // LOCALE EXCEPTION: designer-specified enum
        private string audioType = "BUTTON_GENERIC";

        private T component;
        private GlobalEvents globalEvents;

        public T Component { get { return component; } }
        public bool SendAudioEvent { get { return sendAudioEvent; } set { sendAudioEvent = value; } }
        public string AudioType { get { return audioType; } set { audioType = value; } }

        protected virtual void Awake()
        {
            // globalEvents is assigned only here, so InvokeUIAudioEvent depends on Awake having
            // run first.
            globalEvents = GlobalServiceLocator.Instance.Get<GlobalEvents>();
            component = GetComponent<T>();
        }
        
        protected void OnClickEvent()
        {
            InvokeUIAudioEvent();
        }
        
        protected void OnValueChanged(bool isOn)
        {
            // The new toggle value is ignored, so on and off send the same audio type.
            InvokeUIAudioEvent();
        }

        private void InvokeUIAudioEvent()
        {
            if (sendAudioEvent)
            {
                globalEvents.Invoke(new UIAudioEvent(audioType, 0f, null));
            }
        }
    }
}
