/*
 * Holds a token set, refreshes it asynchronously for a user and reports an ErrorCode, and accepts
 * replacement tokens through Update.
 */
using System.Threading.Tasks;

namespace TalraLio.Core.Credentials
{
    public interface ITokenManager
    {
        ITokenContainer Tokens
        {
            get;
        }

        Task<ErrorCode> RefreshTokensAsync(string userName);

        bool Update(ITokenContainer tokens);
    }
}
