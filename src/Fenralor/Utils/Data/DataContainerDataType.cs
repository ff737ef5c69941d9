/*
 * Names the kinds of value a data container entry can hold, single or array.
 */
namespace Fenralor.Utils.Data
{
    public enum DataContainerDataType
    {
        None,
        String,
        Bool,
        Double,
        DataContainer,
        String_Array,
        Bool_Array,
        Double_Array,
        DataContainer_Array
    }
}
