/*
 * Filters a list of DataPackets and returns the resulting list.
 */
using System.Collections.Generic;
using Fenralor.Utils.Data;

namespace Game
{
    public interface IDataPacketFilter
    {
        List<DataPacket> Filter(List<DataPacket> dataToFilter);

    }
}
