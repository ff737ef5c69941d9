using Fenralor.Utils.Data;
using Fenralor.Utils.Services;
using Fenralor.Utils.Tracking;
using UnityEngine;

namespace Fenralor.Utils.Objectives
{
}
