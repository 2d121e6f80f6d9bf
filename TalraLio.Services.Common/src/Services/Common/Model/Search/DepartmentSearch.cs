/*
 * Search row for a department: identifier, name and an optional owning company.
 */
using System;

namespace TalraLio.Services.Common.Model.Search
{
    public class DepartmentSearch
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public Guid? CompanyId { get; set; }
    }
}
