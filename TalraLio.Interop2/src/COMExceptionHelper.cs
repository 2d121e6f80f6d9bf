namespace TalraLio.Interop2
{
    /// <summary>
    /// HRESULTs a managed COM callback returns to the recorder control (through Marshal.ThrowExceptionForHR).
    /// </summary>
    public static class COMExceptionHelper
    {
        /// <summary>Operation aborted (the user cancelled).</summary>
        public const int E_ABORT = unchecked((int)0x80004004);
    }
}
