using System.Windows;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    /// <summary>
    /// A level on the ThresholdBorder's scale (0 is the lowest; values are compared in order).
    /// </summary>
    public enum Level
    {
        Zero = 0,
        One,
        Two,
        Three,
        Four,
        Five,
        Six,
        Seven,
        Eight,
        Nine,
        Ten
    }

    /// <summary>
    /// Where a value stands against the threshold.
    /// </summary>
    public enum ThresholdState
    {
        Under,
        Equal,
        Over
    }

    public delegate void ThresholdChangedEventHandler(object sender, ThresholdChangedEventArgs e);

    public delegate void ValueChangedEventHandler(object sender, ValueChangedEventArgs e);

    public delegate void ThresholdStateChangedEventHandler(object sender, ThresholdStateChangedEventArgs e);
}
