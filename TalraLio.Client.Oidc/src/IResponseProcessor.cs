/*
 * Exposes a redirect URI and handles a URL that arrives on it.
 */
namespace TalraLio.Client.Oidc
{
    public interface IResponseProcessor
    {
        string RedirectUri { get; }
        void ProcessResponse(string url);
    }
}
