namespace TalraLio.Services.Common.Model.Headers
{
    using System.Runtime.Serialization;
    using System.ServiceModel.Channels;

    /// <summary>
    /// Base class for all other SOAP headers. 
    /// </summary>
    [DataContract]
    public class CustomHeader
    {
    }
}
