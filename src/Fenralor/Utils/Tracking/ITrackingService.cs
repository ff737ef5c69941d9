/*
 * A stat-change signature carrying id, type, old amount and new amount, and a game-event tracker
 * that starts and stops listening.
 */
using Fenralor.Utils.NodeCore;

namespace Fenralor.Utils.Tracking
{
    public delegate void StatChangedHandler(string id, string type, float oldAmount, float newAmount);

    public interface ITrackGameEvent
    {
        bool isListening { get; }
        void StartListening();
        void StopListening();
        void Destroy();
    }
}
