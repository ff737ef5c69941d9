/*
 * Sets the level-start state of switches and switchables: each switchable is turned on only when
 * every switch sharing its ID and ParentBlock is on, after any manipulable switches among them are
 * reset to StartOn.
 */
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Does start states for switches and switchables
    /// </summary>
    public class SwitchableInitializer : IInitializer
    {
        private readonly LevelGraph graph;
        public SwitchableInitializer(Player player, LevelGraph graph)
        {
            this.graph = graph;
        }

        public void Initialize()
        {
            List<Node> switchNodes = graph.GetNodes<ISwitch>();
            List<Node> switchableNodes = graph.GetNodes<ISwitchable>();
            for (int i = 0; i < switchableNodes.Count; i++)
            {
                Node switchableNode = switchableNodes[i];
                ISwitchable switchable = (ISwitchable)switchableNode.SourceElement;
                // AND over the bound switches, e.g. one bound switch starting off turns the
                // switchable off; a switchable with none stays on.
                bool isOn = true;
                for (int j = 0; j < switchNodes.Count; j++)
                {
                    Node switchNode = switchNodes[j];
                    ISwitch sw = (ISwitch)switchNode.SourceElement;

                    if (switchable.ID == sw.ID && switchableNode.SourceElement.ParentBlock == switchNode.SourceElement.ParentBlock)
                    {
                        IManipulableSwitch manipulableSwitch = sw as IManipulableSwitch;
                        if (manipulableSwitch != null)
                        {
                            // Other switches keep their current IsOn, and a switch bound to no
                            // switchable is not reset here.
                            sw.IsOn = manipulableSwitch.StartOn;
                        }
                        isOn = isOn && sw.IsOn;
                    }
                }
                switchable.IsOn = isOn;
            }
        }
    }
}
