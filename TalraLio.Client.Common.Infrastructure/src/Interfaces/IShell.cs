namespace TalraLio.Client.Common.Infrastructure.Interfaces
{
    /// <summary>
    /// Interface for the shell.
    /// </summary>
    public interface IShell
    {
        /// <summary>
        /// Shows the shell.
        /// </summary>
        void Show();
    }
}
