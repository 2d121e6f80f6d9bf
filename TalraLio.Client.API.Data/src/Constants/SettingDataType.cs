/*
 * Types a setting value can take; numbering starts at 1, so String is 7.
 */
namespace TalraLio.Client.API.Data.Constants
{
    public enum SettingDataType : int
    {
        Int = 1,
        Float,
        Long,
        Double,
        Char,
        Bool,
        String
    }
}
