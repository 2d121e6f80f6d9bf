/*
 * Two file kinds; Audio is 0 and therefore the default value.
 */
namespace TalraLio.Services.Common.Model
{
    public enum FileType
    {
        Audio,
        Auxiliary
    }
}
