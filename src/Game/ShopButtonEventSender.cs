/*
 * A button event sender whose OnEvent override just calls the base behaviour.
 */
using Fenralor.Utils.UI;
using UnityEngine;

namespace Game
{
    public class ShopButtonEventSender : ButtonEventSender
    {
        protected override void OnEvent()
        {
            base.OnEvent();
        }
    }
}
