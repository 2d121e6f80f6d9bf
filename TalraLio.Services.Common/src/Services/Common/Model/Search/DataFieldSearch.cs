/*
 * Search row for a data field: identifier, optional owning company, namespace, a short-typed data
 * type code and a name.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model.Search
{
    [DataContract]
    public class DataFieldSearch
    {
        public Guid Id { get; set; }

        public Guid? CompanyId { get; set; }
        
        public string Namespace { get; set; }

        public short DataType { get; set; }

        public string Name { get; set; }
    }
}
