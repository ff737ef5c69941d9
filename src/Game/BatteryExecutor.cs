/*
 * Turns each battery bay on or off according to whether a charger node rests on it. The
 * constructor caches the charger and bay nodes from the level graph once, and each Execute call
 * re-tests every cached bay against every cached charger.
 */
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class BatteryExecutor : IEnvironmentExecutor, System.IDisposable
    {
        private List<Node> batteries = new List<Node>();
        private List<Node> bays = new List<Node>();
        public BatteryExecutor(Player player, LevelGraph graph)
        {
            batteries = graph.GetNodes<ICharger>();
            bays = graph.GetNodes<IBatteryBay>();
        }

        public bool Completed { get; private set; }
        public int Priority { get { return 500; } }
        public bool Final { get { return false; } }
        public bool Continuous { get { return true; } }
        public bool First { get { return true; } }

        public void Execute()
        {
            Completed = true;

            for (int i = 0; i < bays.Count; i++)
            {
                Node bayNode = bays[i];
                IBatteryBay bayElement = bayNode.SourceElement as IBatteryBay;
                bool hasBattery = false;

                for (int j = 0; j < batteries.Count; j++)
                {
                    Node batteryNode = batteries[j];
                    // A charger counts only when its position lies strictly within squared
                    // distance 0.02 of the bay's surface point, about 0.141 units. An offset of
                    // 0.1 on two axes gives exactly 0.02, so that charger does not count.
                    if (Vector3.SqrMagnitude(batteryNode.Position - bayNode.SurfacePosition) < 0.02f)
                    {
                        hasBattery = true;
                    }
                }

                bayElement.IsOn = hasBattery;
            }
        }

        public void Dispose()
        {

        }
    }
}
