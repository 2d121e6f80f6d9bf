/*
 * Payload for FieldSectionEvent that pairs a form field with a FieldAction; the field stays
 * private, and only its control type is exposed.
 */
using System;
using TalraLio.Client.Forms.Interfaces;
using TalraLio.Client.Forms.Helpers;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class FieldSectionEventArgs
   {
      private readonly IFormField _field;

      public FieldSectionEventArgs(IFormField field, FieldAction fieldAction)
      {
         _field = field;
         FieldAction = fieldAction;
      }

      /// <summary>
      /// Worked out through FieldMapper from the stored field on every read, not cached.
      /// </summary>
      public Type FieldType
      {
         get
         {
            return FieldMapper.GetFieldControlType(_field);
         }
      }

      public FieldAction FieldAction { get; private set; }
   }

   public class FieldSectionEvent : PubSubEvent<FieldSectionEventArgs>
   {
   }
}
