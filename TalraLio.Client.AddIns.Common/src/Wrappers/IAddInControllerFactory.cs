/*
 * A source of add-in controllers looked up by token.
 */
using System.AddIn.Hosting;

namespace TalraLio.Client.AddIns.Common.Wrappers;

public interface IAddInControllerFactory
{
    IAddInController GetAddInController(IAddInToken token);
}
