using System;
using System.Collections.Generic;
using TalraLio.Client.API.Model;
using TalraLio.Client.Forms.Interfaces;

namespace TalraLio.Client.Forms.Factory.Interfaces
{
    /// <summary>
    /// Interface to provide a <c>Factory</c> to generate a <c>IFormViewModel</c> based on a given <c>Guid</c>.
    /// </summary>
    public interface IFormFactory
    {
        /// <summary>
        /// Generates a <c>IFormViewModel</c> for a given <c>Guid</c> based off data retrieved from the <c>Service Layer</c>.
        /// </summary>
        /// <param name="formGuid">The <c>Guid</c> that represents the form to get from the <c>Service Layer</c>.</param>
        /// <param name="retrieveByInstance">Indicates if the form is be retrieved by using the guid as an instance guid</param>
        /// <returns>A <c>IFormViewModel</c> representing the data retrieved from the <c>Service Layer</c> for the given <c>Form</c></returns>
        IFormViewModel GenerateFormById(Guid formGuid, out List<IFormField> formFields, bool isReadonly, bool retrieveByInstance);
    }
}
