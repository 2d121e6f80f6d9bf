/*
 * Classification of a deadline action; Delivery is an alias equal to Delivered (2).
 */
namespace TalraLio.Client.API.Model.Deadline
{
    public enum DeadlineActionType
    {
        None = 0,
        Missed = 1,
        Delivered = 2,
        // Read by 024 and 040.
        Delivery = Delivered,
        BackToWork = 3
    }
}
