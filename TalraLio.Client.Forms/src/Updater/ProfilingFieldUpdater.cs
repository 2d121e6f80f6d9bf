/*
 * Tracks registered multiple-choice fields and refreshes their options as one round. Update asks
 * every field to reload for a user, and each field reports back through FieldOptionsUpdated. Once
 * all have reported, the fields get focus and UpdateComplete runs. The status map shared between
 * Update and the event handler exists only during a round and is null otherwise.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.Updater
{
    public class ProfilingFieldUpdater : IProfilingFieldUpdater
    {
        private readonly List<IMultipleChoiceFormField> _registeredFields;
        /// <summary>
        /// Maps each registered field to whether it has reported in the current round; null means
        /// no round is running, and reports are then ignored.
        /// </summary>
        private volatile Dictionary<IMultipleChoiceFormField, bool> _updateStatus;
        private readonly object _updateLock = new object();

        public Action UpdateComplete { get; set; }

        public ProfilingFieldUpdater()
        {
            _registeredFields = new List<IMultipleChoiceFormField>();
        }

        public void RegisterProfilingField<T>(IMultipleChoiceFormField<T> field) where T : FormFieldOption
        {
            if (field == null)
            {
                return;
            }

            // A field is registered and subscribed only once, so registering it again adds no
            // second handler.
            if (!_registeredFields.Contains(field))
            {
                field.FieldOptionsUpdated += OnFieldOptionsUpdated;
                _registeredFields.Add(field);
            }
        }

        public List<IMultipleChoiceFormField> RegisteredFields
        {
            get { return _registeredFields; }
        }

        public void Update(Guid userId)
        {
            // The map is filled with false for every field before any field's Update is called.
            // This way a field that reports back during its own Update call cannot end the round
            // while others are still unmarked.
            _updateStatus = new Dictionary<IMultipleChoiceFormField, bool>();
            SetupUpdateDictionary();
            foreach (IMultipleChoiceFormField field in _registeredFields)
            {
                field.Update(userId);
            }
        }

        private void OnFieldOptionsUpdated<T>(IMultipleChoiceFormField<T> comboBoxUpdated) where T : FormFieldOption
        {
            if (_updateStatus != null)
            {
                bool everythingUpdated = true;
                // Marks the reporting field as done; a field missing from the map is added as
                // done.
                _updateStatus[comboBoxUpdated] = true;
                foreach (KeyValuePair<IMultipleChoiceFormField, bool> field in _updateStatus)
                {
                    if (!field.Value)
                    {
                        everythingUpdated = false;
                    }
                }
                if (everythingUpdated)
                {
                    foreach (IMultipleChoiceFormField field in _registeredFields)
                    {
                        field.SetFocus();
                    }
                    if (UpdateComplete != null)
                    {
                        UpdateComplete();
                    }
                    // Clearing the map ends the round, so later reports are ignored until Update
                    // is called again.
                    _updateStatus = null;
                }
            }
        }

        private void SetupUpdateDictionary()
        {
            foreach (var field in _registeredFields)
            {
                _updateStatus[field] = false;
            }
        }
    }
}
