/*
 * Lightweight reference to a form template that carries only its id and name.
 */
namespace TalraLio.Module.Tasks.Models
{
    using System;

    public class FormTemplateRef
    {
        public Guid Id { get; set; }

        public string Name { get; set; }
    }
}
