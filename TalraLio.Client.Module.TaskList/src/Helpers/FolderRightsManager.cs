/*
 * Reports whether the user may receive notifications for other folders, caching the answer from
 * the session's user-right service. When that service signals changed rights, it refreshes the
 * cached value and publishes FolderSubscriptionRightChangedEvent so listeners can react.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Module.TaskList.Events;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.NetCommon;

namespace TalraLio.Client.Module.TaskList.Helpers
{
    public class FolderRightsManager : IFolderRightsManager
    {
        private readonly IUserRightService _userRightService;
        private bool? _canSubscribeNotifications;
        private readonly object _padlock = new object();
        private readonly IEventAggregator _eventAggregator;

        public FolderRightsManager(ISession session, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _userRightService = session.GetService<IUserRightService>();
            _userRightService.RightsModified += UserRightsServiceRightsModified;
        }

        private void UserRightsServiceRightsModified(object sender)
        {
            // prev holds the freshly queried right. The event fires only when it differs from the
            // cached value; if nothing was cached yet, the getter computes the same value and
            // nothing is published.
            bool prev = HasRightToFavoriteFolders();
            if (CanSubscribeToNotifications != prev)
            {
                _canSubscribeNotifications = prev;
                _eventAggregator.GetEvent<FolderSubscriptionRightChangedEvent>().Publish(new FolderSubscriptionRightChangedEventArgs());
            }
        }

        public bool CanSubscribeToNotifications
        {
            get
            {
                // The value is computed on first read and reused until a rights change replaces
                // it.
                if (_canSubscribeNotifications == null)
                {
                    lock (_padlock)
                    {
                        _canSubscribeNotifications = HasRightToFavoriteFolders();
                    }
                }

                return _canSubscribeNotifications.Value;
            }
        }

        private bool HasRightToFavoriteFolders()
        {
            return _userRightService.UserHasRight(PelriRo.UserRights.ReceiveNotificationsForOtherFolders);
        }
    }
}
