/*
 * Applies a batch of patch operations to local user settings on an all-or-nothing basis. Every
 * operation is checked first and turned into a deferred setter call, and the calls run only after
 * the whole batch passes. An empty batch, an operation other than Add or Replace, or a value that
 * is not a bool, string, long or double returns an error message and writes nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Module.Tasks.Models;
using TalraLio.Client.API;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Module.Tasks.Writers
{
    /// <summary>
    /// Implements the <see cref="IUserSettingsWriter" /> interface.
    /// </summary>
    internal class UserSettingsWriter : IUserSettingsWriter
    {
        private readonly IUserSettingsService _userSettingsService;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserSettingsWriter" /> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <exception cref="ArgumentNullException">session</exception>
        public UserSettingsWriter(ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            _userSettingsService = session.GetService<IUserSettingsService>();
        }

        /// <summary>
        /// Updates the local settings.
        /// </summary>
        /// <param name="operations">The operations.</param>
        public OperationResultModel UpdateLocalSettings(PatchModel[] operations)
        {
            // Check that the incoming operations are valid
            var result = new OperationResultModel<bool>();
            // Setter calls are collected here while operations are checked. Because they run only
            // after every operation is accepted, a rejected operation later in the array leaves
            // earlier settings untouched.
            var serviceCallers = new List<Action>();

            // An empty array returns an error. A null array makes Any() throw
            // ArgumentNullException.
            if (!operations.Any())
            {
                result.ErrorMessage = "Patch operations were not defined";
                return result;
            }

            foreach (var operation in operations)
            {
                switch (operation.Operation)
                {
                    // Add and Replace share one path, and both end in SetLocalSetting for the
                    // operation's key.
                    case PatchOperationType.Add:
                    case PatchOperationType.Replace:
                        // The type tests run in this order, and pattern matching does not convert
                        // between numeric types. So a boxed 5L matches the long case, while a
                        // boxed int 5 or a float matches none of them and is rejected with "Data
                        // type for value '5' was not recognized".
                        if (operation.Value is bool boolValue)
                        {
                            // foreach gives each iteration a fresh operation variable, and the
                            // pattern variable is also per iteration. This means each deferred
                            // call keeps its own key and value.
                            serviceCallers.Add(() => _userSettingsService.SetLocalSetting(operation.KeyName, boolValue));
                            continue;
                        }

                        if (operation.Value is string textValue)
                        {
                            serviceCallers.Add(() => _userSettingsService.SetLocalSetting(operation.KeyName, textValue));
                            continue;
                        }

                        if (operation.Value is long integerValue)
                        {
                            serviceCallers.Add(() => _userSettingsService.SetLocalSetting(operation.KeyName, integerValue));
                            continue;
                        }

                        if (operation.Value is double numericValue)
                        {
                            serviceCallers.Add(() => _userSettingsService.SetLocalSetting(operation.KeyName, numericValue));
                            continue;
                        }

                        result.ErrorMessage = string.Format("Data type for value '{0}' was not recognized", operation.Value);
                        return result;

                    default:
                        result.ErrorMessage = string.Format("Operation {0} is not supported", operation.Operation);
                        return result;
                }
            }

            // All collected setters run in array order. A setter that throws stops the ones after
            // it.
            serviceCallers.ForEach(x => x());

            // On this path ErrorMessage is never assigned.
            return result;
        }
    }
}
