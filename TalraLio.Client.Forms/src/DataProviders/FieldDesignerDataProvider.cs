/*
 * Loads a field's values from the designer's form data provider and raises DataReceived with them
 * as FormFieldOption objects sorted by SortOrder. Both RequestData overloads fetch into a list and
 * pass it, from a finally block, to InvokeDataReceived, which builds the options through
 * CreateFormFieldOptions. SourceId must be set first; with an empty id no event is raised.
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
   public class FieldDesignerDataProvider : IFieldDesignerDataProvider
   {
      private readonly IFormDesignerDataProvider _formDataProvider;

      public FieldDesignerDataProvider(IFormDesignerDataProvider formDataProvider)
      {
         if (formDataProvider == null)
            throw new ArgumentNullException("formDataProvider");

         _formDataProvider = formDataProvider;
      }

      public void RequestData()
      {
         if (SourceId == Guid.Empty)
         {
            return;
         }

         var data = new List<DataValue>();
         try
         {
            // If GetValues throws, the finally block still raises DataReceived with the empty
            // list, and the exception then propagates to the caller.
            data = _formDataProvider.GetValues(SourceId).ToList();
         }
         finally
         {
            InvokeDataReceived(data);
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
         finally
         {
            InvokeDataReceived(data);
         }
      }

      /// <summary>
      /// Public, so callers can push any list to subscribers without a service call; nothing
      /// happens when no one has subscribed.
      /// </summary>
      public void InvokeDataReceived(List<DataValue> dataValues)
      {
         if (DataReceived != null)
         {
            DataReceived(
               CreateFormFieldOptions(dataValues)
                  .OrderBy(x => x.SortOrder));
         }
      }

      private IEnumerable<FormFieldOption> CreateFormFieldOptions(List<DataValue> dataValues)
      {
         var model = new List<FormFieldOption>();
         foreach (var dataValue in dataValues)
         {
            // Each option gets a new random Id, so the same data value yields a different option
            // Id on every request.
            model.Add(new FormFieldOption
            {
               Value = dataValue.Id,
               DisplayName = dataValue.Value,
               SortOrder = dataValue.Order,
               Id = Guid.NewGuid(),
            });
         }
         return model.OrderBy(x => x.SortOrder);
      }

      #region IDataProvider Implementation

      public event Action<IEnumerable<FormFieldOption>> DataReceived;

      #endregion

      #region IFieldDataProvider Implementation

      public Guid SourceId { get; set; }

      public bool UseDynamicValues { get; set; }

      /// <summary>
      /// The user argument is ignored.
      /// </summary>
      public void RequestDataForUser(Guid user)
      {
         RequestData();
      }

      #endregion
   }
}
