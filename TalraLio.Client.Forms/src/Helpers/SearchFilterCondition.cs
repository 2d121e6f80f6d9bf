/*
 * Text-matching modes for search filters, with Default as zero.
 */
namespace TalraLio.Client.Forms.Helpers
{
    public enum SearchFilterCondition
    {
        Default,
        Contains,
        Equals,
        Like,
        StartsWith
    }
}
