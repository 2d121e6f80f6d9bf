/*
 * Builds the error notification shown when a portable device operation fails. Title, caption and
 * content are always the same resource strings. Only the MoreInformationText varies: the incoming
 * error text is searched for known error codes, and the first one found picks a resource template,
 * which is then formatted with that code.
 */
using TalraLio.Client.Common.Infrastructure.Interaction.Models;
using TalraLio.Client.Module.Devices.Properties;

namespace TalraLio.Client.Module.Devices.Helpers {
    internal static class DeviceSyncErrorHelper {
        /// <summary>
        /// Codes searched for in the incoming text and inserted into the chosen template.
        /// </summary>
        private static readonly string A1010000E = "A10.10000E";
        private static readonly string A1010010E = "A10.10010E";
        private static readonly string A1010020E = "A10.10020E";
        private static readonly string A1010030E = "A10.10030E";
        private static readonly string A1010040E = "A10.10040E";
        private static readonly string A1010050E = "A10.10050E";
        private static readonly string A1010060E = "A10.10060E";
        private static readonly string A1010070E = "A10.10070E";

        internal static DetailedNotification GetNotification(string oldErrorString) {
            var notification = new DetailedNotification {
                MessageType = MessageType.Error,
                Title = TalraLio.Client.Common.Infrastructure.Properties.Resources.ClientTitle,
                Caption = Resources.PortableDeviceErrorCaption,
                Content = Resources.PortableDeviceErrorContent
            };


            // Codes are tested in this order and the first match wins. For example, "failed:
            // A10.10030E" yields A101030E_MoreInformation formatted with "A10.10030E".
            // oldErrorString must not be null, because Contains is called on it.
            if (oldErrorString.Contains(A1010000E)) {
                notification.MoreInformationText = string.Format(Resources.A101000E_MoreInformation, A1010000E);
            } else if (oldErrorString.Contains(A1010010E)) {
                notification.MoreInformationText = string.Format(Resources.A101010E_MoreInformation, A1010010E);
            } else if (oldErrorString.Contains(A1010020E)) {
                notification.MoreInformationText = string.Format(Resources.A101020E_MoreInformation, A1010020E);
            } else if (oldErrorString.Contains(A1010030E)) {
                notification.MoreInformationText = string.Format(Resources.A101030E_MoreInformation, A1010030E);
            } else if (oldErrorString.Contains(A1010040E)) {
                notification.MoreInformationText = string.Format(Resources.A101040E_MoreInformation, A1010040E);
            } else if (oldErrorString.Contains(A1010060E)) {
                notification.MoreInformationText = string.Format(Resources.A101060E_MoreInformation, A1010060E);
            } else if (oldErrorString.Contains(A1010070E)) {
                notification.MoreInformationText = string.Format(Resources.A101070E_MoreInformation, A1010070E);
            } else {
                notification.MoreInformationText = string.Format(Resources.A101050E_MoreInformation, A1010050E);
            }

            return notification;
        }
    }
}
