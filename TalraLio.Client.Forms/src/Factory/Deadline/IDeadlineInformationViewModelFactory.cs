/*
 * Contract for building a deadline information view model from a deadline state.
 */
namespace TalraLio.Client.Forms.Factory.Deadline
{
    using TalraLio.Client.Models.Deadline;

    public interface IDeadlineInformationViewModelFactory
    {
        IDeadlineInformationViewModel Create(IDeadlineStateViewModel state);
    }
}
