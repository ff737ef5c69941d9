/*
 * Returns the value for a named localization parameter.
 */
namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string GetParameterValue( string Param );
	}
}
