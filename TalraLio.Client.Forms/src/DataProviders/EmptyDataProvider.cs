/*
 * A data provider that does nothing: every request method returns at once and DataReceived is
 * never raised, so a field bound to it never receives any options.
 */
using TalraLio.Client.Common.Infrastructure;
using TalraLio.Client.Common.Infrastructure.FormFieldOptions;
using TalraLio.Client.Common.Infrastructure.Forms;
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Forms.DataProviders
{
   public class EmptyDataProvider : IDataProvider
   {
      public event Action<IEnumerable<FormFieldOption>> DataReceived;
      public void RequestData() { }
      public void RequestDataForUser(Guid userId) { }
      public void RequestData(string parentValue) { }
   }
}
