/*
 * Carries what is needed to open one attachment: identity, name, path, source, link flag, version
 * and read-only flag.
 */
using System;

namespace TalraLio.Module.Tasks.ViewModel
{
    public class OpenAttachmentRequest
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public Guid SourceId { get; set; }
        public bool IsLink { get; set; }
        public short Version { get; set; }
        public bool IsReadonly { get; set; }
    }
}
