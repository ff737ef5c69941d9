/*
 * A mission identified by a string, with a list of component strings.
 */
using System.Collections.Generic;

namespace Fenralor.Utils.GameService
{
	public interface IMissionData
    {
        string MissionIdentifier { get; }
        List<string> MissionComponents { get; }
    }
}
