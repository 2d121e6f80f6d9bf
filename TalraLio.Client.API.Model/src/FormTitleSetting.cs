/*
 * Describes one ordered part of a form title, made of a prefix, a custom attribute and a suffix,
 * tied to a form instance by InstanceId.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace TalraLio.Client.API.Model
{
    public class FormTitleSetting
    {
        public Guid Id { get; set; }

        public Guid InstanceId { get; set; }

        public int Order { get; set; }

        public string Prefix { get; set; }

        public string CustomAttribute { get; set; }

        public string Suffix { get; set; }
    }
}
