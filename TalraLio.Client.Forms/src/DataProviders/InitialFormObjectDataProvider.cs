/*
 * Holds the property names and values of an initial form object as a string dictionary, which
 * starts empty.
 */
using System.Collections.Generic;
using TalraLio.Client.Forms.DataProviders.Interfaces;
using TalraLio.Client.Models.InitialObject;

namespace TalraLio.Client.Forms.DataProviders
{
   public class InitialFormObjectDataProvider:IInitialFormObjectDataProvider
   {
      public InitialFormObjectDataProvider()
      {
         ObjectProperties = new Dictionary<string, string>();
      }
      public Dictionary<string, string> ObjectProperties { get; private set; }

      public void Clear()
      {
         ObjectProperties.Clear();
      }
      public void LoadObjectProperties(IInitialFormObject initialObject)
      {
         // This replaces the dictionary instance rather than filling it, so a reference taken
         // before loading keeps the old contents; Clear, by contrast, empties the current
         // instance.
         ObjectProperties=initialObject.ToDictionary();
      }
   }
}
