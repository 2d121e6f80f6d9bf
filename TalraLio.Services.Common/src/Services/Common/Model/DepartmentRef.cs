/*
 * Refers to a department by id and name, with its groups, and gives a comparer that matches
 * departments by id alone.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    [DataContract]
    public class DepartmentRef : IExtensibleDataObject
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public List<Group> Groups { get; set; }

        public ExtensionDataObject ExtensionData { get; set; }
    }

    /// <summary>
    /// Treats two references as equal when their Ids match, whatever their names or groups. Two
    /// nulls are equal, and null is unequal to any instance. GetHashCode hashes only Id, in line
    /// with Equals.
    /// </summary>
    public class DepartmentRefEqualityComparer : IEqualityComparer<DepartmentRef>
    {
        public bool Equals(DepartmentRef x, DepartmentRef y)
        {
            return x?.Id == y?.Id;
        }

        public int GetHashCode(DepartmentRef obj)
        {
            return obj.Id.GetHashCode();
        }
    }
}
