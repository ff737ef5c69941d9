using UnityEngine;
using Fenralor.Utils.Events;
using Fenralor.Utils.Injection;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// While its state is active, the back key (Escape) raises a BackEvent on the flow's channel,
    /// unless Disabled.
    /// </summary>
    public class BackButtonNavigationAction : Action, IUpdatable
    {
        private IEventDispatcher communicationChannel;

        public bool Disabled { get; set; }

        public void InjectDependencies(IEventDispatcher communicationChannel)
        {
            this.communicationChannel = communicationChannel;
        }

        public void Update()
        {
            if (!Disabled && Input.GetKeyDown(KeyCode.Escape))
            {
                communicationChannel.Invoke(new BackEvent());
            }
        }
    }
}
