/*
 * Keeps Blocked true for exactly as long as this scoped service is started: Start sets it and Stop
 * clears it.
 */
using UnityEngine;
using Fenralor.Utils.Services;
using Fenralor.Utils.Flow;

namespace Game
{
	public class BlockGameInputService : IScopedService
	{
		public BlockGameInputService()
		{
		}

		public bool Blocked
		{
			get;
			private set;
		}

		public void Start()
		{
			Blocked = true;
		}
		
		public void Stop()
		{
			Blocked = false;
		}
	}
}
