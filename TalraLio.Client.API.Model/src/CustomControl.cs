/*
 * Describes a custom control located by Url: its name, description, image and icon URLs, fields
 * and settings held as strings, an optional integration Guid, an optional timeout and an array of
 * sandbox options.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class CustomControl
    {
        public Guid Id { get; set; }
        
        public Uri Url { get; set; }
       
        public string Fields { get; set; }
        
        public string Settings { get; set; }

        public Guid? IntegrationId { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public Uri ImageUrl { get; set; }
        public Uri IconUrl
		{
			get; set;
		}
        public int? Timeout { get; set; }
        public string[] SandboxOptions { get; set; }
    }
}
