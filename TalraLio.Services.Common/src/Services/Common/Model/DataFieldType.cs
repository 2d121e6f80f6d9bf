/*
 * Five data field kinds numbered 1 to 5; the default value 0 matches no member.
 */
namespace TalraLio.Services.Common.Model
{
    public enum DataFieldType
    {
        String = 1,
        Multistring = 2,
        Numeric = 3,
        Boolean = 4,
        Datetime = 5
    }
}
