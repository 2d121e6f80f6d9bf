/*
 * Abstract base for data models that adds an unmapped Deleted flag and makes each subclass supply
 * its key values through GetKey.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Data.Model
{
    [Serializable]
    public abstract class BaseModel : IModel
    {
        [Required]
        [NotMapped]
        public bool Deleted { get; set; }
        public abstract object[] GetKey();
    }
}
