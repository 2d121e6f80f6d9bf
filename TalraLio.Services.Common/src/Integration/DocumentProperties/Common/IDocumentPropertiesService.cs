using System;
using System.Collections.Generic;
using System.ServiceModel;

namespace TalraLio.Integration.DocumentProperties.Common
{
    /// <summary>
    /// Defines a service contract allowing the management of document properties.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Required)]
    public interface IDocumentPropertiesService
    {
        /// <summary>
        /// Adds additional metadata to an existing document
        /// </summary>
        /// <param name="documentGuid">The document to which metadata will be added</param>
        /// <param name="metadata">A collection of metadata key:value pairs in the form of a <see cref="Dictionary{T,U}"/></param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void AddDocumentMetadata(Guid documentGuid, Dictionary<string, string> metadata);

        /// <summary>
        /// Returns a collection of <see cref="DocumentProperty"/> objects.
        /// </summary>
        /// <param name="documentGuid">The document for which to return properties</param>
        /// <returns>A collection of <see cref="DocumentProperty"/> objects.</returns>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        List<DocumentProperty> GetDocumentProperties(Guid documentGuid);

        /// <summary>
        /// Associates a document property with a document.
        /// </summary>
        /// <param name="documentGuid">The document with which to associate the property</param>
        /// <param name="propertyGuid">The property to associate</param>
        /// <param name="propertyValue">The value of the property</param>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        void AddDocumentProperty(Guid documentGuid, Guid propertyGuid, string propertyValue);
        
        /// <summary>
        /// Returns the value of a <see cref="DocumentProperty"/>
        /// </summary>
        /// <param name="documentGuid">The document for which to retrieve the property</param>
        /// <param name="propertyGuid">The property for which to retrieve the value</param>
        /// <returns>The <see cref="DocumentProperty"/> value</returns>
        [OperationContract]
        [FaultContract(typeof(FaultException))]
        string GetDocumentProperty(Guid documentGuid, Guid propertyGuid);
    }
}
