/*
 * Lists the values of the class's public constants, found by reflection, so new zone constants are
 * picked up automatically.
 */
using System.Collections.Generic;

namespace  Fenralor.Utils.Ads
{
	
	public class AdZones 
	{
		public const string NONE = "NONE";
		public const string INCENTIVIZED_AD = "incentivized_ad";

		public static List<string> GetAvailableTypes ()
		{
			List<string> source = new List<string>() ;
			List<System.Reflection.FieldInfo> fields = new List<System.Reflection.FieldInfo> (typeof(AdZones)
				.GetFields (System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)) ;

			foreach (System.Reflection.FieldInfo s in fields)
			{
				// IsLiteral keeps only const fields; public static readonly fields are skipped.
				if(s.IsLiteral == true)
				{
					// The null target works because constants are static; a public const that
					// isn't a string would make this cast throw.
					source.Add((string)s.GetValue(null));
				}
			}

			return source ;
		}

	}
}
