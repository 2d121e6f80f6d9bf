/*
 * Loads, initialises and shuts down a group of add-ins of one host-view type. InitialiseAddIns
 * rebuilds and searches the add-in store under the executable directory. It activates each token
 * with full trust and registers it with the exception handler. It then initialises the resulting
 * views through the overridable PrepareInitialisation and Initialiser hooks, and wraps each
 * initialised view with the subclass's WrapAddIn. Failures are collected per add-in rather than
 * thrown, so one bad add-in does not stop the rest. ShutdownAddIns closes only the views that were
 * initialised.
 */
using System;
using System.AddIn.Hosting;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.AddIns.Common.Wrappers;
using TalraLio.Client.API;

namespace TalraLio.Client.AddIns.Common;

public interface IAddinHost<TIAddIn>
{
    Task<AddInResult<TIAddIn>> InitialiseAddinsAsync();
    Task ShutdownAddInsAsync();
}

public abstract class AddInHost<TIHostView, TIAddIn> : IAddinHost<TIAddIn>
    where TIHostView : IHostView
{
    private readonly IAddInStore _addInStore;
    private readonly IApplicationInfo _applicationInfo;
    private readonly ILoggerService _logger;
    private readonly IAddInExceptionHandler _addInExceptionHandler;

    /// <summary>
    /// Holds only the views that initialised successfully. These are the views ShutdownAddIns will
    /// close.
    /// </summary>
    private List<TIHostView> _addInsLoaded;

    protected AddInHost(ILoggerService logger) : this(new AddInStoreWrapper(), new ApplicationInfoWrapper(), new AddInExceptionHandler(logger), logger)
    {
    }

    protected AddInHost(IAddInStore addInStore, IApplicationInfo applicationInfo, IAddInExceptionHandler exceptionHandler, ILoggerService logger)
    {
        _addInStore = addInStore;
        _applicationInfo = applicationInfo;
        _logger = logger;
        _addInExceptionHandler = exceptionHandler;

        _addInsLoaded = new List<TIHostView>();
    }


    /// <summary>
    /// This is combined with the executable directory. If it is an absolute path, Path.Combine
    /// returns it unchanged.
    /// </summary>
    protected abstract string AddInsPath { get; }

    public Task<AddInResult<TIAddIn>> InitialiseAddinsAsync()
    {
        // The task is created but not started, so the caller must call Start before awaiting it.
        // The same applies to ShutdownAddInsAsync.
        return new Task<AddInResult<TIAddIn>>(InitialiseAddIns);
    }

    private AddInResult<TIAddIn> InitialiseAddIns()
    {
        var exceptions = new List<Exception>();

        var path = Path.Combine(_applicationInfo.ExecutableDirectory, AddInsPath);
        // The store's cache files under the pipeline root are what FindAddIns reads; they are
        // built here, as no installer builds them.
        foreach (var warning in _addInStore.Rebuild(path))
        {
            _logger.Warn($"Client AddIn store: {warning}");
        }
        var addInTokens = _addInStore.FindAddIns(typeof(TIHostView), path);

        // For example, if three tokens are found and one fails to activate, two views go on to
        // initialisation and one AddInLoadException is collected.
        var addInViews = LoadAddIns(exceptions, addInTokens);
        _addInsLoaded = InitialiseAddInViews(addInViews, exceptions).ToList();
        var addIns = _addInsLoaded.Select(WrapAddIn).ToList();

        AggregateException ex = null;
        // When every add-in loads and initialises, the result carries a null exception.
        if (addInTokens.Count > 0 && exceptions.Count > 0)
        {
            ex = new AggregateException("Failed to load one or more client addIns", exceptions);
        }

        return new AddInResult<TIAddIn>(addIns, ex);
    }

    private List<TIHostView> LoadAddIns(List<Exception> exceptions, List<IAddInToken> addIns)
    {
        var addInViews = new List<TIHostView>();

        foreach (var addInToken in addIns)
        {
            try
            {
                addInViews.Add(addInToken.Activate<TIHostView>(AddInSecurityLevel.FullTrust));

                // Registration comes after Activate because the controller lookup relies on the
                // HostView that activation records. A registration failure lands in the catch
                // below even though the view is already in the list.
                _addInExceptionHandler.RegisterToken(addInToken);

                _logger.Info($"Client AddIn: '{addInToken.Name ?? "Not Specified"}' - Activated");
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Client AddIn: '{addInToken.Name ?? "Not Specified"}' - Activation failed");
                exceptions.Add(new AddInLoadException(addInToken.Name, e));
            }
        }
        return addInViews;
    }

    private IEnumerable<TIHostView> InitialiseAddInViews(List<TIHostView> addInViews, List<Exception> exceptions)
    {
        // This runs once with all activated views before any of them is initialised individually.
        PrepareInitialisation(addInViews);

        var addInsInitialised = new List<TIHostView>();

        foreach (var addInView in addInViews)
        {
            try
            {
                // A view that returns false is neither wrapped nor closed on shutdown.
                if (Initialiser(addInView))
                {
                    addInsInitialised.Add(addInView);
                    _logger.Info($"Client AddIn: '{addInView.Name ?? string.Empty}' has been initialised");
                }
                else
                {
                    _logger.Debug($"Client AddIn: '{addInView.Name ?? string.Empty}' was not initialised as it has not configured");
                }
             
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Failed to initialise Client AddIn: '{addInView.Name ?? "Not Specified"}'");
                exceptions.Add(new AddInLoadException(addInView.Name, e));
            }
        }

        return addInsInitialised;
    }
    

    protected virtual void PrepareInitialisation(List<TIHostView> addInViews)
    {}

    protected virtual bool Initialiser(TIHostView addInView)
    {
        // DefaultThreadCurrentUICulture is null unless the application has set it, so add-ins may
        // receive null.
        addInView.Initialise(CultureInfo.DefaultThreadCurrentUICulture);
        return true;
    }
    

    public Task ShutdownAddInsAsync()
    {
        return new Task(ShutdownAddIns);
    }

    private void ShutdownAddIns()
    {
        // Each Close is guarded separately, so one add-in that fails to close does not stop the
        // others.
        foreach (var addInView in _addInsLoaded)
        {
            try
            {
                addInView.Close();
            }
            catch (Exception e)
            {
                _logger.Error(e, "Failed to close a Client AddIn");
            }
        }
    }

    protected abstract TIAddIn WrapAddIn(TIHostView addinHost);
}

[ExcludeFromCodeCoverage]
public class AddInLoadException : Exception
{
    public string AddInName { get; set; }

    /// <summary>
    /// The message is copied from the inner exception. The name may be null, because the fallback
    /// text is used only in log lines.
    /// </summary>
    public AddInLoadException(string addInName, Exception exception) : base(exception.Message, exception)
    {
        AddInName = addInName;
    }
}
