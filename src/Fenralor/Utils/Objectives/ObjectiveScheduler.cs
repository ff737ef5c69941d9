using Fenralor.Utils.Data;

namespace Fenralor.Utils.Objectives
{
}
