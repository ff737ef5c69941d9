/*
 * Registers as a Swrve push notification listener, with no behaviour of its own.
 */
using SwrveUnity;
using UnityEngine;

namespace Game
{
    public class CustomPushNotificationListener : ISwrvePushNotificationListener
    {
        public CustomPushNotificationListener()
        {
        }
    }
}
