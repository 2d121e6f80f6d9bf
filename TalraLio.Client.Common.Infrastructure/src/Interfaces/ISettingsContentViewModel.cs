namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    using System.Windows.Input;

    /// <summary>
    /// Exposes properties of the inner settings for binding from it's parent
    /// </summary>
    public interface ISettingsContentViewModel
    {
        /// <summary>
        /// The parent settings window binds its own buttons to these commands, so the inner content
        /// decides when saving and closing are allowed.
        /// </summary>
        ICommand SaveCommand { get; }

        ICommand CloseCommand { get; }
    }
}
