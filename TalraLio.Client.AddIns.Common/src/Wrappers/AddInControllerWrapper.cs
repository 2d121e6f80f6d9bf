/*
 * Wraps the System.AddIn AddInController behind an interface. An instance built with the
 * parameterless constructor only acts as a lookup: GetAddInController returns a new wrapper bound
 * to the controller of a token's activated view.
 */
using System;
using System.AddIn.Hosting;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Common.Wrappers;

public interface IAddInController
{
    IAddInController GetAddInController(IAddInToken token);
    IAppDomain AppDomain { get; }
    void Shutdown();
}

[ExcludeFromCodeCoverage]
public class AddInControllerWrapper : MarshalByRefObject, IAddInController
{
    private readonly AddInController _addInController;

    public IAddInController GetAddInController(IAddInToken token)
    {
        // token.HostView is set by AddInTokenWrapper.Activate, so the token must already be
        // activated.
        return new AddInControllerWrapper(AddInController.GetAddInController(token.HostView));
    }

    public AddInControllerWrapper()
    {
    }

    public AddInControllerWrapper(AddInController addInController)
    {
        _addInController = addInController;
    }

    public IAppDomain AppDomain
    {
        get
        {
            // An unbound wrapper from the parameterless constructor throws here and in Shutdown.
            if (_addInController == null)
            {
                throw new NullReferenceException();
            }
            return new AppDomainWrapper(_addInController.AppDomain);
        }
    }

    public void Shutdown()
    {
        if (_addInController == null)
        {
            throw new NullReferenceException();
        }

        _addInController.Shutdown();
    }
}
