/*
 * Callback that TraceWriter raises when its byte count passes the cap.
 */
namespace TalraLio.Diagnostics
{
    public delegate void MaxFileSizeExceeded();
}
