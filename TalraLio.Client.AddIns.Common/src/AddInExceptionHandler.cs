/*
 * Watches each activated add-in for unhandled exceptions and shuts that add-in down when one
 * occurs. RegisterToken creates a RemoteExceptionHelper inside the add-in's own application domain
 * and hands it this handler. When that domain raises UnhandledException, the helper calls back
 * into OnUnhandledException in the host. The handler then logs the exception, shuts the add-in
 * down through its controller, and raises AddInUnhandledExceptionEvent.
 */
using System;
using System.AddIn.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TalraLio.Client.AddIns.Common.Wrappers;
using TalraLio.Client.API;

namespace TalraLio.Client.AddIns.Common;

public interface IAddInExceptionHandler
{
    void RegisterToken(IAddInToken token);

    event EventHandler<IAddInToken> AddInUnhandledExceptionEvent;
}

public class AddInExceptionHandler : MarshalByRefObject, IAddInExceptionHandler
{
    private readonly ILoggerService _logger;
    private readonly IAddInController _addInController;

    [ExcludeFromCodeCoverage]
    public AddInExceptionHandler(ILoggerService logger) : this(logger, new AddInControllerWrapper(), new AppDomainWrapper())
    {
    }

    public AddInExceptionHandler(ILoggerService loggerService, IAddInController addInController, IAppDomain appDomainWrapper)
    {
        _addInController = addInController;
        _logger = loggerService;
    }

    public void RegisterToken(IAddInToken token)
    {
        // This needs the token's HostView, which AddInTokenWrapper sets only in Activate, so a
        // token must be activated before it is registered here.
        var unwrapped = _addInController.GetAddInController(token);
        // The helper type is loaded from this assembly's file into the add-in's domain. Because
        // the helper is a MarshalByRefObject, the cast applies to a proxy.
        var unwrappedAppDomain = (RemoteExceptionHelper) unwrapped.AppDomain.CreateInstanceFromAndUnwrap(typeof(RemoteExceptionHelper).Assembly.Location, typeof(RemoteExceptionHelper).FullName);
        unwrappedAppDomain.Initialize(this, token);
    }

    public event EventHandler<IAddInToken> AddInUnhandledExceptionEvent;

    public void OnUnhandledException(IAddInToken token, UnhandledExceptionEventArgs args)
    {
        try
        {
            // Exceptions recognised as known framework issues are left alone: no log, no shutdown
            // and no event.
            if (!ExceptionHelper.IsKnownDotNetFrameworkIssue(args.ExceptionObject, _logger))
            {
                _logger.Error($"An unhandled exception occurred from the AddIn: '{token.Name}' the AddIn application domain will be unloaded, See below for details.{Environment.NewLine}{Environment.NewLine}{args.ExceptionObject}");
                // Any failure here or in an event subscriber is caught below and logged as a
                // shutdown failure. It is not rethrown into the add-in's domain.
                _addInController.GetAddInController(token).Shutdown();

                if (AddInUnhandledExceptionEvent != null)
                {
                    AddInUnhandledExceptionEvent.Invoke(this, token);
                }
            }
        }
        catch (Exception e)
        {
            _logger.Error($"Failed to shutdown the AddIn: '{token.Name}' See below for details.{Environment.NewLine}{Environment.NewLine}{e}");
        }
    }

    public override object InitializeLifetimeService()
    {
        // A null lease keeps the remoting proxy held by the add-in's domain alive for as long as
        // that domain lives.
        return null;
    }
}
