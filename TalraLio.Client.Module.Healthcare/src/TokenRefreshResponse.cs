/*
 * Token set returned by RefreshTokenRequested handlers; RefreshToken re-serializes it with
 * snake_case keys.
 */
namespace Talralio.Client.Module.Healthcare
{
    public class TokenRefreshResponse
    {
        public string AccessToken { get; set; }
        public string IdToken { get; set; }
        public string RefreshToken { get; set; }
    }
}
