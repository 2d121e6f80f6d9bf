/*
 * Two data contracts for orders: OrderInfo pairs a source name with a data string, and
 * CompanyOrderDetail carries a company's order details.
 */
using System;
using System.Runtime.Serialization;

namespace TalraLio.Core
{
    [DataContract]
    public class OrderInfo : IExtensibleDataObject
    {
        [DataMember]
        public string SourceName { get; set; }

        [DataMember]
        public string Data { get; set; }

        /// <summary>
        /// Not a data member: because OrderInfo implements IExtensibleDataObject, the serializer
        /// stores members it does not recognise here on read and writes them back on write, so a
        /// round trip keeps them.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }

    [DataContract]
    public class CompanyOrderDetail
    {
        [DataMember]
        public Guid OrderGuid { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public string FirstName { get; set; }

        [DataMember]
        public string LastName { get; set; }

        [DataMember]
        public string CustomerEmail { get; set; }

        [DataMember]
        public string CustomerReference { get; set; }

        [DataMember]
        public int TalraLioUserType { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public int Licenses { get; set; }
    }
}
