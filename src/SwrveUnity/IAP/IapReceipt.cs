/*
 * A purchase receipt that can be read as a Base64-encoded string.
 */
using SwrveUnity;
using UnityEngine;

namespace SwrveUnity.IAP
{
    public interface IapReceipt
    {
        string GetBase64EncodedReceipt();
    }
}
