/*
 * Describes a task file: its type, path, version, action, owner and source Guids, order, a message
 * id and an optional auxiliary file description.
 */
using TalraLio.Services.Common;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.ServiceModel;
using System.Xml.Serialization;

namespace TalraLio.Client.API.Model
{
    public class TaskFile
    {
        public Guid Id { get; set; }

        public int Type { get; set; }

        public string FilePath { get; set; }

        public short Version { get; set; }

        public int Action { get; set; }

        public Guid OwnerId { get; set; }

        public Guid SourceId { get; set; }

        public int Order { get; set; }

        public string MessageId { get; set; }

        public AuxiliaryFile AuxiliaryFile { get; set;}
    }
}
