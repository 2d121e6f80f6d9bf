using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Microsoft.Practices.Prism.Mvvm;
using System.Windows.Input;
using TalraLio.Client.Common.Infrastructure.Commands;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Common.Infrastructure.ViewModel
{
    /// <summary>
    /// The data context for the notification windows command list items
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CommandRow : BindableBase
    {
        /// <summary>
        /// Name and Command are stored as given and are not checked for null. CommandParameter
        /// stays null with this form.
        /// </summary>
        public CommandRow(string name, ICommand command)
        {
            Name = name;
            Command = command;
        }

        public CommandRow(string name, ICommand command, object commandParameter) 
            : this (name, command)
        {
            CommandParameter = commandParameter;
        }

        public string Name { get; }

        public ICommand Command { get; }

        public object CommandParameter { get; }
    }

    [ExcludeFromCodeCoverage]
    public class CommandRowMenu : CommandRow
    {
        /// <summary>
        /// Same as the other form, with a null command parameter.
        /// </summary>
        public CommandRowMenu(string name, ICommand command, ObservableCollection<CommandRow> subMenus)
            : this(name, command, null, subMenus) { }

        public CommandRowMenu(string name, ICommand command, object commandParameter, ObservableCollection<CommandRow> subMenus)
            : base(name, command, commandParameter)
        {
            SubMenus = subMenus;
        }

        public ObservableCollection<CommandRow> SubMenus { get; }

        /// <summary>
        /// When the sub-menu items change (they'll already be swapped in the original list) this ensures that 
        /// binding happens again on the edit arrow
        /// </summary>
        public void RefreshSubMenus()
        {
            // A null or empty sub-menu list is left as it is.
            if (SubMenus?.Count > 0)
            {
                // The rows are copied first because Clear empties the list they are re-added to.
                // The same rows return in the same order, with a Reset and then one Add per row,
                // so bindings are evaluated again.
                List<CommandRow> oldSub = SubMenus.ToList();
                SubMenus.Clear();
                oldSub.ForEach(x => SubMenus.Add(x));
            }
        }
    }
}
