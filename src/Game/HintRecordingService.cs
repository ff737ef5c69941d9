/*
 * Scoped service constructed from the global events, a solution database and a mission selector,
 * offering start, stop and recording entry points. Start always runs Clear.
 */
using Fenralor.Utils.Events;
using Fenralor.Utils.Flow;
using Fenralor.Utils.GameService;
using Fenralor.Utils.Services;

namespace Game
{
	public class HintRecordingService : IScopedService
	{
		public HintRecordingService(GlobalEvents events, SolutionDatabase solutionDatabase, IMissionSelector missionSelector) {
			
		}

		public void Start() {
			Clear();
		}

		public void Stop() {

		}

		public void RecordForObjective(string objectiveIdentifier) {

		}

		public void RecordLast() {

		}

		private void ReceiveHint(HintEntry hintEntry) {

		}

		private void Clear() {

		}

	}
}
