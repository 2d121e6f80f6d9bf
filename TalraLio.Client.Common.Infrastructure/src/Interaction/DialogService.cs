using TalraLio.Client.Common.Infrastructure.Interaction.Views;
using DevExpress.Xpf.Core.Native;
using Microsoft.Practices.Prism.Regions;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media.Imaging;

namespace TalraLio.Client.Common.Infrastructure.Interaction
{
    [ExcludeFromCodeCoverage]
    public class DialogService : IDialogService
    {
        private readonly IRegionManager _regionManager;

        public DialogService(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// Shows a dialog with a given source. Default display properties.
        /// The success/cancel state of the dialog is not taken into account.
        /// Use <see cref="ShowResponseDialog"/> if this information is required.
        /// </summary>
        public void ShowDialog(Uri viewUri, DialogServiceProperties properties)
        {
            ShowDialog(viewUri, properties, null);
        }

        /// <summary>
        /// Shows a dialog with a given source. Default display properties.
        /// The success/cancel state of the dialog is not taken into account.
        /// Use <see cref="ShowResponseDialog"/> if this information is required.
        /// </summary>
        public void ShowDialog(Uri viewUri, DialogServiceProperties properties, NavigationParameters parameters)
        {
            ShowResponseDialog(viewUri, properties, parameters);
        }

        /// <summary>
        /// Shows a dialog with a given source. Default display properties.
        /// The value specified for DialogResult indicates whether the dialog box was accepted or
        /// canceled. Set DialogResult to true to accept a dialog box. Set it to false to cancel the dialog box.
        /// </summary>
        public bool ShowResponseDialog(Uri viewUri, DialogServiceProperties properties, NavigationParameters parameters)
        {
            // Returns the dialog result only for modal dialogs; modeless dialogs always return
            // false.
            Window wrapperWindow = new DialogWindow();

            if (!String.IsNullOrWhiteSpace(properties.Title))
            {
                wrapperWindow.Title = properties.Title;
            }
            else
            {
                // Resource reference, so the title follows later changes to the ApplicationName
                // resource.
                wrapperWindow.SetResourceReference(Window.TitleProperty, "ApplicationName");
            }

            // Only attaches a SizeChanged handler; the actual position is set once the window has
            // been measured.
            PositionWindow(properties, wrapperWindow);

            wrapperWindow.ResizeMode = properties.AllowResize ? ResizeMode.CanResizeWithGrip : ResizeMode.NoResize;
            wrapperWindow.Topmost = properties.TopMost;
            wrapperWindow.ShowInTaskbar = properties.ShowInTaskbar;
            wrapperWindow.WindowStyle = properties.Style;
            // Title must not be null here, even when the blank-title fallback above applied. An
            // empty title gives the id "dialogwindow_".
            wrapperWindow.SetValue(System.Windows.Automation.AutomationProperties.AutomationIdProperty, "dialogwindow_" + properties.Title.ToLower());
            wrapperWindow.SizeToContent = SizeToContent.WidthAndHeight;

            if (!String.IsNullOrWhiteSpace(properties.Icon))
            {
                wrapperWindow.Icon = BitmapFrame.Create(new Uri(properties.Icon, UriKind.RelativeOrAbsolute));
            }
            else
            {
                wrapperWindow.SetResourceReference(Window.IconProperty, "ApplicationIcon");
            }

            // Each dialog gets its own scoped region manager, so its ContentRegion does not clash
            // with the same region name in other open dialogs.
            var newRegionManager = _regionManager.CreateRegionManager();
            RegionManager.SetRegionManager(wrapperWindow, newRegionManager);
            // Navigation is requested before showing, and the view appears once the region is
            // created in the window.
            newRegionManager.RequestNavigate(DialogServiceRegionName.ContentRegion, viewUri, parameters);

            if (properties.IsModal)
            {
                // Owner is required for a modal dialog; without a wrapper owner the application
                // main window is used.
                wrapperWindow.Owner = properties.Owner?.Window ?? Application.Current.MainWindow;

                if (properties.ActivateOwner)
                {
                    // Toggling Topmost on and off brings the owner to the front without leaving it
                    // permanently on top.
                    wrapperWindow.Owner.Topmost = true;
                    wrapperWindow.Owner.Topmost = false;
                }

                // A null DialogResult, for example a window closed without setting it, counts as
                // false.
                return wrapperWindow.ShowDialog().GetValueOrDefault();
            }

            wrapperWindow.Show();
            return false;
        }

        private static void PositionWindow(DialogServiceProperties properties, Window wrapperWindow)
        {
            if (properties.Position == DialogServicePositioning.CenterScreen)
            {
                // The handler removes itself on first run, so the position is applied only once
                // and later user resizing does not re-centre.
                SizeChangedEventHandler sizeHandler = null;
                sizeHandler = (o, e) =>
                {
                    wrapperWindow.SizeChanged -= sizeHandler;

                    var workingArea = SystemParameters.WorkArea;
                    // Uses ActualHeight and ActualWidth, which are valid only after layout; hence
                    // the deferral to SizeChanged.
                    wrapperWindow.Top = workingArea.CenterY() - (wrapperWindow.ActualHeight / 2);
                    wrapperWindow.Left = workingArea.CenterX() - (wrapperWindow.ActualWidth / 2);
                };

                wrapperWindow.SizeChanged += sizeHandler;
            }
            else if (properties.Position == DialogServicePositioning.BottomRightScreen)
            {
                SizeChangedEventHandler sizeHandler = null;
                sizeHandler = (o, e) =>
                {
                    wrapperWindow.SizeChanged -= sizeHandler;

                    var workingArea = SystemParameters.WorkArea;

                    var top = workingArea.Bottom - wrapperWindow.ActualHeight;
                    wrapperWindow.Top = top;

                    // account for the task bar
                    if (properties.Style == WindowStyle.None)
                    {
                        // Borderless windows are moved 15 down and bordered ones 10 up. For a work
                        // area bottom of 1040 and height 200, top becomes 855 or 830.
                        top += 15;
                    }
                    else
                    {
                        top -= 10;
                    }

                    wrapperWindow.Top = top;
                    // Keeps a 10-unit gap from the right edge of the work area.
                    wrapperWindow.Left = workingArea.Right - wrapperWindow.ActualWidth - 10;
                };

                wrapperWindow.SizeChanged += sizeHandler;
            }
        }
    }
}
