/*
 * Binding converter that picks tooltip text for a control tied to one recorder State. The bound
 * RecorderState is the value and that State is the converter parameter. After rejecting a null or
 * wrongly typed input, it asks the tooltip provider for the active text when the current state
 * matches the parameter, and the inactive text otherwise. The parameterless constructor uses
 * TooltipProvider.
 */
using System;
using System.Windows;
using System.Windows.Data;
using TalraLio.Client.Infrastructure.States;
using TalraLio.Client.Module.Recorder.Properties;

namespace TalraLio.Client.Module.Recorder.Converters
{
    internal class StateToTooltipConverter : IValueConverter
    {
        private readonly ITooltipProvider _tooltipProvider;

        public StateToTooltipConverter()
            : this(new TooltipProvider())
        {
        }

        public StateToTooltipConverter(ITooltipProvider tooltipTooltipProvider)
        {
            _tooltipProvider = tooltipTooltipProvider;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var currentState = value as RecorderState;
            // A parameter that is not a boxed State, for example a string, becomes null here and
            // throws below; once past that check, the nullable comparison acts as plain equality.
            var stateToCheck = parameter as State?;

            if (currentState == null)
            {
                throw new InvalidOperationException("The current recorder state that was provided was null or invalid.");
            }

            if (stateToCheck == null)
            {
                throw new InvalidOperationException("The expected state that was provided was null or invalid.");
            }
            
            // Get tooltip for provided state according to whether the value parameter has the 
            // expected state value.
            return currentState.State == stateToCheck ?
                _tooltipProvider.GetActiveTooltip(stateToCheck.Value) :
                _tooltipProvider.GetInactiveTooltip(stateToCheck.Value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
