/*
 * Describes a status with its Guid, display name and icon path.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class Status
    {
        public Guid Id { get; set; }

        public string DisplayName { get; set; }

        public string IconPath { get; set; }
    }
}
