using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Media.Imaging;

using NetCommon = TalraLio.NetCommon;

namespace TalraLio.Client.Models.Helpers
{
    /// <summary>
    /// Provides access to all status icons.
    /// </summary>
    /// <remarks>
    /// All icons in this class should not be referenced during spec flow tests because
    /// they reference an image from application resources defined only when running from the UI.
    /// </remarks>
    [ExcludeFromCodeCoverage]
    public static class StatusIconProvider
    {
        /// <summary>
        /// Each icon is created on first access and then shared. Access is not synchronised.
        /// </summary>
        private static BitmapImage _inProgressIcon;
        private static BitmapImage _pendingIcon;
        private static BitmapImage _completeIcon;
        private static BitmapImage _statusIcon;

        /// <summary>
        /// Gets the status icon for an in progress dictation status.
        /// </summary>
        public static BitmapImage InProgressIcon => _inProgressIcon ?? (_inProgressIcon = new BitmapImage(GetUri("In-Progress-42x42.png")));

        /// <summary>
        /// Gets the status icon for a pending dictation status.
        /// </summary>
        public static BitmapImage PendingIcon => _pendingIcon ?? (_pendingIcon = new BitmapImage(GetUri("Pending-42x42.png")));

        /// <summary>
        /// Gets the status icon for a complete dictation status.
        /// </summary>
        public static BitmapImage CompleteIcon => _completeIcon ?? (_completeIcon = new BitmapImage(GetUri("Complete-42x42.png")));

        /// <summary>
        /// Gets the status icon for a other workflow step.
        /// </summary>
        public static BitmapImage StatusIcon => _statusIcon ?? (_statusIcon = new BitmapImage(GetUri("Other-Workflow-Step-42x42.png")));

        /// <summary>
        /// Return the image for a status matching a dictation status.
        /// </summary>
        /// <param name="status">The status guid.</param>
        /// <returns>The image.</returns>
        public static BitmapImage GetStatusIcon(Guid status)
        {
            // Only InProgress, Pending and Complete get their own icons. Any other guid, including
            // Guid.Empty, gets the generic step icon.
            if (status == NetCommon.PelriRo.DictationState.InProgress)
            {
                return InProgressIcon;
            }

            if (status == NetCommon.PelriRo.DictationState.Pending)
            {
                return PendingIcon;
            }

            if (status == NetCommon.PelriRo.DictationState.Complete)
            {
                return CompleteIcon;
            }
            return StatusIcon;
        }

        private static Uri GetUri(string filename)
        {
            // This is an absolute pack URI into this assembly's Resources folder. It only resolves
            // when a WPF application is running.
            return new Uri($"pack://application:,,,/TalraLio.Client.Models;component/Resources/{filename}", UriKind.Absolute);
        }
    }
}
