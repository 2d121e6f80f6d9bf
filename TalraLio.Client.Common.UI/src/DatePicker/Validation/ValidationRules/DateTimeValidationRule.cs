/*
 * Base for the date rules: it keeps the message a rule reports when it fails, and each subclass
 * supplies its own check in ValidateDateTime.
 */
namespace TalraLio.Client.Common.UI.DatePicker.Validation.ValidationRules
{
    public abstract class DateTimeValidationRule : IDateTimeValidationRule
    {
        private readonly string _validationMessage;

        protected DateTimeValidationRule(string validationMessage)
        {
            _validationMessage = validationMessage;
        }

        public abstract DateValidationResult ValidateDateTime(System.DateTime dateTime);

        public string ValidationMessage => _validationMessage;
    }
}
