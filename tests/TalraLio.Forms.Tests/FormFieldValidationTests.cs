/*
 * Checks FormFieldValidator.ValidateFormFields on text field view models. The tests look at its
 * boolean result, the RequiredFieldMissing flag it sets on the ValidationContext, and each field's
 * Error text. A helper builds the fields and hooks PropertyChanged so that an IsFocused change
 * reads the field's IDataErrorInfo indexer, which is how Error gets set in these tests.
 */
using System.Collections.Generic;
using System.ComponentModel;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Validation;
using TalraLio.Client.Forms.ViewModels;
using Xunit;

namespace TalraLio.Forms.Tests
{
    /// <summary>
    /// Job 4 (forms): a form's fields are checked before it is sent. FormFieldValidator asks each
    /// field to revalidate; in the program the field view's binding (ValidatesOnDataErrors on
    /// IsFocused) then reads the field's IDataErrorInfo indexer. The tests stand in for that binding.
    /// </summary>
    public class FormFieldValidationTests
    {
        private static TextFieldViewModel TextField(string name, bool required, string value)
        {
            var field = new TextFieldViewModel(new EmptyDataProvider())
            {
                FieldName = name,
                IsRequired = required
            };
            // A null value leaves CurrentValue as the constructor set it, and the first test
            // treats that untouched value as empty.
            if (value != null)
            {
                field.CurrentValue = value;
            }
            field.PropertyChanged += (s, e) =>
            {
                if (e.PropertyName == nameof(IFormField.IsFocused))
                {
                    // The indexer is read only for its effect on the field. The returned message
                    // is discarded, and the asserts read the field's Error afterwards.
                    var unused = ((IDataErrorInfo)s)[e.PropertyName];
                }
            };
            return field;
        }

        [Fact]
        public void Empty_required_field_fails_the_form_and_marks_a_required_field_missing()
        {
            var title = TextField("Title", required: true, value: null);
            var notes = TextField("Notes", required: false, value: null);
            var context = new ValidationContext(null);

            // The optional Notes field comes first in the list. The result is false because of
            // Title alone, and only Title ends up with an Error, so an optional empty field
            // neither fails the form nor gets a message.
            var valid = new FormFieldValidator().ValidateFormFields(new List<IFormField> { notes, title }, context);

            Assert.False(valid);
            Assert.True(context.RequiredFieldMissing);
            Assert.False(string.IsNullOrEmpty(title.Error));
            Assert.True(string.IsNullOrEmpty(notes.Error));
        }

        [Fact]
        public void Whitespace_only_text_does_not_satisfy_a_required_field()
        {
            // Three spaces count as no value for a required field, so the form fails and
            // RequiredFieldMissing is set, just as with a null value.
            var title = TextField("Title", required: true, value: "   ");
            var context = new ValidationContext(null);

            Assert.False(new FormFieldValidator().ValidateFormFields(new List<IFormField> { title }, context));
            Assert.True(context.RequiredFieldMissing);
        }

        [Fact]
        public void Filled_required_field_passes_and_leaves_the_context_untouched()
        {
            var title = TextField("Title", required: true, value: "Letter to client");
            var context = new ValidationContext(null);

            Assert.True(new FormFieldValidator().ValidateFormFields(new List<IFormField> { title }, context));
            Assert.False(context.RequiredFieldMissing);
            Assert.True(string.IsNullOrEmpty(title.Error));
        }
    }
}
