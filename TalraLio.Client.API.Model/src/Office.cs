/*
 * Describes an office with its name, city, state and country, an optional company Guid and an
 * integer Version; CompanyId may be null.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class Office
    {
        public Guid Id { get; set; }

        public Guid? CompanyId { get; set; }

        public string OfficeName { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Country { get; set; }

        public int Version { get; set; }
    }
}
