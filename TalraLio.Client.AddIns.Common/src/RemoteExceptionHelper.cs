/*
 * Runs inside an add-in's application domain, where AddInExceptionHandler creates it. It forwards
 * that domain's unhandled exceptions, tagged with the add-in's token, back to the handler in the
 * host domain.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.AddIns.Common.Wrappers;

namespace TalraLio.Client.AddIns.Common;

[ExcludeFromCodeCoverage]
public class RemoteExceptionHelper : MarshalByRefObject
{
    private IAddInToken _token;
    private AddInExceptionHandler _handler;

    public virtual void Initialize(AddInExceptionHandler handler, IAddInToken token)
    {
        _token = token;
        _handler = handler;

        // AppDomain.CurrentDomain here is the add-in's domain, because this object was
        // instantiated there.
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
    }

    private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
    {
        _handler.OnUnhandledException(_token, args);
    }

    public override object InitializeLifetimeService()
    {
        return null;
    }
}
