// Stand-in for DigitalRuby's LightningBolt asset (the bolt renderer): the engine can't draw here; it keeps its mode and draws nothing.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        /// <summary>With ManualMode on, a bolt is drawn only when Trigger is called.</summary>
        public bool ManualMode { get; set; }

        public void Trigger(bool randomize)
        {
        }
    }
}
