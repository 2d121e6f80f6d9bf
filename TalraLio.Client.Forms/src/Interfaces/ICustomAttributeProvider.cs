/*
 * Builds a string dictionary from form fields and a form instance Guid.
 */
using System;
using System.Collections.Generic;

namespace TalraLio.Client.Forms.Interfaces
{
    public interface ICustomAttributeProvider
    {
        IDictionary<string, string> Generate(IList<IFormField> formFields, Guid bhFormInstanceId);
    }
}
