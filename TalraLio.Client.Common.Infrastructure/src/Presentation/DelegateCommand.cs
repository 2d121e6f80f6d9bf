using System;

namespace TalraLio.Client.Common.Infrastructure.Presentation
{
    /// <summary>
    /// The command view models of this client build with a typed parameter: Prism's
    /// DelegateCommand&lt;T&gt; under this namespace, so that a view model that imports only
    /// Presentation (not Microsoft.Practices.Prism.Commands) finds it.
    /// </summary>
    public class DelegateCommand<T> : Microsoft.Practices.Prism.Commands.DelegateCommand<T>
    {
        public DelegateCommand(Action<T> executeMethod)
            : base(executeMethod)
        {
        }

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
            : base(executeMethod, canExecuteMethod)
        {
        }
    }
}
