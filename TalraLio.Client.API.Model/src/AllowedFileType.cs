/*
 * Holds one permitted file extension under a Guid Id, as a plain property bag with no checks.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class AllowedFileType
    {
        public Guid Id { get; set; }

        public string FileExtension { get; set; }
    }
}
