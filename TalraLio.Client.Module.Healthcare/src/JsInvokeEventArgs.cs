/*
 * Immutable event data that pairs a method name with an optional parameter, which is null when
 * omitted.
 */
using System;

namespace Talralio.Client.Module.Healthcare
{

public class JsInvokeEventArgs : EventArgs
{
    public string MethodName { get; }
    public object Parameter { get; }

    public JsInvokeEventArgs(string methodName, object parameter = null)
    {
        MethodName = methodName;
        Parameter = parameter;
    }
}
}
