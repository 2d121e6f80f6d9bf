/*
 * Contract for one login flow: the URL to show the user, and turning the redirect URL into a
 * token.
 */
using System.Threading.Tasks;
using TalraLio.Client.AddIns.Attachments.iManage.UI.Models;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication
{
    internal interface ILoginStrategy
    {
        string LoginUrl { get; }

        Task<AuthenticationToken> HandleRedirection(string url);
    }
}
