/*
 * Result envelope that ScriptedMessageHandler serializes for each script call: a success flag plus
 * an error message or a payload.
 */
namespace Talralio.Client.Module.Healthcare
{
    public class JSPostResponse
    {
        public JSPostResponse(bool isSuccess, string message)
        {
            this.IsSuccessful = isSuccess;
            this.Message = message;
        }
        public bool IsSuccessful { get; set; }
        public string Message { get; set; }
    }
}
