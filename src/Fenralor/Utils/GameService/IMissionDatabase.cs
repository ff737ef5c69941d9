/*
 * Exposes the missions as a list of mission data entries.
 */
using System.Collections.Generic;

namespace Fenralor.Utils.GameService
{
	public interface IMissionDatabase
	{
		List<IMissionData> Missions { get; }
	}
}
