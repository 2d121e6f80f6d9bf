/*
 * Shows a view, addressed by URI, in a dialog window with given properties and optional Prism
 * navigation parameters.
 */
using System;
using Microsoft.Practices.Prism.Regions;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    /// <summary>
    /// Shows a view in a dialog window.
    /// </summary>
    public interface IDialogService
    {
        void ShowDialog(Uri viewUri, DialogServiceProperties properties);

        void ShowDialog(Uri viewUri, DialogServiceProperties properties, NavigationParameters parameters);

        /// <summary>
        /// The only overload that returns a result, as a bool.
        /// </summary>
        bool ShowResponseDialog(Uri viewUri, DialogServiceProperties properties, NavigationParameters parameters);
    }
}
