/*
 * Turns a task into a display id following a configurable pattern of {Property} or
 * {Property:format} placeholders, by default "{Created:yyMM}-{ReferenceId}". The constructor reads
 * the pattern once and parses it into a map from property name to format. GetTaskId strips braces
 * and colons from the pattern, then replaces each property name with the task's value, read by
 * reflection, formatting dates when a format is given. Any failure is logged and the plain
 * reference id is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using TalraLio.Client.API;
using TalraLio.Client.Common.Configuration;
using Model = TalraLio.Client.API.Model;

namespace TalraLio.Client.Common.Infrastructure.Helpers
{
    public class TaskPropertiesFormatHelper : ITaskPropertiesFormatHelper
    {
        private readonly ILoggerService _logger;
        private readonly string _taskIdFormatString;
        private readonly Dictionary<string, string> _propertiesWithFormat;

        /// <summary>
        /// Lazy match, so "{A}{B}" yields two separate placeholders instead of one spanning both.
        /// </summary>
        private const string Match = @"{.*?}";
        private const string DefaultFormat = "{Created:yyMM}-{ReferenceId}";
        private const string TaskIdFormatSetting = "TaskIdFormatString";

        public TaskPropertiesFormatHelper(IConfigEditor configEditor, ISession session)
        {
            _logger = session.GetService<ILoggerService>();
            _taskIdFormatString = configEditor.GetAppSetting(TaskIdFormatSetting, DefaultFormat);
            _propertiesWithFormat = new Dictionary<string, string>();

            UpdatePropertyDictionary();
        }

        private void UpdatePropertyDictionary()
        {
            Regex rgx = new Regex(Match);
            MatchCollection matches = rgx.Matches(_taskIdFormatString);

            foreach (var match in matches)
            {
                // Braces are removed and the text is split on ':'; only the first two parts are
                // used, and the first occurrence of a property name wins over later duplicates.
                var prop = match.ToString().Replace("{", "").Replace("}", "");
                var propArray = prop.Split(':');
                if (propArray.Length == 1)
                {
                    if (!_propertiesWithFormat.ContainsKey(prop))
                    {
                        _propertiesWithFormat.Add(prop, "");
                    }
                }
                else
                {
                    if (!_propertiesWithFormat.ContainsKey(propArray[0]))
                    {
                        _propertiesWithFormat.Add(propArray[0], propArray[1]);
                    }
                }
            }
        }

        public string GetTaskId(Model.Task task)
        {
            try
            {
                // A reference id of zero yields an empty id without any formatting.
                if (task.ReferenceId == 0)
                {
                    return string.Empty;
                }
                // With delimiters gone, the default pattern becomes "CreatedyyMM-ReferenceId";
                // property names and format strings stay as plain text that the loop replaces.
                var taskIdFormat = _taskIdFormatString.Replace("{", "").Replace("}", "").Replace(":", "");
                PropertyInfo[] properties = task.GetType().GetProperties();
                foreach (KeyValuePair<string, string> pair in _propertiesWithFormat)
                {
                    // Names match properties case-insensitively; an unknown name throws into the
                    // catch, so the reference id is returned.
                    PropertyInfo propertyInfo = properties.FirstOrDefault(x => string.Equals(x.Name, pair.Key, StringComparison.CurrentCultureIgnoreCase));

                    if (propertyInfo == null)
                    {
                        throw new Exception(String.Format("Property specified does not belong to the task. Property: {0}", pair.Key));
                    }

                    var returnType = propertyInfo.PropertyType;

                    // A null property value becomes an empty string.
                    var returnValue = propertyInfo.GetValue(task, null) ?? "";

                    // For a dated property with a format, "Created" is replaced by the formatted
                    // date and the leftover "yyMM" is then removed, giving "<date>-ReferenceId";
                    // ReferenceId 42 then gives "<date>-42". Other properties, or dates without a
                    // format, are replaced by ToString and any format text stays.
                    if (returnType == typeof(DateTime) || returnType == typeof(DateTimeOffset))
                    {
                        if (!string.IsNullOrEmpty(pair.Value) && !string.IsNullOrEmpty(returnValue.ToString()))
                        {
                            DateTime date;
                            if (returnType == typeof(DateTimeOffset))
                            {
                                date = ((DateTimeOffset)returnValue).DateTime;
                            }
                            else
                            {
                                date = (DateTime)returnValue;
                            }
                            // Property names and formats are used as regex patterns, ignoring
                            // case.
                            taskIdFormat = Regex.Replace(taskIdFormat, pair.Key, date.ToString(pair.Value), RegexOptions.IgnoreCase);
                            taskIdFormat = Regex.Replace(taskIdFormat, pair.Value, string.Empty, RegexOptions.IgnoreCase);
                            continue;
                        }
                    }

                    taskIdFormat = Regex.Replace(taskIdFormat, pair.Key, returnValue.ToString(), RegexOptions.IgnoreCase);
                }
                return taskIdFormat;
            }
            catch (Exception ex)
            {
                // Falls back to the bare reference id, so callers always get some text.
                _logger.Error(ex, "Could not generate formatted Task Id as specified. Reference Id will be used");
                return task.ReferenceId.ToString();
            }
        }

    }
}
