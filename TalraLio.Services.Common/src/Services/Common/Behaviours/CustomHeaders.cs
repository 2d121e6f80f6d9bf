/*
 * Holds the header namespace and header names shared by the WCF header code, plus a static
 * registry mapping names to headers. AddHeader files client details under the Client name, and
 * GetHeaders exposes the registry read-only.
 */
using System;
using System.Collections.Generic;
using TalraLio.Services.Common.Model.Headers;

namespace TalraLio.Services.Common.Behaviours
{
    public class CustomHeaders
    {
        public const string Namespace = "http://talralio.com/headers";

        public const string Client = "client";
        public const string ClientTs = "clientTs";
        public const string ServerTs = "serverTs";

        private static readonly Dictionary<string, CustomHeader> Headers = new Dictionary<string, CustomHeader>();

        public static void AddHeader(ClientDetails clientDetails)
        {
            AddHeader(Client, clientDetails);
        }

        private static void AddHeader(string name, CustomHeader header)
        {
            if (header == null)
                throw new ArgumentNullException("name");

            // Indexer assignment replaces any earlier header under the same name, so the registry
            // keeps at most one header per name.
            Headers[name] = header;
        }

        public static IReadOnlyDictionary<string, CustomHeader> GetHeaders()
        {
            return Headers;
        }
    }
}
