/*
 * Empty event data for script calls that carry no arguments, such as opening a task.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Talralio.Client.Module.Healthcare
{
    [ExcludeFromCodeCoverage]
    public class ScriptedMethodEventArgs : EventArgs
    {
        public ScriptedMethodEventArgs()
        {

        }
    }
}
