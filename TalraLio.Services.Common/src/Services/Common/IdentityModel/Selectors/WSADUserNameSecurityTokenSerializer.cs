/*
 * Combines the AD username token serializer with another WCF token serializer, so that one
 * SecurityTokenSerializer handles both. For token reads, writes and capability checks, the AD
 * serializer is asked first. Work goes to it when it accepts the token or XML, and otherwise falls
 * back to the wrapped serializer. All key identifier and key identifier clause operations go
 * straight to the wrapped serializer. The one-argument constructor supplies a new
 * ADUserNameSecurityTokenSerializer.
 */
using System;
using System.IdentityModel.Selectors;
using System.IdentityModel.Tokens;
using System.Xml;
using SecurityTokenSerializer = System.IdentityModel.Selectors.SecurityTokenSerializer;

namespace TalraLio.Services.Common.IdentityModel.Selectors
{
    public class WSADUserNameSecurityTokenSerializer : SecurityTokenSerializer
    {
        /// <summary>
        /// Asked first on every token read, write and capability check.
        /// </summary>
        private readonly ISecurityTokenSerializer _adUserNameSecurityTokenSerializer;
        /// <summary>
        /// Fallback for tokens, and the only handler of key identifiers and their clauses.
        /// </summary>
        private readonly SecurityTokenSerializer _securityTokenSerializer;

        public WSADUserNameSecurityTokenSerializer(SecurityTokenSerializer securityTokenSerializer) :
            this(new ADUserNameSecurityTokenSerializer(), securityTokenSerializer)
        { }

        /// <summary>
        /// Takes the AD serializer as an interface, so another implementation can be passed in.
        /// </summary>
        public WSADUserNameSecurityTokenSerializer(
            ISecurityTokenSerializer adUserNameSecurityTokenSerializer,
            SecurityTokenSerializer securityTokenSerializer)
        {
            _adUserNameSecurityTokenSerializer = adUserNameSecurityTokenSerializer;
            _securityTokenSerializer = securityTokenSerializer;
        }

        protected override bool CanReadTokenCore(XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }
            // The AD check calls IsStartElement, which can move the reader to the next content
            // node. The fallback serializer therefore sees the reader at that node rather than
            // where it started.
            if (_adUserNameSecurityTokenSerializer.CanReadToken(reader))
            {
                return true;
            }
            return _securityTokenSerializer.CanReadToken(reader);
        }

        /// <summary>
        /// Writing key identifier clauses is left entirely to the wrapped serializer.
        /// </summary>
        protected override bool CanWriteKeyIdentifierClauseCore(SecurityKeyIdentifierClause keyIdentifierClause)
        {
            return _securityTokenSerializer.CanWriteKeyIdentifierClause(keyIdentifierClause);
        }

        /// <summary>
        /// Repeats the AD check on the reader. tokenResolver is passed only to the fallback, since
        /// the AD serializer's ReadToken takes none.
        /// </summary>
        protected override SecurityToken ReadTokenCore(XmlReader reader, SecurityTokenResolver tokenResolver)
        {
            if (_adUserNameSecurityTokenSerializer.CanReadToken(reader))
            {
                return _adUserNameSecurityTokenSerializer.ReadToken(reader);
            }
            else
            {
                return _securityTokenSerializer.ReadToken(reader, tokenResolver);
            }
        }


        /// <summary>
        /// True when either serializer accepts the token, with the AD serializer asked first.
        /// </summary>
        protected override bool CanWriteTokenCore(SecurityToken token)
        {
            if (_adUserNameSecurityTokenSerializer.CanWriteToken(token))
            {
                return true;
            }
            return _securityTokenSerializer.CanWriteToken(token);
        }

        /// <summary>
        /// This and the remaining key identifier members delegate unchanged to the wrapped
        /// serializer.
        /// </summary>
        protected override bool CanReadKeyIdentifierCore(XmlReader reader)
        {
            return _securityTokenSerializer.CanReadKeyIdentifier(reader);
        }

        protected override bool CanWriteKeyIdentifierCore(SecurityKeyIdentifier keyIdentifier)
        {
            return _securityTokenSerializer.CanWriteKeyIdentifier(keyIdentifier);
        }

        protected override bool CanReadKeyIdentifierClauseCore(XmlReader reader)
        {
            return _securityTokenSerializer.CanReadKeyIdentifierClause(reader);
        }

        /// <summary>
        /// Null arguments are rejected before either serializer sees them. The AD serializer writes
        /// whenever it can handle the token.
        /// </summary>
        protected override void WriteTokenCore(XmlWriter writer, SecurityToken token)
        {
            if (writer == null)
            {
                throw new ArgumentNullException("writer");
            }
            if (token == null)
            {
                throw new ArgumentNullException("token");
            }
            if (_adUserNameSecurityTokenSerializer.CanWriteToken(token))
            {
                _adUserNameSecurityTokenSerializer.WriteToken(writer, token);
            }
            else
            {
                _securityTokenSerializer.WriteToken(writer, token);
            }
        }

        protected override SecurityKeyIdentifier ReadKeyIdentifierCore(XmlReader reader)
        {
            return _securityTokenSerializer.ReadKeyIdentifier(reader);
        }

        protected override void WriteKeyIdentifierCore(XmlWriter writer, SecurityKeyIdentifier keyIdentifier)
        {
            _securityTokenSerializer.WriteKeyIdentifier(writer, keyIdentifier);
        }

        protected override SecurityKeyIdentifierClause ReadKeyIdentifierClauseCore(XmlReader reader)
        {
            return _securityTokenSerializer.ReadKeyIdentifierClause(reader);
        }

        protected override void WriteKeyIdentifierClauseCore
            (XmlWriter writer, SecurityKeyIdentifierClause keyIdentifierClause)
        {
            _securityTokenSerializer.WriteKeyIdentifierClause(writer, keyIdentifierClause);
        }
    }
}
