/*
 * Credentials provider whose credentials can also be replaced.
 */
namespace TalraLio.Core.Credentials
{
    public interface IEditableCredentialsProvider : ICredentialsProvider
    {
        void SetCredentials(ICredentials credentials);
    }
}
