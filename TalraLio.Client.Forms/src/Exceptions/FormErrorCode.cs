using TalraLio.Core;

namespace TalraLio.Client.Forms.Exceptions
{
    /// <summary>
    /// Error codes a FormParseException carries that the form controller reacts to.
    /// </summary>
    public static class FormErrorCode
    {
        /// <summary>
        /// The form uses page/section/container/control versions newer than this client supports
        /// (FormFactory's version check).
        /// </summary>
        public const ErrorCode APIOutdated = ErrorCode.EFORM_COMPONENT_VERSION_NOT_SUPPORTED;
    }
}
