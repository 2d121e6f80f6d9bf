/*
 * Builds the settings panel for a form field. The Add and Create methods turn an IFormField into
 * SettingFields entries, with separate paths for multiple-choice fields, "other" options,
 * client/matter fields and text fields, and they are held in SettingFieldsCollection.
 */
using TalraLio.Client.Forms.Helpers;
using System;
using System.Collections.ObjectModel;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ISettingsViewModelHelper
    {
        ObservableCollection<SettingFields> SettingFieldsCollection { get; set; }
        Guid Id { get; set; }
        void AddFields(IFormField field);

        void AddMultipleChoiceFields(IFormField field);

        void AddOtherOptionField(IFormField field);

        SettingFields CreateSettingsFieldsForMultiChoiceFields(IFormField field);
        SettingFields CreateClientMatterField(IFormField field);
        
        /// <summary>
        /// Unlike the Add methods, this returns the SettingFields it creates.
        /// </summary>
        SettingFields CreateAndReturnSettingsField(IFormField field);
        void CreateTextFields(IFormField field);
        void CreateFieldsData(IFormField field);
    }
}
