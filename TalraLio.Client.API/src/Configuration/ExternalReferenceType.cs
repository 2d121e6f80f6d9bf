namespace TalraLio.Client.API.Configuration
{
    /// <summary>
    /// ExternalReference.ExternalType of the hub service's files: a system alert message, a change
    /// request, or the id of the message (e-mail) the file came from.
    /// </summary>
    internal enum ExternalReferenceType
    {
        SystemAlertMessage = 0,
        ChangeRequest = 1,
        MessageId = 2
    }
}
