namespace TalraLio.Client.Forms.Validation
{
    /// <summary>
    /// The view that asks why a deadline was missed (DeadlineMissedReasonDialog); it is shown by
    /// navigation and takes its view model from the navigation parameters.
    /// </summary>
    public interface IDeadlineMissedReasonDialog
    {
    }
}
