/*
 * Shows a priority on screen and raises PropertyChanged as its fields change.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Imaging;
using TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// A priority as the screens show it.
    /// </summary>
    public interface IPriorityViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Id and Priority are read-only; the display fields are settable.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Takes a whole Priority rather than setting fields one by one.
        /// </summary>
        void Update(Priority priority);

        Priority Priority { get; }

        /// <summary>
        /// The image is a WPF BitmapImage, ready to bind.
        /// </summary>
        BitmapImage Image { get; }

        string Name { get; set; }

        string Caption { get; set; }

        int Colour { get; set; }

        string Description { get; set; }

        string DisplayName { get; set; }

        bool IsHighest { get; set; }

        bool IsDefault { get; set; }

        int Order { get; set; }
    }
}
