/*
 * One tally with its duration and error flag; Clone's memberwise copy is independent because every
 * field is a value type.
 */
using System;

namespace TalraLio.Client.API.Model
{
    public class FolderCount : ICloneable
    {
        public int Count { get; set; }
        public long Duration { get; set; }
        public bool HasErrors { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
