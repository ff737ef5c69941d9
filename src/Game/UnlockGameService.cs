/*
 * A scoped service whose Start and Stop hooks do nothing.
 */
using Fenralor.Utils.Flow;
using Fenralor.Utils.Services;

namespace Game
{
    public class UnlockGameService : IScopedService, IService
    {
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
