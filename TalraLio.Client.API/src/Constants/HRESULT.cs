using System.Linq;

namespace TalraLio.Client.API.Constants
{
    /// <summary>
    /// Microsoft defined Error codes intended to be used for HRESULT
    /// </summary>
    public static class HRESULT
    {
        /// <summary>
        /// Operation completed successfully.
        /// </summary>
        public const int S_OK = 0;

        /// <summary>
        /// Operation completed successfully. However, it was nonetheless different from the desired outcome.
        /// </summary>
        public const int S_FALSE = 1;

        /// <summary>
        /// Operation aborted.
        /// </summary>
        public const int E_ABORT = -2147467260; // 0x80004004

        /// <summary>
        /// Operation failed.
        /// </summary>
        public const int E_FAIL = -2147467259; // 0x80004005

        /// <summary>
        /// Attempt to create a file when the file already exists.
        /// </summary>
        public const int STG_E_FILEALREADYEXISTS = -2147286960; // 0x80030050

        /// <summary>
        /// I/O error had occurred.
        /// </summary>
        public const int COR_E_IO = -2146232800; // 0x80131620

        /// <summary>
        /// Access denied.
        /// </summary>
        public const int COR_E_UNAUTHORIZEDACCESS = -2147024891; // 0x80070005
    }
}
