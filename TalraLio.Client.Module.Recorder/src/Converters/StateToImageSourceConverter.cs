/*
 * WPF binding converter that turns the bound RecorderState and a State passed as the converter
 * parameter into an image. It rejects a missing or wrongly typed value or parameter. It then
 * builds a new RecorderState carrying the parameter's State, with the current record mode,
 * playback flag and context. It asks the image provider for the active image when the current
 * state equals the parameter, and the inactive image otherwise. The parameterless constructor,
 * which XAML uses, wires in ImageSourceProvider; the other constructor takes any provider.
 */
using System;
using System.Windows;
using System.Windows.Data;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Module.Recorder.Properties;

namespace TalraLio.Client.Module.Recorder.Converters
{
    internal class StateToImageSourceConverter : IValueConverter
    {
        private readonly IImageSourceProvider _imageSourceProvider;

        public StateToImageSourceConverter()
            : this(new ImageSourceProvider())
        {
        }

        public StateToImageSourceConverter(IImageSourceProvider imageSourceProvider)
        {
            _imageSourceProvider = imageSourceProvider;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var currentState = value as RecorderState;
            // The as State? cast gives null for anything that is not a boxed State, such as a
            // string parameter, and the null check below then throws.
            var stateToCheck = parameter as State?;

            if (currentState == null)
            {
                throw new InvalidOperationException("The current recorder state that was provided was null or invalid.");
            }

            if (stateToCheck == null)
            {
                throw new InvalidOperationException("The expected state that was provided was null or invalid.");
            }

            // The provider gets the parameter's state, not the current one, so a Playing button
            // still gets a Playing image while recording is in progress.
            var newState = new RecorderState(
                stateToCheck.Value,
                currentState.RecordMode,
                currentState.PlaybackOnly,
                currentState.Context);

            // Get image for provided state according to whether the value parameter has the 
            // expected state value.
            return currentState.State == stateToCheck.Value ?
                _imageSourceProvider.GetActiveImage(newState) :
                _imageSourceProvider.GetInactiveImage(newState);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
