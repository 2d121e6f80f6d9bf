/*
 * Delivery state of an email; Unsent is 0, the default.
 */
namespace TalraLio.NetCommon
{
    public enum EmailStatus
    {
        Unsent,
        Sending,
        Failed,
        Draft
    }
}
