/*
 * Holds one string value for a form control container, with ContainerId carrying that container's
 * Guid.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class ControlContainerProperty
    {
        public Guid Id { get; set; }

        public Guid ContainerId { get; set; }

        public string Value { get; set; }
    }
}
