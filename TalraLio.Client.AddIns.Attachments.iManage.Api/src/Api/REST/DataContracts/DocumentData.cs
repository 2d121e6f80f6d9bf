/*
 * Maps the JSON object that describes one iManage document or email onto a flat set of properties,
 * each bound to its wire key by a DataMember name. Deserialization fills the object, and other
 * code then reads it; the class holds no logic. Most values, dates included, stay as the raw
 * strings the server sends, so any parsing or formatting is left to the code that reads them.
 * DocumentResponse carries one instance under its "data" key, next to any warnings.
 */
namespace TalraLio.Client.AddIns.Attachments.iManage.Api.REST.DataContracts
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.Serialization;

    /// <summary>
    /// With DataContract on the class, only members marked DataMember are serialized, and it is the
    /// Name, not the C# property name, that must match the server's key; a new property without the
    /// attribute is ignored.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single class", Justification = "Anti-Corruption file for external dependency, do not need to follow style rules.")]
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402:File may only contain a single type", Justification = "Anti-Corruption file for external dependency, do not need to follow style rules.")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules:ElementsMustBeDocumented", "SA1600:ElementsMustBeDocumented", Justification = "Added for TAR for DocuceSign3")]
    [DataContract]
    [SuppressMessage("Self-Documenting code", "SA1600:Elements should be documented.", Justification = "These are data classes only.")]
    [ExcludeFromCodeCoverage]
    internal sealed class DocumentData
    {
        /// <summary>
        /// Access is kept as the server's string and is not mapped to any enum here.
        /// </summary>
        [DataMember(Name = "access")]
        public string access { get; set; }

        /// <summary>
        /// Timestamps such as this one are kept as unparsed text, so deserialization does not
        /// depend on their format, but any caller that parses them does.
        /// </summary>
        [DataMember(Name = "access_time")]
        public string access_time { get; set; }

        [DataMember(Name = "activity_date")]
        public string activity_date { get; set; }

        [DataMember(Name = "arch_req")]
        public string arch_req { get; set; }

        /// <summary>
        /// Several fields come in pairs, a value and a matching _description field such as
        /// author_description, which holds its descriptive text.
        /// </summary>
        [DataMember(Name = "author")]
        public string author { get; set; }

        [DataMember(Name = "author_description")]
        public string author_description { get; set; }

        [DataMember(Name = "checkout_comment")]
        public string checkout_comment { get; set; }

        [DataMember(Name = "checkout_date")]
        public string checkout_date { get; set; }

        [DataMember(Name = "checkout_due_date")]
        public string checkout_due_date { get; set; }

        [DataMember(Name = "checkout_path")]
        public string checkout_path { get; set; }

        /// <summary>
        /// "class" is a C# keyword, so the property takes another name while the DataMember name
        /// keeps the wire key; the property can be renamed freely, but changing the Name breaks the
        /// mapping.
        /// </summary>
        [DataMember(Name = "class")]
        public string ImanageClass { get; set; }

        [DataMember(Name = "class_description")]
        public string class_description { get; set; }

        [DataMember(Name = "comment")]
        public string comment { get; set; }

        [DataMember(Name = "create_date")]
        public string create_date { get; set; }

        /// <summary>
        /// custom1 to custom12 each have a _description partner holding descriptive text for the
        /// value.
        /// </summary>
        [DataMember(Name = "custom1")]
        public string custom1 { get; set; }

        [DataMember(Name = "custom1_description")]
        public string custom1_description { get; set; }

        [DataMember(Name = "custom2")]
        public string custom2 { get; set; }

        [DataMember(Name = "custom2_description")]
        public string custom2_description { get; set; }

        [DataMember(Name = "custom3")]
        public string custom3 { get; set; }

        [DataMember(Name = "custom3_description")]
        public string custom3_description { get; set; }

        [DataMember(Name = "custom4")]
        public string custom4 { get; set; }

        [DataMember(Name = "custom4_description")]
        public string custom4_description { get; set; }

        [DataMember(Name = "custom5")]
        public string custom5 { get; set; }

        [DataMember(Name = "custom5_description")]
        public string custom5_description { get; set; }

        [DataMember(Name = "custom6")]
        public string custom6 { get; set; }

        [DataMember(Name = "custom6_description")]
        public string custom6_description { get; set; }

        [DataMember(Name = "custom7")]
        public string custom7 { get; set; }

        [DataMember(Name = "custom7_description")]
        public string custom7_description { get; set; }

        [DataMember(Name = "custom8")]
        public string custom8 { get; set; }

        [DataMember(Name = "custom8_description")]
        public string custom8_description { get; set; }

        [DataMember(Name = "custom9")]
        public string custom9 { get; set; }

        [DataMember(Name = "custom9_description")]
        public string custom9_description { get; set; }

        [DataMember(Name = "custom10")]
        public string custom10 { get; set; }

        [DataMember(Name = "custom10_description")]
        public string custom10_description { get; set; }

        [DataMember(Name = "custom11")]
        public string custom11 { get; set; }

        [DataMember(Name = "custom11_description")]
        public string custom11_description { get; set; }

        [DataMember(Name = "custom12")]
        public string custom12 { get; set; }

        [DataMember(Name = "custom12_description")]
        public string custom12_description { get; set; }

        /// <summary>
        /// custom13 to custom16 are plain strings with no _description partner.
        /// </summary>
        [DataMember(Name = "custom13")]
        public string custom13 { get; set; }

        [DataMember(Name = "custom14")]
        public string custom14 { get; set; }

        [DataMember(Name = "custom15")]
        public string custom15 { get; set; }

        [DataMember(Name = "custom16")]
        public string custom16 { get; set; }

        /// <summary>
        /// custom17 to custom20 are decimals; if the key is absent the value stays 0, which cannot
        /// be told apart from a real zero.
        /// </summary>
        [DataMember(Name = "custom17")]
        public decimal custom17 { get; set; }

        [DataMember(Name = "custom18")]
        public decimal custom18 { get; set; }

        [DataMember(Name = "custom19")]
        public decimal custom19 { get; set; }

        [DataMember(Name = "custom20")]
        public decimal custom20 { get; set; }

        [DataMember(Name = "custom21")]
        public string custom21 { get; set; }

        [DataMember(Name = "custom22")]
        public string custom22 { get; set; }

        [DataMember(Name = "custom23")]
        public string custom23 { get; set; }

        [DataMember(Name = "custom24")]
        public string custom24 { get; set; }

        /// <summary>
        /// custom25 to custom28 are booleans; an absent key leaves false, the same as a real false.
        /// </summary>
        [DataMember(Name = "custom25")]
        public bool custom25 { get; set; }

        [DataMember(Name = "custom26")]
        public bool custom26 { get; set; }

        [DataMember(Name = "custom27")]
        public bool custom27 { get; set; }

        [DataMember(Name = "custom28")]
        public bool custom28 { get; set; }

        /// <summary>
        /// custom29 to custom31 return to the value and _description pairing.
        /// </summary>
        [DataMember(Name = "custom29")]
        public string custom29 { get; set; }

        [DataMember(Name = "custom29_description")]
        public string custom29_description { get; set; }

        [DataMember(Name = "custom30")]
        public string custom30 { get; set; }

        [DataMember(Name = "custom30_description")]
        public string custom30_description { get; set; }

        [DataMember(Name = "custom31")]
        public string custom31 { get; set; }

        [DataMember(Name = "custom31_description")]
        public string custom31_description { get; set; }

        [DataMember(Name = "database")]
        public string database { get; set; }

        [DataMember(Name = "declared_date")]
        public string declared_date { get; set; }

        [DataMember(Name = "default_security")]
        public string default_security { get; set; }

        /// <summary>
        /// The document number is a long, not an int, so numbers above 2,147,483,647 still fit,
        /// while id below is kept as a string.
        /// </summary>
        [DataMember(Name = "document_number")]
        public long document_number { get; set; }

        [DataMember(Name = "edit_date")]
        public string edit_date { get; set; }

        [DataMember(Name = "edit_profile_date")]
        public string edit_profile_date { get; set; }

        [DataMember(Name = "effective_security")]
        public string effective_security { get; set; }

        [DataMember(Name = "extension")]
        public string extension { get; set; }

        [DataMember(Name = "file_create_date")]
        public string file_create_date { get; set; }

        [DataMember(Name = "file_edit_date")]
        public string file_edit_date { get; set; }

        [DataMember(Name = "id")]
        public string id { get; set; }

        /// <summary>
        /// is_in_use is a flag, and in_use_by with its description says who holds the document;
        /// both come from the server as separate keys.
        /// </summary>
        [DataMember(Name = "is_in_use")]
        public bool is_in_use { get; set; }

        [DataMember(Name = "in_use_by")]
        public string in_use_by { get; set; }

        [DataMember(Name = "in_use_by_description")]
        public string in_use_by_description { get; set; }

        [DataMember(Name = "is_archived")]
        public bool is_archived { get; set; }

        [DataMember(Name = "is_declared")]
        public bool is_declared { get; set; }

        [DataMember(Name = "is_checked_out")]
        public bool is_checked_out { get; set; }

        [DataMember(Name = "is_external")]
        public bool is_external { get; set; }

        [DataMember(Name = "is_external_as_normal")]
        public bool is_external_as_normal { get; set; }

        [DataMember(Name = "is_hipaa")]
        public bool is_hipaa { get; set; }

        /// <summary>
        /// is_latest is a boolean flag, while latest below is a separate string field.
        /// </summary>
        [DataMember(Name = "is_latest")]
        public bool is_latest { get; set; }

        [DataMember(Name = "latest")]
        public string latest { get; set; }

        [DataMember(Name = "is_most_recent_activity")]
        public bool is_most_recent_activity { get; set; }

        [DataMember(Name = "is_related")]
        public bool is_related { get; set; }

        [DataMember(Name = "is_restorable")]
        public bool is_restorable { get; set; }

        [DataMember(Name = "iwl")]
        public string iwl { get; set; }

        [DataMember(Name = "last_user")]
        public string last_user { get; set; }

        [DataMember(Name = "last_user_description")]
        public string last_user_description { get; set; }

        [DataMember(Name = "share_url")]
        public string share_url { get; set; }

        [DataMember(Name = "name")]
        public string name { get; set; }

        /// <summary>
        /// "operator" is a C# keyword, so this property is named ImanageOperator and relies on the
        /// DataMember name for binding.
        /// </summary>
        [DataMember(Name = "operator")]
        public string ImanageOperator { get; set; }

        [DataMember(Name = "operator_description")]
        public string operator_description { get; set; }

        /// <summary>
        /// retain_days, size and version are ints, and each reads as 0 when the server omits its
        /// key.
        /// </summary>
        [DataMember(Name = "retain_days")]
        public int retain_days { get; set; }

        [DataMember(Name = "size")]
        public int size { get; set; }

        [DataMember(Name = "subclass")]
        public string subclass { get; set; }

        [DataMember(Name = "subclass_description")]
        public string subclass_description { get; set; }

        [DataMember(Name = "type")]
        public string type { get; set; }

        [DataMember(Name = "type_description")]
        public string type_description { get; set; }

        [DataMember(Name = "version")]
        public int version { get; set; }

        [DataMember(Name = "workspace_id")]
        public string workspace_id { get; set; }

        [DataMember(Name = "workspace_name")]
        public string workspace_name { get; set; }

        [DataMember(Name = "wstype")]
        public string wstype { get; set; }

        /// <summary>
        /// The fields from bcc to attachments describe email items; on a plain document their keys
        /// may be missing, which leaves the strings null, has_attachment false and
        /// conversation_count 0.
        /// </summary>
        [DataMember(Name = "bcc")]
        public string bcc { get; set; }

        [DataMember(Name = "cc")]
        public string cc { get; set; }

        [DataMember(Name = "conversation_count")]
        public int conversation_count { get; set; }

        [DataMember(Name = "conversation_id")]
        public string conversation_id { get; set; }

        [DataMember(Name = "conversation_name")]
        public string conversation_name { get; set; }

        [DataMember(Name = "from")]
        public string from { get; set; }

        [DataMember(Name = "has_attachment")]
        public bool has_attachment { get; set; }

        [DataMember(Name = "received_date")]
        public string received_date { get; set; }

        [DataMember(Name = "sent_date")]
        public string sent_date { get; set; }

        [DataMember(Name = "subject")]
        public string subject { get; set; }

        [DataMember(Name = "to")]
        public string to { get; set; }

        /// <summary>
        /// The array stays null, not empty, when the key is absent, so callers must check it before
        /// they iterate.
        /// </summary>
        [DataMember(Name = "attachments")]
        public Attachment[] attachments { get; set; }
    }
}
