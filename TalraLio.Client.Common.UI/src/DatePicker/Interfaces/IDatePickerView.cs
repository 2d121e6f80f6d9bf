namespace TalraLio.Client.Common.UI.DatePicker.Interfaces
{
    /// <summary>
    /// The date picker view (DatePickerView) as DatePicker registers it in the container.
    /// </summary>
    public interface IDatePickerView
    {
        /// <summary>
        /// Picks up the view model from the DataContext once it is set.
        /// </summary>
        void InitializeViewModel();
    }
}
