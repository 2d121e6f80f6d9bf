/*
 * Prism event whose payload names a source and the form fields affected by a visibility condition,
 * plus an optional callback that takes a bool.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.Prism.PubSubEvents;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class VisibilityConditionAffectedEventArgs
   {
      public VisibilityConditionAffectedEventArgs(
         VisibilityConditionAffectedEventSource source,
         IEnumerable<IFormField> fields,
         Action<bool> callback = null)
      {
         Source = source;
         Fields = fields;
         // The callback defaults to null, so a subscriber must check it before invoking; the
         // fields are kept as the same sequence reference that was passed in, not copied.
         Callback = callback;
      }

      public IEnumerable<IFormField> Fields { get; }
      public Action<bool> Callback { get; }
      public VisibilityConditionAffectedEventSource Source { get; }
   }

   public class VisibilityConditionAffectedEvent : PubSubEvent<VisibilityConditionAffectedEventArgs>
   {
   }
}
