/*
 * Prism pub-sub event whose payload offers three settable inputs: a string list, an
 * IOutlookDropArgs value and a list of UrlDropDetails.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using TalraLio.Client.Common.Infrastructure.Helpers;
using Microsoft.Practices.Prism.PubSubEvents;

namespace TalraLio.Client.Common.Infrastructure.Events
{
    [ExcludeFromCodeCoverage]
    public class AttachmentEventArgs
    {
        /// <summary>
        /// Nothing here sets defaults, so any of the three properties may arrive null.
        /// </summary>
        public List<string> DropList { get; set; }

        public IOutlookDropArgs DropFileContents { get; set; }

        public List<UrlDropDetails> UrlDropList { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class AttachmentEvent : PubSubEvent<AttachmentEventArgs>
    {
    }
}
