/*
 * Loads a field's options from its data source and hands them to DataReceived subscribers, sorted
 * by SortOrder. RequestData may take the values from the optional manager's per-source cache,
 * while the parent-value overload always asks the form data provider. Both build FormFieldOption
 * objects through CreateFormFieldOptions. SourceId must be set before a request, and a failed
 * service call still raises the event, with an empty list.
 */
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.Forms.Helpers;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Interfaces;

namespace TalraLio.Client.Forms.DataProviders
{
   public class FieldDataProvider : IFieldDataProvider
   {
      private readonly IFormDataProvider _formDataProvider;
      private readonly IMultipleChoiceFieldViewModelManager _manager;

      public FieldDataProvider(IFormDataProvider formDataProvider, IMultipleChoiceFieldViewModelManager manager)
      {
         if (formDataProvider == null)
            throw new ArgumentNullException("formDataProvider");

         _formDataProvider = formDataProvider;
         // The manager may be null; RequestData then always reads from the form data provider.
         _manager = manager;
      }

      public void RequestData()
      {
         // With no source set, nothing is fetched and DataReceived is not raised at all, unlike a
         // failed call.
         if (SourceId == Guid.Empty)
         {
            return;
         }

         var data = new List<DataValue>();
         try
         {
            // The cache is used only when a manager exists, dynamic values are off and the cache
            // holds this SourceId; otherwise the service is asked.
            if(_manager != null && !UseDynamicValues && _manager.SourceIDDataValues.ContainsKey(SourceId))
            {
               data = _manager.SourceIDDataValues[SourceId].ToList();
            }
            else
            {
               data = _formDataProvider.GetValues(SourceId).ToList();
            }
            
         }
         catch (API.ApiException) { }

         // If the call threw an ApiException, data is still the empty list, so subscribers receive
         // zero options.
         if (DataReceived != null)
         {
            DataReceived(
               CreateFormFieldOptions(data)
                  .OrderBy(x => x.SortOrder));
         }
      }

      public void RequestData(string parentValue)
      {
         if (SourceId == Guid.Empty)
         {
            return;
         }

         var data = new List<DataValue>();
         try
         {
            data = _formDataProvider.GetValues(SourceId, parentValue).ToList();
         }
         catch (API.ApiException) { }

         if (DataReceived != null)
         {
            DataReceived(
               CreateFormFieldOptions(data)
                  .OrderBy(x => x.SortOrder));
         }
      }

      private static IEnumerable<FormFieldOption> CreateFormFieldOptions(IEnumerable<DataValue> dataValues)
      {
         // Each option's Value is the data value's Id, and its DisplayName is the value's text.
         return dataValues
            .Select(dataValue => new FormFieldOption
            {
               Value = dataValue.Id,
               DisplayName = dataValue.Value,
               SortOrder = dataValue.Order
            }).OrderBy(x => x.SortOrder);
      }

      #region IDataProvider Implementation

      public event Action<IEnumerable<FormFieldOption>> DataReceived;

      #endregion

      #region IFieldDataProvider Implementation

      public Guid SourceId { get; set; }

      public bool UseDynamicValues { get; set; }

      public void RequestDataForUser(Guid userId)
      {
         // The user id is not used; this runs the same request as RequestData().
         RequestData();
      }

      #endregion
   }
}
