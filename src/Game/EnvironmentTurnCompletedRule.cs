/*
 * Reports whether the environment's turn is over: Valid is true only when every environment
 * executor on the player reports Completed. InjectDependencies must run before Valid is read.
 */
using UnityEngine;
using Fenralor.Utils.Injection;
using Fenralor.Utils.Services;
using Fenralor.Utils.Events;
using Fenralor.Utils.InputHandling;
using Fenralor.Utils.NodeCore;
using Fenralor.Utils.Flow;

namespace Game
{
	public class EnvironmentTurnCompletedRule : Rule
	{
		private Player player;
		
		public EnvironmentTurnCompletedRule()
		{
			
		}

		public override bool Valid
		{
			get
			{
				bool valid = true;
				
				// With no executors the loop never runs and Valid is true.
				for (int i = 0; i < player.EnvironmentExecutors.Count; i++)
				{
					valid = valid && player.EnvironmentExecutors[i].Completed;
				}
				
				return valid;
			}
		}
		
		public void InjectDependencies(Player player)
		{
			this.player = player;
		}
	}
}
