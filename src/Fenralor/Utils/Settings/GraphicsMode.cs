/*
 * Graphics quality presets from LOW to ULTRA, plus CUSTOM.
 */
namespace Fenralor.Utils.Settings
{
	public enum GraphicsMode
	{
		LOW,
		MEDIUM,
		HIGH,
		ULTRA,
		CUSTOM
	}
}
