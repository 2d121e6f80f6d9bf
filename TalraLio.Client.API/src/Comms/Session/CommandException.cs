namespace TalraLio.Client.API.Comms.Session
{
    /// <summary>
    /// Contains data about a disconnection.
    /// </summary>
    public class CommandException : DisconnectedException
    {
        #region CONSTRUCTORS

        /// <summary>
        /// Initialises a new instance of the CommandException class.
        /// </summary>
        public CommandException()
        {
        }

        #endregion CONSTRUCTORS
    }
}
