/*
 * Start-upload reply whose single field is the Guid Id.
 */
using System;

namespace TalraLio.Rest.Client.Files.Models
{
    public class StartUploadResponse
    {
        public Guid Id { get; set; }
    }
}
