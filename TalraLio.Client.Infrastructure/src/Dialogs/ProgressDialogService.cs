/*
 * Shows the progress view through the general dialog service, keyed by a relative URI built from
 * the view's full type name. Both methods use a borderless, fixed-size, top-most window kept out
 * of the taskbar; they differ only in modality and placement.
 */
using System;
using TalraLio.Client.Common.Infrastructure.Interaction;
using System.Windows;
namespace TalraLio.Client.Infrastructure.Dialogs
{
    using View;
    public class ProgressDialogService : IProgressDialogService
    {
        /// <summary>
        /// The URI text is the type's full name, so renaming or moving ProgressView changes the key
        /// the dialog service receives.
        /// </summary>
        static readonly Uri ProgressViewUri = new Uri(typeof(ProgressView).FullName, UriKind.Relative);

        readonly IDialogService _dialogService;

        public ProgressDialogService(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        /// <summary>
        /// Leaves IsModal at its default and uses TopCenterAbove placement rather than centring on
        /// the parent.
        /// </summary>
        public void ShowDialog(string title)
        {
            _dialogService.ShowDialog(ProgressViewUri, new DialogServiceProperties
                {
                    Title = title,
                    AllowResize = false,
                    Position = DialogServicePositioning.TopCenterAbove,
                    TopMost = true,
                    ShowInTaskbar = false,
                    Style = WindowStyle.None,
                });
        }

        public void ShowModalDialog(string title)
        {
            _dialogService.ShowDialog(ProgressViewUri, new DialogServiceProperties
                {
                    Title = title,
                    AllowResize = false,
                    IsModal = true,
                    TopMost = true,
                    Position = DialogServicePositioning.CenterParent,
                    ShowInTaskbar = false,
                    Style = WindowStyle.None,
                });
        }
    }
}
