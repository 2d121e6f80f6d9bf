/*
 * Tests how form field view models load stored or default values, and how CustomAttributeProvider
 * turns profiling field values into a dictionary. That dictionary is keyed by profiling field name
 * and holds one more entry for the form instance.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.Forms.DataProviders;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Updater;
using TalraLio.Client.Forms.ViewModels;
using Xunit;

namespace TalraLio.Forms.Tests
{
    /// <summary>
    /// Job 4 (profiling fields): the values of a submitted form's profiling fields become the
    /// task's custom attributes, tagged with the form instance.
    /// </summary>
    public class ProfilingAttributeTests
    {
        [Fact]
        public void Profiling_field_values_become_custom_attributes_with_the_form_instance()
        {
            var client = new TextFieldViewModel(new EmptyDataProvider()) { CustomProfilingFieldName = "ClientName" };
            client.CurrentValue = "Acme Ltd";
            var instanceId = Guid.NewGuid();

            var attributes = new CustomAttributeProvider().Generate(new List<IFormField> { client }, instanceId);

            Assert.Equal("Acme Ltd", attributes["ClientName"]);
            // The instance id is stored as text, in Guid's default format, under a fixed key.
            Assert.Equal(instanceId.ToString(), attributes["BHFormInstanceId"]);
        }

        [Fact]
        public void A_number_field_loads_its_stored_value_or_else_its_default()
        {
            var pages = new SingleItemFieldViewModel<int?>(new EmptyDataProvider()) { CustomProfilingFieldName = "Pages" };
            // The handler answers "5" for any property name, and the test expects that text to be
            // parsed into the int? value 5.
            pages.GetPropertyValue += name => "5";
            pages.LoadFieldData();
            // No handler is attached here, so the test expects the default text "3" to be used.
            var copies = new SingleItemFieldViewModel<int?>(new EmptyDataProvider()) { DefaultValue = "3" };
            copies.LoadFieldData();

            Assert.Equal(5, pages.CurrentValue);
            Assert.Equal(3, copies.CurrentValue);
        }

        [Fact]
        public void A_ticked_default_stays_ticked_when_the_defaults_are_applied_again()
        {
            var urgent = new SingleItemFieldViewModel<bool>(new EmptyDataProvider()) { DefaultValue = "1" };

            urgent.SetDefaultIfNecessary(true);
            // Applying the defaults a second time must not turn the value read from "1" back to
            // false.
            urgent.SetDefaultIfNecessary(true);

            Assert.True(urgent.CurrentValue);
        }

        [Fact]
        public void A_date_field_without_a_stored_value_takes_its_default()
        {
            var due = new SingleItemFieldViewModel<DateTime>(new EmptyDataProvider()) { CustomProfilingFieldName = "DueDate", DefaultValue = new DateTime(2024, 3, 5).ToString() };

            // The empty dictionary holds no stored value for DueDate, so the default is expected.
            // That default text comes from DateTime.ToString in the current culture.
            new DateTimeFormFieldValueUpdater().ApplyValue(due, new Dictionary<string, string>());

            Assert.Equal(new DateTime(2024, 3, 5), due.CurrentValue);
        }

        [Fact]
        public void A_form_without_an_instance_id_is_refused()
        {
            // Guid.Empty as the instance id raises ArgumentException, even when there are no
            // fields.
            Assert.Throws<ArgumentException>(() => new CustomAttributeProvider().Generate(new List<IFormField>(), Guid.Empty));
        }
    }
}
