/*
 * Wraps an AddInToken and remembers the view returned by the last Activate as HostView.
 * AddInControllerWrapper later uses that view to find the add-in's controller.
 */
using System;
using System.AddIn.Hosting;
using System.Diagnostics.CodeAnalysis;

namespace TalraLio.Client.AddIns.Common.Wrappers;

public interface IAddInToken
{
    T Activate<T>(AddInSecurityLevel trustLevel);
    string Name { get; }
    object HostView { get; }
}

[ExcludeFromCodeCoverage]
public class AddInTokenWrapper : MarshalByRefObject, IAddInToken
{
    private readonly AddInToken _token;

    public AddInTokenWrapper(AddInToken token)
    {
        _token = token;
    }

    public T Activate<T>(AddInSecurityLevel trustLevel)
    {
        var activate = _token.Activate<T>(trustLevel);
        // HostView stays null until activation, and a repeat activation overwrites it.
        HostView = activate;
        return activate;
    }

    public string Name => _token.Name;

    public object HostView { get; set; }

    public override object InitializeLifetimeService()
    {
        // A null lease keeps this object reachable across domains for as long as it is referenced.
        return null;
    }
}
