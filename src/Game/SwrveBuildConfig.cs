/*
 * A ScriptableObject asset, served as a service, that carries the single UseSandbox build flag.
 */
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
	public class SwrveBuildConfig : ScriptableObject, IService
	{
		public bool UseSandbox;
	}
}
