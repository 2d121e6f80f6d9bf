using System;
using System.CodeDom.Compiler;
using System.Xml.Serialization;

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(Namespace = "http://tempuri.org/IdentityServerExport.xsd")]
public enum Token
{
    SAML20 = 0,
    SAML11 = 1,
    JWT = 2,
}

[Serializable]
[GeneratedCode("xsd", "4.0.30319.1")]
[XmlType(AnonymousType = true, Namespace = "http://tempuri.org/IdentityServerExport.xsd")]
public enum identityExportProtocolsOpenIDClientFlow
{
    AuthorizationCode = 0,
    Implicit = 1,
}
