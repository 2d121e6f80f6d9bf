/*
 * Records a task's free-text parent and child profiling values as local data values for
 * most-recently-used lists, and stores the requesting author as a local user setting. Saving the
 * parent and child values first looks up the profiling form definition for either free-text
 * control, and does nothing when neither exists. Each saved value gets an order key that shrinks
 * as time advances, so later saves sort ahead of earlier ones when ordered ascending.
 */
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.API.Wrappers;
using static TalraLio.NetCommon.Forms;
using TalraLio.Module.Tasks.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TalraLio.Module.Tasks.Writers
{
    /// <summary>
    /// Implements the <see cref="IMostRecentlyUsedWriter" /> interface.
    /// </summary>
    internal sealed class MostRecentlyUsedWriter : IMostRecentlyUsedWriter
    {
        /// <summary>
        /// The services are fetched from the session once at construction and reused on every call.
        /// </summary>
        private readonly IFormService _formService;
        private readonly IDataValueService _dataValueService;
        private readonly IUserSettingsService _userSettingsService;
        private readonly IDateTimeOffsetWrapper _dateTimeOffsetWrapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="MostRecentlyUsedWriter"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="dateTimeOffsetWrapper">The date time offset wrapper.</param>
        /// <exception cref="System.ArgumentNullException">session
        /// or
        /// dateTimeOffsetWrapper</exception>
        public MostRecentlyUsedWriter(ISession session, IDateTimeOffsetWrapper dateTimeOffsetWrapper)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            _dateTimeOffsetWrapper = dateTimeOffsetWrapper ?? throw new ArgumentNullException(nameof(dateTimeOffsetWrapper));
            _formService = session.GetService<IFormService>();
            _dataValueService = session.GetService<IDataValueService>();
            _userSettingsService = session.GetService<IUserSettingsService>();
        }

        /// <summary>
        /// Saves the client and matter to the MRU feature.
        /// </summary>
        /// <param name="task">The task.</param>
        public void SaveClientAndMatter(Task task)
        {
            if (!HasProfilingFormFreeTextParentOrChild())
            {
                return;
            }

            // Each key is checked on the task on its own, regardless of which of the two controls
            // the form has. A key that is present with a blank value still builds an entry, which
            // is filtered out before saving.
            var freeTextParent = task.CustomAttributes.Any(x => x.Key == "profiling_parentname");
            var freeTextChild = task.CustomAttributes.Any(x => x.Key == "profiling_childname");

            var values = new List<DataValue>();
            if (freeTextParent)
            {
                values.Add(new DataValue
                {
                    Id = task.CustomAttributes["profiling_parentname"],
                    Value = task.CustomAttributes["profiling_parentname"],
                    ParentId = string.Empty,
                    IdType = DataValue.DataValueIdType.String,
                    Local = true,
                    SourceId = Profiling.Sources.FreeTextParentId,
                    Order = GetTimestamp()
                });
            }

            // The child stores the parent's text as its ParentId only when the task also carries a
            // parent value, which links the two entries. Otherwise ParentId is empty.
            if (freeTextChild)
            {
                values.Add(new DataValue
                {
                    Id = task.CustomAttributes["profiling_childname"],
                    Value = task.CustomAttributes["profiling_childname"],
                    ParentId = freeTextParent ? task.CustomAttributes["profiling_parentname"] : string.Empty,
                    IdType = DataValue.DataValueIdType.String,
                    Local = true,
                    SourceId = Profiling.Sources.FreeTextChildId,
                    Order = GetTimestamp()
                });
            }

            // Entries whose text is null, empty or whitespace are dropped. The filtered sequence
            // is passed to SetValues even when nothing is left in it.
            _dataValueService.SetValues(values.Where(x => !string.IsNullOrWhiteSpace(x.Value)));
        }

        /// <summary>
        /// Saves the author to the user settings
        /// </summary>
        /// <param name="requestedById">The identifier of the author.</param>
        public void SaveRequestedBy(Guid requestedById)
        {
            // The Guid is stored in its default hyphenated string form under a fixed key.
            _userSettingsService.SetLocalSetting("PersistedAuthorForSecretary", requestedById.ToString());
        }

        private bool HasProfilingFormFreeTextParentOrChild()
        {
            var profilingForm = _formService.GetFormDefinitionById(Profiling.Id);
            var freeTextClient = FormHelper.GetControlFromForm(profilingForm, Profiling.Sources.FreeTextParentId);
            var freeTextMatter = FormHelper.GetControlFromForm(profilingForm, Profiling.Sources.FreeTextChildId);

            // Either control on its own is enough to proceed.
            return freeTextClient != null || freeTextMatter != null;
        }

        private int GetTimestamp()
        {
            // Subtracting the Unix seconds from int.MaxValue (2147483647) gives a value that falls
            // each second. At 1,700,000,000 seconds the result is 447,483,647, and one second
            // later it is 447,483,646.
            return int.MaxValue - (int)_dateTimeOffsetWrapper.UtcNow.ToUnixTimeSeconds();
        }
    }
}
