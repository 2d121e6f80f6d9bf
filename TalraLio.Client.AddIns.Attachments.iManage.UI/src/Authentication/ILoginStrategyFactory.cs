/*
 * Asynchronously decides which login flow to use and returns it.
 */
using System.Threading.Tasks;

namespace TalraLio.Client.AddIns.Attachments.iManage.UI.Authentication
{
    internal interface ILoginStrategyFactory
    {
        Task<ILoginStrategy> Create();
    }
}
