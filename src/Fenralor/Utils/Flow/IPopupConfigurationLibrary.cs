/*
 * A service holding popup configurations. Each configuration pairs a set of identifiers and a
 * theme with the state machine data for its flow layer.
 */
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;

namespace Fenralor.Utils.Flow
{
    public interface IPopupConfiguration
    {
        string[] Identifiers { get; }
        string ThemeID { get; }
        StateMachineData FlowLayer { get; }
    }

    public interface IPopupConfigurationLibrary : IService
    {
        IPopupConfiguration[] Configuration { get; }
    }
}
