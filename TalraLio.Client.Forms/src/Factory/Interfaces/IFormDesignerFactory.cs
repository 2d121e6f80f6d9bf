/*
 * Contract for building designer form view models from API forms and for sending them back. The
 * three builder methods return the view model and also return, through an out parameter, the list
 * of form fields they produced. The two sender methods take a converter from FormDesignerViewModel
 * to Form. CheckFormName tests a title against a form Guid.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.ViewModels.DesignerViewModel;

namespace TalraLio.Client.Forms.Factory.Interfaces
{
    public interface IFormDesignerFactory
    {
        IFormDesignerViewModel GenerateDesignerForm(TalraLio.Client.API.Model.Form form, out List<IFormField> formFields);
        IFormDesignerViewModel GenerateTransformedDesignerForm(TalraLio.Client.API.Model.Form form, out List<IFormField> formFields);
        IFormDesignerViewModel CreateForImportNewVersion(System.Guid orginalFormId, TalraLio.Client.API.Model.Form newVersion, out List<IFormField> formFields);
        void SendFormData(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, TalraLio.Client.API.Model.Form> formViewModelConverter);
        void SendNewVersionFormData(IFormDesignerViewModel formViewModel, IViewModelConverter<FormDesignerViewModel, TalraLio.Client.API.Model.Form> formViewModelConverter);
        bool CheckFormName(System.Guid formId, string title);
    }
}
