/*
 * The root carries one global configuration, with the signing certificate thumbprint nested under
 * its keyConfiguration element. It also carries a list of relying parties, each with its realm and
 * encrypting certificate.
 */
using System;
using System.Xml.Serialization;

// The identity server's export document (IdentityServerExport.xsd) as the XmlSerializer reads it in
// IdentityXmlProcessor: only the parts IdentitySettingsProvider reads. Same form and XML namespace as
// the xsd-generated enums in IdentityServerExportEnums.cs.

[Serializable]
[XmlType(AnonymousType = true, Namespace = "http://tempuri.org/IdentityServerExport.xsd")]
[XmlRoot(Namespace = "http://tempuri.org/IdentityServerExport.xsd", IsNullable = false)]
public class identityExport
{
    /// <summary>
    /// With no XmlElement attributes, each property reads the child element of the same name, so
    /// these lowercase names must match the document exactly. An element that is absent leaves its
    /// property null.
    /// </summary>
    public identityExportGlobalConfiguration globalConfiguration { get; set; }

    /// <summary>
    /// XmlArrayItem names only the entries; the wrapping element takes the property's own name,
    /// replyingParties. IsNullable false writes no element for a null entry instead of marking it
    /// nil.
    /// </summary>
    [XmlArrayItem("relyingParty", IsNullable = false)]
    public identityExportRelyingParty[] replyingParties { get; set; }
}

[Serializable]
[XmlType(AnonymousType = true, Namespace = "http://tempuri.org/IdentityServerExport.xsd")]
public class identityExportGlobalConfiguration
{
    public string siteId { get; set; }

    public string globalHostName { get; set; }

    public string virtualPath { get; set; }

    public identityExportGlobalConfigurationKeyConfiguration keyConfiguration { get; set; }
}

[Serializable]
[XmlType(AnonymousType = true, Namespace = "http://tempuri.org/IdentityServerExport.xsd")]
public class identityExportGlobalConfigurationKeyConfiguration
{
    public string signingCertThumbprint { get; set; }
}

[Serializable]
[XmlType(AnonymousType = true, Namespace = "http://tempuri.org/IdentityServerExport.xsd")]
public class identityExportRelyingParty
{
    public string display { get; set; }

    public string realm { get; set; }

    public string encryptingCert { get; set; }

    public string encryptingCertThumbprint { get; set; }
}
