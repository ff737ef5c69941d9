/*
 * Theme identifiers for popups; ANY matches every theme in PopupService lookups.
 */
namespace Fenralor.Utils.Flow {

public class PopupThemes {
	public const string ANY = "ANY";
	public const string DEFAULT = "DEFAULT";
}

}
