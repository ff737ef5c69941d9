/*
 * Handles Swrve custom button actions by opening the action string as a URL through Unity's
 * Application.OpenURL.
 */
using SwrveUnity.Messaging;
using UnityEngine;

namespace Game
{
    public class CustomButtonListener : MonoBehaviour, ISwrveCustomButtonListener
    {

        public void OnAction( string customAction )
        {
            Application.OpenURL( customAction );
        }
    }
}
