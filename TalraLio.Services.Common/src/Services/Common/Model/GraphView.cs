using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace TalraLio.Services.Common.Model
{
    /// <summary>
    /// Definition of a GraphView.
    /// </summary>
    [DataContract]
    public class GraphView : IExtensibleDataObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GraphView" /> class.
        /// </summary>
        public GraphView()
        {
            // Holds a List at first, but the property type is IEnumerable. A caller can assign any
            // sequence, including a lazy one, which the serializer enumerates at send time.
            GraphItems = new List<GraphItem>();
        }

        /// <summary>
		/// Gets or sets the graph identifier.
		/// </summary>
		/// <value>
		/// The identifier.
		/// </value>
		[DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the order.
        /// </summary>
        /// <value>
        /// The order.
        /// </value>
        [DataMember]
        public int Order { get; set; }

        /// <summary>
        /// Gets or sets the type of the content.
        /// </summary>
        /// <value>
        /// The type of the content.
        /// </value>
        [DataMember]
        public int ContentType { get; set; }

        /// <summary>
        /// Gets or sets the total.
        /// </summary>
        /// <value>
        /// The total.
        /// </value>
        [DataMember]
        public int Total { get; set; }

        /// <summary>
        /// Gets or sets the graph items.
        /// </summary>
        /// <value>
        /// The graph items.
        /// </value>
        [DataMember]
        public IEnumerable<GraphItem> GraphItems { get; set; }

        /// <summary>
        /// Keeps members from newer senders so they are not lost.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }
    }
}
