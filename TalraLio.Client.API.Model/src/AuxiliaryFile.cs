/*
 * Describes an auxiliary file's type, subtype, name, description, import and print flags and
 * timestamps; ClientCreatedAt may be null, while CreatedAt always holds a value.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class AuxiliaryFile
    {
        public int Type { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public bool Imported { get; set; }

        public bool Printed { get; set; }        

        public DateTime? ClientCreatedAt { get; set; }

        public DateTime CreatedAt { get; set; }

        public byte AuxSubType { get; set; }
    }
}
