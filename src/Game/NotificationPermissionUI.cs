/*
 * Holds inspector references to three permission prompt buttons, not now, never and ok, and has no
 * behaviour.
 */
using I2.Loc;
using Fenralor.Utils.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Game
{
    public class NotificationPermissionUI : MonoBehaviour
    {

        [SerializeField] private Button notNowButton = null;
        [SerializeField] private Button neverButton = null;
        [SerializeField] private Button okButton = null;

    }
}
