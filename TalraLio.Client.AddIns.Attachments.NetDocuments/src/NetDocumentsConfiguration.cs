/*
 * Parses the add-in's JSON configuration into a region and a timeout, and serves region-specific
 * client credentials and document base URLs. The constructor deserializes through the project's
 * JsonSerializer with default settings, so unknown keys are ignored. A missing region throws, and
 * a missing timeout falls back to a default. Each getter switches on the stored region and throws
 * InvalidOperationException for a value with no enum member.
 */
using TalraLio.Client.AddIns.Attachments.NetDocuments.Enums;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Interfaces;
using TalraLio.Client.AddIns.Attachments.NetDocuments.Serialization;
using System;
using System.Runtime.Serialization;

namespace TalraLio.Client.AddIns.Attachments.NetDocuments
{
    internal sealed class NetDocumentsConfiguration : INetDocumentsConfiguration
    {
        /// <summary>
        /// Used when the configuration has no timeout key or sets it to null.
        /// </summary>
        private const int DefaultTimeout = 2;
        private NetDocumentsHost _netDocumentsHost;
        private int _timeout;

        internal NetDocumentsConfiguration(string data)
        {
            var jsonSerializer = new JsonSerializer();
            var model = jsonSerializer.Deserialize<TalraLioConfiguration>(data);

            // The integer is cast straight to the byte-backed enum with no range check. Region 2
            // gives Au, while region 0 or 9 still constructs and fails only later, when a getter
            // throws InvalidOperationException.
            _netDocumentsHost = (NetDocumentsHost)(model.Region ?? throw new ArgumentNullException("Region"));
            // A timeout of 0 is kept as 0; only an absent or null value falls back to
            // DefaultTimeout.
            _timeout = model.Timeout ?? DefaultTimeout;
        }

        /// <summary>
        /// Json.NET honours DataContract and DataMember, so the JSON keys are exactly "region" and
        /// "timeout". The nullable ints let an absent key be told apart from zero.
        /// </summary>
        [DataContract]
        private class TalraLioConfiguration
        {
            [DataMember(Name = "region")]
            public int? Region { get; set; }
            [DataMember(Name = "timeout")]
            public int? Timeout { get; set; }
        }

        public NetDocumentsHost NetDocumentsHost { get; }

        /// <summary>
        /// Each region maps to its own client id, which LogIn passes to the authenticator together
        /// with GetClientSecret.
        /// </summary>
        public string GetClientId()
        {
            switch (_netDocumentsHost)
            {
                case NetDocumentsHost.Eu:
                    return "EU_CLIENT_ID";

                case NetDocumentsHost.Au:
                    return "AU_CLIENT_ID";

                case NetDocumentsHost.Preview:
                    return "PREVIEW_CLIENT_ID";

                case NetDocumentsHost.Vault:
                    return "VAULT_CLIENT_ID";
            }

            throw new InvalidOperationException("NetDocuments host not supported");
        }

        public string GetClientSecret()
        {
            switch (_netDocumentsHost)
            {
                case NetDocumentsHost.Eu:
                    return "EU_CLIENT_SECRET";

                case NetDocumentsHost.Au:
                    return "AU_CLIENT_SECRET";

                case NetDocumentsHost.Vault:
                    return "VAULT_CLIENT_SECRET";

                case NetDocumentsHost.Preview:
                    return "PREVIEW_CLIENT_SECRET";
            }

            throw new InvalidOperationException("NetDocuments host not supported");
        }

        /// <summary>
        /// Each prefix ends in an id= query parameter awaiting a value, so appending a document id
        /// completes the address.
        /// </summary>
        public string GetBaseUrl()
        {
            switch (_netDocumentsHost)
            {
                case NetDocumentsHost.Eu:
                    return "https://eu.netdocuments.com/neWeb2/goId.aspx?id=";

                case NetDocumentsHost.Au:
                    return "https://au.netdocuments.com/neWeb2/goId.aspx?id=";

                case NetDocumentsHost.Preview:
                    return "https://preview.netdocuments.com/neWeb2/goId.aspx?id=";

                case NetDocumentsHost.Vault:
                    return "https://vault.netvoyage.com/neWeb2/goId.aspx?id=";
            }

            throw new InvalidOperationException("NetDocuments host not supported");
        }

        /// <summary>
        /// Comes from the configuration or DefaultTimeout and is handed to the Downloader when
        /// files are fetched.
        /// </summary>
        public int GetTimeout() => _timeout;
    }
}
