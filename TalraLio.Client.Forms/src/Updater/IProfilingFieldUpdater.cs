/*
 * Tracks choice fields that depend on a user's profile. Each one is registered with its option
 * type, Update takes a user id, and UpdateComplete is the callback to invoke afterwards.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;

namespace TalraLio.Client.Forms.Updater
{
    public interface IProfilingFieldUpdater
    {
        void RegisterProfilingField<T>(IMultipleChoiceFormField<T> field) where T : FormFieldOption;

        /// <summary>
        /// Fields are held through the non-generic interface, so fields with different option types
        /// fit in one list.
        /// </summary>
        List<IMultipleChoiceFormField> RegisteredFields { get; }

        void Update(Guid userId);

        Action UpdateComplete { get; set; }
    }
}
