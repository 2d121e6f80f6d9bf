/*
 * Section kinds, where Default is zero and EditTask the alternative.
 */
namespace TalraLio.Client.Forms.Helpers
{
    public enum SectionType
    {
        Default,
        EditTask
    }
}
