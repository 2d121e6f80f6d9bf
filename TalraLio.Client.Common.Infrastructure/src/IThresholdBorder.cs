using System.Windows;
using TalraLio.Client.Common.Infrastructure.Helpers;

namespace TalraLio.Client.Common.Infrastructure
{
    /// <summary>
    /// A border that compares a value with a threshold and raises routed events on changes.
    /// </summary>
    public interface IThresholdBorder
    {
        Level Threshold { get; set; }

        Level Value { get; set; }

        ThresholdState ThresholdState { get; }

        void UpdateThresholdState();

        void RaiseEvent(RoutedEventArgs e);
    }
}
