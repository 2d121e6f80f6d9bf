/*
 * Reply to a sync command; it relies wholly on the base HRESULT parsing to report Successful.
 */
namespace TalraLio.Client.API.Comms.Session.Responses
{
    public class SyncResponse : BaseResponse
    {
    }
}
