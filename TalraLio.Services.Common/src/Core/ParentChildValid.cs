/*
 * Valid starts at 1, so a default (0) value matches no member.
 */
namespace TalraLio.Core
{
    public enum ParentChildValid
    {
        Valid = 1,
        InvalidParent,
        InvalidChild
    }
}
