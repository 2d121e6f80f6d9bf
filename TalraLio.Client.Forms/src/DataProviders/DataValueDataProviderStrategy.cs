/*
 * Adapts data values from one source into form field options and checks entered values against
 * that source through the session's data value service. The constructor binds the strategy to a
 * source and gets the service once. ConvertRetrievedData maps a single retrieved item.
 * ValidateData asks the service whether a value is allowed, optionally under a parent value from
 * another source.
 */
using System;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Core;
using TalraLio.Client.API;
using TalraLio.Client.API.Model;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.API.Services.Interfaces;
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;

namespace TalraLio.Client.Forms.DataProviders
{
   public partial class DataValueDataProviderStrategy : IDataProviderStrategy<SearchCondition>
   {

      private readonly IDataValueService _dataValueService;

      public event Action<ErrorCode> Error = c => { };

      public DataValueDataProviderStrategy(ISession session, Guid sourceId)
      {
         if(session == null)
            throw new ArgumentNullException("session");
         // An empty source id is rejected here, but the SourceId setter below accepts any value
         // later.
         if(sourceId == Guid.Empty)
            throw new ArgumentException("SourceId should not be empty.", "sourceId");

         SourceId = sourceId;

         _dataValueService = session.GetService<IDataValueService>();
      }

      public Guid SourceId { get; set; }

      public FormFieldOption ConvertRetrievedData(object data)
      {
         if (data == null)
            throw new ArgumentNullException("data");

         var datavalue = data as DataValue;
         if (datavalue == null)
            throw new ArgumentException("data");

         // The data value's text fills FullName, DisplayName and Value alike, and SearchTerm
         // records whatever CurrentSearchCondition held when this call ran.
         return new ClientSearchFieldOption
                   {
                      ClientId = datavalue.Id,
                      FullName = datavalue.Value,
                      DisplayName = datavalue.Value,
                      Value = datavalue.Value,
                      SortOrder = datavalue.Order,                     
                      SearchTerm = CurrentSearchCondition
                   };
      }

      public bool ValidateData(string value, Guid? parentSourceId, string parentValue = "")
      {
         try
         {
            // With no parent source only the value itself is checked; with one, the pair must come
            // back as ParentChildValid.Valid, so any other result counts as invalid, and an
            // ApiException from either call also yields false.
            return parentSourceId == null
               ? _dataValueService.ValidateValue(SourceId, value)
               : _dataValueService.ValidateParentChildValue(parentSourceId.Value, parentValue, SourceId, value) == ParentChildValid.Valid;
         }
         catch(ApiException)
         {
            return false;
         }
      }

      public string CurrentSearchCondition { get; set; }
   }
}
