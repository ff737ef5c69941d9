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
                Node switchable = switchableNodes[i];
                ISwitchable swb = (ISwitchable)switchable.SourceElement;
                bool isOn = true;
                for (int j = 0; j < switchNodes.Count; j++)
                {
                    Node switchNode = switchNodes[j];
                    ISwitch sw = (ISwitch)switchNode.SourceElement;

                    // Switches are bound by the same rule the switch executor uses, equal ID and
                    // same ParentBlock. Manipulable switches are reset to StartOn first, and the
                    // switchable is on only when all its switches are on.
                    if (swb.ID == sw.ID && switchable.SourceElement.ParentBlock == switchNode.SourceElement.ParentBlock)
                    {
                        IManipulableSwitch swc = sw as IManipulableSwitch;
                        if (swc != null)
                        {
                            sw.IsOn = swc.StartOn;
                        }
                        isOn = isOn && sw.IsOn;
                    }
                }
                swb.IsOn = isOn;
            }
        }
    }
}
