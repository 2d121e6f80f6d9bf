namespace TalraLio.Client.API.Model.Deadline
{
    public enum DeadlineActionType
    {
        None = 0,
        Missed = 1,
        Delivered = 2
    }
}
