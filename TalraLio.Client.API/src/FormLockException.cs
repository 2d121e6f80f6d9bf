/*
 * Signals a locked form: it keeps the Form involved and always reports ErrorCode.TaskLocked
 * through ApiException, so callers can inspect both the code and the form.
 */
using TalraLio.Client.API.Model;
using TalraLio.Core;

namespace TalraLio.Client.API
{
    public class FormLockException : ApiException
    {
        /// <summary>
        /// Gets the form.
        /// </summary>
        /// <value>
        /// The form.
        /// </value>
        public Form Form { get; private set; }

        /// <summary>
        /// Passes an empty message, so the resulting exception message is empty.
        /// </summary>
        public FormLockException(Form form)
            : this(form, string.Empty)
        { }

        public FormLockException(Form form, string errorMessage)
            : base(ErrorCode.TaskLocked, errorMessage)
        {
            Form = form;
        }
    }
}
