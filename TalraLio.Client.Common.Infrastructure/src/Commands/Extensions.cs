/*
 * Extension methods that let code holding a plain ICommand raise CanExecuteChanged on a Prism
 * delegate command. Each checks the runtime type first and throws ArgumentException when it does
 * not match.
 */
using System;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;

namespace TalraLio.Client.Common.Infrastructure.Commands
{
    public static class Extensions
    {
        /// <summary>
        /// T must be the command's exact generic argument; for example, a
        /// DelegateCommand&lt;string&gt; called with T as int fails the type test and throws.
        /// </summary>
        public static void RaiseCanExecuteChanged<T>(this ICommand command)
        {
            if (!(command is DelegateCommand<T>))
            {
                throw new ArgumentException("The command object must be of type DelegateCommand (generic)");
            }

            ((DelegateCommand<T>)command).RaiseCanExecuteChanged();
        }

        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            if (!(command is DelegateCommand))
            {
                throw new ArgumentException("The command object must be of type DelegateCommand");
            }

            ((DelegateCommand)command).RaiseCanExecuteChanged();
        }
    }
}
