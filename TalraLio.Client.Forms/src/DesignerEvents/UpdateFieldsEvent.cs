/*
 * Prism event whose payload tells subscribers what changed: an untyped Text value, a string naming
 * the sender, an id and a reorder option.
 */
using System;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Forms.DesignerEvents
{
   public class UpdateFieldsEvent : PubSubEvent<UpdateFieldsEventArgs>
   { }

   public class UpdateFieldsEventArgs
   {
      public UpdateFieldsEventArgs(string raisedFrom, object text, Guid id, ReorderOption reorderOption = ReorderOption.None)
      {
         Text = text;
         RaisedFrom = raisedFrom;
         Id = id;
         ReorderOption = reorderOption;
      }

      public object Text { get; set; }

      public string RaisedFrom { get; set; }

      public Guid Id { get; set; }

      /// <summary>
      /// Get-only and set in the constructor, where it defaults to ReorderOption.None.
      /// </summary>
      public ReorderOption ReorderOption { get; }
   }
}
