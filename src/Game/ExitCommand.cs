/*
 * Ends the level: Perform publishes a WinEvent and completes at once, with no animation. The
 * player and exit node passed to the constructor are not kept.
 */
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.Services;

namespace Game
{
    public class ExitCommand : IPuzzleCommand
    {
        public InteractionInfo InteractionInfo { get; private set; }
        public bool Completed { get; private set; }
        
        public ExitCommand(Player player, Node exitNode)
        {
            this.InteractionInfo = new InteractionInfo();
        }

        public void Perform()
        {
            GlobalServiceLocator.Instance.Get<GlobalEvents>().Invoke<WinEvent>(new WinEvent());
            Completed = true;
        }
    }
}
