/*
 * Keeps a date field's value as text in two forms. LoadFieldData parses the stored value against
 * the supported formats, remembers the zero-padded storage format it came in, and shows the date
 * in the current culture's short date pattern. CustomProfilingFieldValue turns the shown text back
 * into that remembered format, or into yyyy/MM/dd when none was found.
 */
namespace TalraLio.Client.Forms.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using TalraLio.Client.Common.Infrastructure.Forms;

    /// <summary>
    /// View model for a date profiling field
    /// </summary>
    public class DateProfilingViewModel : SingleItemFieldViewModel<string>
    {
        private const string DefaultStorageFormat = "yyyy/MM/dd";
        private static readonly string[] SupportedFormats = { DefaultStorageFormat, "yyyy/M/d", "dd/MM/yyyy", "d/M/yyyy" };
        /// <summary>
        /// Maps each format without leading zeros to its padded form, so a value read as d/M/yyyy
        /// is written back as dd/MM/yyyy.
        /// </summary>
        private static readonly Dictionary<string, string> NoLeadingZerosFormatDictionary = new Dictionary<string, string> { { "yyyy/M/d", DefaultStorageFormat }, { "d/M/yyyy", "dd/MM/yyyy" } };
        private string _initialFormat;

        /// <inheritdoc />
        public DateProfilingViewModel(IDataProvider dataProvider)
            : base(dataProvider)
        {
        }

        /// <inheritdoc />
        public override string CurrentValue
        {
            get => _currentValue;

            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Only a non-empty value marks the field dirty, yet clearing it still flags a
                    // pending change and notifies listeners.
                    _isDirty = true;
                }

                _currentValue = value;
                _hasPendingChanges = true;
                OnPropertyValueChanged(CustomProfilingFieldName, CustomProfilingFieldValue, Id);
            }
        }

        /// <inheritdoc />
        public override string CustomProfilingFieldValue
        {
            get
            {
                if (DateTime.TryParseExact(_currentValue, CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result))
                {
                    // The "/" in these patterns stands for the culture's date separator, so the
                    // fallback uses the invariant culture to keep "/", while a remembered format
                    // follows the current culture.
                    return _initialFormat == null ? result.ToString(DefaultStorageFormat, CultureInfo.InvariantCulture) : result.ToString(_initialFormat);
                }

                // Text that does not match the short date pattern is passed on unchanged, and null
                // becomes an empty string.
                return _currentValue ?? string.Empty;
            }
        }

        /// <inheritdoc />
        public override void LoadFieldData()
        {
            _currentValue = GetInitialValue();
            _initialFormat = null;

            if (!string.IsNullOrEmpty(_currentValue))
            {
                // Formats are tried in order and the first match wins; if none matches, the raw
                // text stays and _initialFormat stays null.
                foreach (var format in SupportedFormats)
                {
                    if (DateTime.TryParseExact(_currentValue, format, CultureInfo.CurrentCulture, DateTimeStyles.None, out var result))
                    {
                        _initialFormat = NoLeadingZerosFormatDictionary.ContainsKey(format) ? NoLeadingZerosFormatDictionary[format] : format;
                        _currentValue = result.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
                        break;
                    }
                }
            }
        }
    }
}
