namespace TalraLio.Module.Tasks.Models
{
    /// <summary>
    /// Error contains information on a REST error.
    /// </summary>
    public class Error
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Error"/> class.
        /// </summary>
        /// <param name="message">The Error message.</param>
        public Error(string message)
        {
            // The message is stored as given and can be null.
            this.Message = message;
        }

        /// <summary>
        /// Gets the Error message.
        /// </summary>
        public string Message { get; }
    }
}
