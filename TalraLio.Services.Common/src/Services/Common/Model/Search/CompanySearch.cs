/*
 * Search row for a company, holding just its identifier and name.
 */
using System;

namespace TalraLio.Services.Common.Model.Search
{
    public class CompanySearch
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
