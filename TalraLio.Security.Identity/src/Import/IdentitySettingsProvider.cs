/*
 * Turns an identity server export XML stream into an IdentitySettingsModel. The XML processor
 * deserializes the stream, the global configuration fills the host, path, signing thumbprint and
 * issuer, and the relying party displayed as "TalraLio" supplies the encryption values and realm.
 */
using System.IO;
using System.Linq;
using System.Text;

namespace TalraLio.Security.Identity.Import
{
	public class IdentitySettingsProvider : IIdentitySettingsProvider
	{
		private readonly IIdentityXmlProcessor _identityXmlProcessor;

		public IdentitySettingsProvider() : this(new IdentityXmlProcessor()) { }
		public IdentitySettingsProvider(IIdentityXmlProcessor identityXmlProcessor)
		{
			_identityXmlProcessor = identityXmlProcessor;
		}

		public IdentitySettingsModel GetIdentitySettingsModel(Stream xmlStream)
		{
			identityExport identityExport;
			// The true flag lets a byte-order mark override UTF-8. Disposing the reader also
			// disposes the caller's stream.
			using (var reader = new StreamReader(xmlStream, Encoding.UTF8, true)) // Close the stream when we are done.
			{
				identityExport = _identityXmlProcessor.GetIdentityXml(reader);
			}

			IdentitySettingsModel model = new IdentitySettingsModel
			{
				PublicHostName = identityExport.globalConfiguration.globalHostName,
				VirtualPath = identityExport.globalConfiguration.virtualPath,
				SigningThumbprint = identityExport.globalConfiguration.keyConfiguration.signingCertThumbprint,
				Issuer = identityExport.globalConfiguration.siteId
			};

			// The display match is exact and case-sensitive, and only the first match is used. If
			// none exists, the encryption fields and Realm stay null.
			identityExportRelyingParty relyingParty = identityExport.replyingParties.FirstOrDefault(x => x.display == "TalraLio");
			if (relyingParty != null)
			{
				model.EncryptionSubjectName = relyingParty.encryptingCert;
				model.EncryptionThumprint = relyingParty.encryptingCertThumbprint;
				model.Realm = relyingParty.realm;
			}

			return model;
		}
	}
}
