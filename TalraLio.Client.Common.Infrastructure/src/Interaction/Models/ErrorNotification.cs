/*
 * Error form of the detailed notification that records the user's result and a discard flag, and
 * tells bindings when that flag changes.
 */
using TalraLio.Client.Common.Infrastructure.Interfaces;
using System.ComponentModel;

namespace TalraLio.Client.Common.Infrastructure.Interaction.Models
{
    public class ErrorNotification : DetailedNotification, INotifyPropertyChanged
    {
        /// <summary>
        /// Discarding is allowed by default; the setter raises PropertyChanged only on a real
        /// change, and Result raises none.
        /// </summary>
        private bool _canDiscard = true;
        public bool CanDiscard
        {
            get => _canDiscard;
            set
            {
                if (_canDiscard != value)
                {
                    _canDiscard = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CanDiscard)));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public ErrorNotificationResult Result { get; set; }
    }
}
