/*
 * Picks the value updater that matches a form field's concrete view-model type. Each call returns
 * a new updater instance, and the first matching check wins.
 */
using System;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels;

namespace TalraLio.Client.Forms.Updater
{
    public class FormFieldUpdaterProvider : IFormFieldUpdaterProvider
    {
        public IFormFieldValueUpdater GetFormFieldUpdater(IFormField formField)
        {
            if (formField is FieldViewModelBase<decimal>)
            {
                return new DecimalFormFieldValueUpdater();
            }
            if (formField is FieldViewModelBase<bool>)
            {
                return new BoolFormFieldValueUpdater();
            }
            if (formField is FieldViewModelBase<DateTime>)
            {
                return new DateTimeFormFieldValueUpdater();
            }
            // This check comes before the string check. A field that is both a multiple-choice
            // field and a FieldViewModelBase<string> gets the multiple-choice updater.
            if (formField is IMultipleChoiceFormField)
            {
                return new MultipleChoiceFormFieldValueUpdater();
            }
            if (formField is FieldViewModelBase<string>)
            {
                return new StringFormFieldValueUpdater();
            }
            if (formField is FieldViewModelBase<int?>)
            {
                return new NullableIntFormFieldValueUpdater();
            }
            // This throws for null and for any unmatched field type, with no message. Callers must
            // only pass the supported types.
            throw new InvalidOperationException();
        }
    }
}
