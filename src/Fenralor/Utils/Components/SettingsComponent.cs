using System;
using System.Linq;
using Fenralor.Utils;
using Fenralor.Utils.Audio;
using Fenralor.Utils.Components;
using Fenralor.Utils.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Fenralor.Utils.Components
{
    /// <summary>
    /// Base class for components associated with settings screens.
    /// </summary>
    [DisallowMultipleComponent]
    public abstract class SettingsComponent<T> : MonoBehaviour, IFenralorPrefabSetting where T : Selectable
    {
        // --------------------------------------------------------------------
        // Public Variables
        // --------------------------------------------------------------------

        /// <summary>
        /// A unique identifier to use for loading data associated with this component.
        /// </summary>
        public abstract string Id { get; }

        // --------------------------------------------------------------------
        // Private variables
        // --------------------------------------------------------------------

        /// <summary>
        /// Cached reference to the component.
        /// </summary>
        private T component;

        /// <summary>
        /// Cached reference to an optional audio component.
        /// </summary>
        private AudioComponent<T> audioComponent;

        /// <summary>
        /// Cached reference to an optional default selected component.
        /// </summary>
        private DefaultSelectedComponent<T> defaultSelectedComponent;

        /// <summary>
        /// Cached reference to an optional interactive component.
        /// </summary>
        private InteractiveComponent<T> interactiveComponent;

        // --------------------------------------------------------------------
        // Properties
        // --------------------------------------------------------------------

        /// <summary>
        /// Gets the component. This is the same as what you get from calling GetComponent.
        /// This is an optimization to try to retrieve the component from another component only once.
        /// </summary>
        public T Component
        {
            get { return component; }
        }
        
        /// <summary>
        /// Gets a reference to the <see cref="InteractiveComponent"/>, if one exists. Null otherwise.
        /// </summary>
        public InteractiveComponent<T> InteractiveComponent { get { return interactiveComponent; } }

        // --------------------------------------------------------------------
        // Unity Methods
        // --------------------------------------------------------------------

        /// <summary>
        /// Initializes the settings data and caches any related components.
        /// </summary>
        protected void Awake()
        {
            // Optional siblings may be absent, leaving these fields null; SetData checks each
            // before use.
            component = GetComponent<T>();
            audioComponent = GetComponent<AudioComponent<T>>();
            defaultSelectedComponent = GetComponent<DefaultSelectedComponent<T>>();
            interactiveComponent = GetComponent<InteractiveComponent<T>>();
        }

        // --------------------------------------------------------------------
        // Public Methods
        // --------------------------------------------------------------------

        /// <summary>
        /// Sets the component to match the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        public virtual void SetData(object data)
        {
            // Forwards an untyped payload to the typed overload; DataType tells callers which type
            // this expects.
            SetData(data as Data);
        }

        /// <summary>
        /// Sets the component to match the specified toggle data.
        /// </summary>
        /// <param name="data">The data.</param>
        public virtual void SetData(Data data)
        {
            // Unity's bool conversion is false when no T was found in Awake or it was destroyed;
            // nothing is applied then.
            if (!component)
            {
                return;
            }

            // Applied whenever T exists, whether or not any optional sibling does.
            component.interactable = data.Interactive;
            
            // Without an audio sibling, SendAudioEvent and AudioType are ignored.
            if (audioComponent)
            {
                audioComponent.SendAudioEvent = data.SendAudioEvent;
                audioComponent.AudioType = data.AudioType;
            }

            if (defaultSelectedComponent)
            {
                // The flag must be set first so the following call acts on the new value.
                defaultSelectedComponent.SelectByDefault = data.SelectByDefault;
                defaultSelectedComponent.SetAsActiveComponentIfNeeded();
            }
        }

        /// <summary>
        /// The data type associated with this setting.
        /// </summary>
        public Type DataType { get { return typeof(Data); } }

        // --------------------------------------------------------------------
        // Data
        // --------------------------------------------------------------------

        /// <summary>
        /// Data for a component that controls a specific setting.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// Serialized defaults: not selected by default, audio on, interactable.
            /// </summary>
            [SerializeField] private bool selectByDefault;
            [SerializeField] private bool sendAudioEvent = true;

            /// <summary>
            /// Stored as a string; the constant shown is used unless data sets another type.
            /// </summary>
            [SerializeField]
            [ConstantTag(typeof (String), typeof (UIAudioType))] private string audioType = "BUTTON_GENERIC";

            [SerializeField] private bool interactive = true;
            
            /// <summary>
            /// Gets or sets a value indicating whether the component is interactable or not.
            /// </summary>
            public bool Interactive
            {
                get { return interactive; }
                set { interactive = value; }
            }
            
            /// <summary>
            /// Gets or sets a value indicating whether the button will be selected by default or not.
            /// </summary>
            public bool SelectByDefault
            {
                get { return selectByDefault; }
                set { selectByDefault = value; }
            }

            /// <summary>
            /// Gets or sets a value indicating whether to send an audio event when this button is pressed.
            /// </summary>
            public bool SendAudioEvent
            {
                get { return sendAudioEvent; }
                set { sendAudioEvent = value; }
            }

            /// <summary>
            /// Gets or sets the audio type to send when this button is pressed.
            /// </summary>
            public string AudioType
            {
                get { return audioType; }
                set { audioType = value; }
            }
        }
    }
}
