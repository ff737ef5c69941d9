/*
 * Two stack choices, US and EU, and the Android push providers, with NONE as an option.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using SwrveUnity.Device;
using SwrveUnity.Messaging;
using SwrveUnity.IAP;
using SwrveUnity.Input;

namespace SwrveUnity
{
    public enum Stack
    {
        US,
        EU
    };

    public enum AndroidPushProvider
    {
        GOOGLE_GCM,
        AMAZON_ADM,
        NONE
    };

}
