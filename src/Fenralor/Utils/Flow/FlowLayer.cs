/*
 * Empty flow layer class, with no members or behaviour of its own.
 */
namespace Fenralor.Utils.Flow {
using UnityEngine;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Injection;
using Fenralor.Utils.NodeRuntime;

public class FlowLayer {
}
}
