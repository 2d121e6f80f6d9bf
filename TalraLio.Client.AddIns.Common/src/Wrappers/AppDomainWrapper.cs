/*
 * Wraps an AppDomain so that callers can create remote instances, unload the domain and subscribe
 * to its unhandled exceptions through IAppDomain. An instance built without a domain can only
 * supply CurrentDomain. The guarded members throw NullReferenceException for it.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Common.Wrappers;

public interface IAppDomain
{
    event UnhandledExceptionEventHandler UnhandledException;
    IAppDomain CurrentDomain { get; }
    void Unload();
    object CreateInstanceFromAndUnwrap(string assemblyName, string typeName);
}

[ExcludeFromCodeCoverage]
public class AppDomainWrapper : IAppDomain
{
    private readonly AppDomain _domain;
    private UnhandledExceptionEventHandler _unhandledExceptionHandler;

    public AppDomainWrapper()
    {
    }

    public AppDomainWrapper(AppDomain domain)
    {
        _domain = domain;
    }

    /// <summary>
    /// This returns a new wrapper each time, so equality between two results is not by reference.
    /// </summary>
    public IAppDomain CurrentDomain => new AppDomainWrapper(AppDomain.CurrentDomain);


    public override int GetHashCode()
    {
        if (_domain == null)
        {
            throw new NullReferenceException();
        }
        return _domain.GetHashCode();
    }

    public event UnhandledExceptionEventHandler UnhandledException
    {
        add
        {
            if (_domain == null)
            {
                throw new NullReferenceException();
            }
            // Only one subscriber is held. The domain is hooked to the private
            // OnUnhandledException, which forwards to that stored handler.
            _unhandledExceptionHandler = value;
            _domain.UnhandledException += OnUnhandledException;
        }
        remove
        {
            if (_domain == null)
            {
                throw new NullReferenceException();
            }
            // This clears the stored handler whichever delegate is passed in.
            _unhandledExceptionHandler = null;
            _domain.UnhandledException -= OnUnhandledException;
        }

    }

    public void Unload()
    {
        AppDomain.Unload(_domain);
    }

    public object CreateInstanceFromAndUnwrap(string assemblyName, string typeName)
    {
        return _domain.CreateInstanceFromAndUnwrap(assemblyName, typeName);
    }

    private void OnUnhandledException(object sender, UnhandledExceptionEventArgs unhandledExceptionEventArgs)
    {
        // The sender is rewrapped, so the subscriber receives an IAppDomain rather than the raw
        // AppDomain.
        _unhandledExceptionHandler.Invoke(new AppDomainWrapper((AppDomain)sender), unhandledExceptionEventArgs);
    }

}
