/*
 * Defines audit record shapes that are exchanged through the data contract serializers. Every
 * class carries the same audit envelope: AuditId, Action, ActionById, Active, an
 * EffectiveFrom/EffectiveTo window, a byte-array Timestamp, and AddedAt/UpdatedAt. After the
 * envelope come the columns of one audited entity. The classes hold no logic and share no state,
 * so values arrive only through property setters or deserialization. Only DataMember properties
 * travel on the wire, while ExtensionData keeps elements the receiver does not recognise so they
 * survive a read-then-write round trip. Because no Name or Order is set, element names are the
 * property names and are emitted alphabetically, so declaration order here does not change the
 * format.
 */
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// The attribute has no arguments, so the contract name is the class name and the contract
    /// namespace comes from the CLR namespace. Renaming or moving the class therefore breaks
    /// exchange with peers built against the old shape. IsRequired defaults to false on every
    /// member, so a missing element leaves the default value (0, false, Guid.Empty, null) instead
    /// of raising an error. The serializer also does not run constructors.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditShiftHour : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        /// <summary>
        /// Nothing in this class assigns the id. A value that was never set, or an element missing
        /// from a payload, reads as 0.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        /// <summary>
        /// Action is a plain int rather than an enum, so deserialization accepts and round-trips
        /// any integer without validation.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        /// <summary>
        /// This Guid is not nullable. An absent element therefore yields Guid.Empty, which cannot
        /// be told apart from an explicitly empty id.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        /// <summary>
        /// DateTimeOffset keeps its offset on the wire, so 10:00 +02:00 is read back as 10:00
        /// +02:00, not as 08:00 UTC. Equality still compares instants, so it equals 08:00 +00:00.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        /// <summary>
        /// Nullable, so a null value is written as a nil element and read back as null. An
        /// open-ended window therefore survives serialization.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        /// <summary>
        /// In XML the array is encoded as base64, and a null array is kept null. Nothing here
        /// checks its length or content.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        /// <summary>
        /// AddedAt and UpdatedAt are DateTime, not DateTimeOffset. Only their Kind, not an explicit
        /// offset, decides how they are written: UTC is marked, Unspecified is bare. Mixing Kinds
        /// between the two fields makes comparisons between them unreliable.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public long ShiftHourId {get; set;}
        /// <summary>
        /// A byte, so any value from 0 to 255 is accepted. No range check or mapping to a day
        /// happens in this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte DayOfTheWeek {get; set;}
        /// <summary>
        /// StartTime and EndTime are independent TimeSpans. Nothing here requires EndTime to be
        /// later than StartTime, so a pair such as 22:00 and 06:00 is stored exactly as given.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan StartTime {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.TimeSpan EndTime {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Deleted {get; set;}
        /// <summary>
        /// Non-nullable here, unlike AuditUser.ShiftGroupId. A shift hour record read without this
        /// element carries Guid.Empty rather than null.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ShiftGroupId {get; set;}
        /// <summary>
        /// Not a DataMember. It holds unrecognised elements captured during deserialization and
        /// writes them back on the next serialization. On an instance built in code it stays null,
        /// and nothing extra is written.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Widest audit contract in this set. Its envelope is followed by task, workflow, deadline,
    /// session and grouping columns, all flat with no nested types, so each value maps to one
    /// element.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditTask : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        /// <summary>
        /// Version and Timestamp are separate members. Nothing in this class keeps them in step or
        /// increments either one.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Version {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TaskId {get; set;}
        /// <summary>
        /// String members may be null and are then written as nil elements. Empty and null stay
        /// distinct across a round trip.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string TaskIdentifier {get; set;}
        /// <summary>
        /// CompanyId is nullable while AuthorId, StateId, PriorityId and LocationId are not. Only
        /// the nullable ones can tell "absent" from Guid.Empty.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> CompanyId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Title {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid AuthorId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string AuthorName {get; set;}
        /// <summary>
        /// CreationDate is a DateTime while ClientCreationDate is a DateTimeOffset. To compare
        /// them, first bring both to UTC. For example, 10:00 +02:00 matches a UTC DateTime of
        /// 08:00, but a DateTime with Unspecified Kind carries no zone to convert from.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime CreationDate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset ClientCreationDate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> ClientSentDate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> CompletionDate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> CompletedById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid StateId {get; set;}
        /// <summary>
        /// StateEscalate is not nullable, so a missing value reads as DateTime.MinValue.
        /// PriorityEscalate, two members down, reads as null instead.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime StateEscalate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid PriorityId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> PriorityEscalate {get; set;}
        /// <summary>
        /// A byte, so values are limited to 0–255 and are not interpreted here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte EscalateIndicator {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid LocationId {get; set;}
        /// <summary>
        /// TaskType and Source are raw integers. Unknown values pass through deserialization
        /// unchanged because no enum or range check is involved.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int TaskType {get; set;}
        /// <summary>
        /// Position and Length are unchecked ints. A negative value, or a Length reaching past
        /// whatever Position indexes into, is accepted as is.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Position {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Length {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ClientReference {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string MatterNumber {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentType {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DocumentId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> RequiredBy {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid WorkflowId {get; set;}
        /// <summary>
        /// WorkflowVersion is a separate int from Version. The two are not linked by this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int WorkflowVersion {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid WorkflowStepId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> WorkflowStepIconId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> WorkflowStepDescriptionId {get; set;}
        /// <summary>
        /// Confidential, ConfidentialTitle and ConfidentialSend are independent members. Setting
        /// one does not set or clear the others.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Confidential {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool FileRequired {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> SubmittedById {get; set;}
        /// <summary>
        /// SourceTimezone is an int here, while AuditUser.Timezone is a string. No conversion
        /// between the two forms exists in these classes.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int SourceTimezone {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int ReferenceId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Open {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Source {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Copied {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> CustomDestinationId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ConfidentialTitle {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool ConfidentialSend {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string SessionItemId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> VoiceProfileId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> EffortEstimate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string WorkType {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> StartBy {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AutoGeneratedTitle {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool UseForCorrections {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> ProfilingSourceId {get; set;}
        /// <summary>
        /// Nullable int, so a missing value reads as null. It is not tied to
        /// AuditTaskDeadlineState.DeadlineChangeIndex by anything in this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DeadlineChangeId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid CreatedById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> WorkflowStepOptionId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int WorkDone {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditType {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> FormInstanceId {get; set;}
        /// <summary>
        /// Declared among the data members but carries no DataMember attribute. Its position is
        /// irrelevant because it is never written as an element of its own.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }
        /// <summary>
        /// ParentTaskId and GroupTaskId are nullable Guids. A null leaves the task unrelated, and
        /// nothing here checks that a referenced task exists.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> ParentTaskId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> GroupTaskId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool AutoGeneratedEffortEstimate {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool WorkflowSetByUser {get; set;}
        /// <summary>
        /// A nullable bool has three states. An absent element and an explicit nil both read as
        /// null, distinct from false.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<bool> MergeActioned {get; set;} }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Name/value record keyed by TaskId. Value is a plain string, and this class performs no typed
    /// conversion or format check on it.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditTaskAttribute : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        /// <summary>
        /// Many attribute records may share one TaskId. Nothing here enforces that Name is unique
        /// per task.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TaskId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Deadline history record for a task. Most deadline-related columns are nullable, so a record
    /// can carry any subset of dates and ids.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditTaskDeadlineState : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TaskId {get; set;}
        /// <summary>
        /// DeadlineChangeIndex is a non-nullable int, so a missing element reads as 0. Nothing here
        /// enforces ordering or uniqueness per TaskId.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DeadlineChangeIndex {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid UserId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int DeadlineStateId {get; set;}
        /// <summary>
        /// Nullable ids: null means no action or reason was recorded. This stays distinct from 0,
        /// which is an ordinary integer value.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DeadlineStateActionId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<int> DeadlineChangeReasonId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Comment {get; set;}
        /// <summary>
        /// Date, RequiredBy and DeliveryDate are all nullable DateTimes. Each keeps its own Kind,
        /// and no ordering among them is enforced.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> Date {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> RequiredBy {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTime> DeliveryDate {get; set;}
        /// <summary>
        /// A nullable long, wider than the other numeric ids here. It is carried as given without
        /// interpretation.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<long> Override {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// User audit record. The plain user columns follow the shared envelope, and identity and
    /// grouping fields are nullable where a user may lack them.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditUser : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid UserId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string FirstName {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string LastName {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Initials {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string DisplayName {get; set;}
        /// <summary>
        /// Type and State are raw ints, so any integer round-trips without validation.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Type {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool MobileUser {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int State {get; set;}
        /// <summary>
        /// Locale and Timezone are free-form strings. No culture or zone lookup happens in this
        /// class, so invalid identifiers are stored unchanged.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Locale {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> CompanyId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string JobTitle {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> OfficeId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Version {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Timezone {get; set;}
        /// <summary>
        /// Nullable here, unlike AuditShiftHour.ShiftGroupId, so a user record can carry no group
        /// at all.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> ShiftGroupId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> ExternalId {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Link record between a user and a department. Besides UserId and DepartmentId it has its own
    /// Id, and nothing here prevents two records with the same pair.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditUserDepartment : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid Id {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid UserId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DepartmentId {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Minimal record: the shared envelope plus a ViewId and a SourceId pair.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditView : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ViewId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid SourceId {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// The envelope members are declared in a different order here, with WorkflowId between AuditId
    /// and Active. This does not change the wire format, because members are emitted
    /// alphabetically.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditWorkflow : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid WorkflowId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string ButtonText {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Description {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {get; set;}
        /// <summary>
        /// Nullable, so a workflow without an icon reads as null rather than Guid.Empty.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<global::System.Guid> IconId {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Timestamp is declared last in this class. As with AuditWorkflow, declaration order has no
    /// effect on serialization.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditWorkflowStateType : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid StateTypeId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {get; set;}
        /// <summary>
        /// Colour is stored as a raw int. No conversion to a colour type happens here.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Colour {get; set;}
        /// <summary>
        /// InstanceLimit and MinimumInstances are unchecked ints. Nothing here requires
        /// MinimumInstances to be at most InstanceLimit.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int InstanceLimit {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int MinimumInstances {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool HiddenInClient {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Step record keyed by WorkflowId and StepId. Deleted is a separate flag from the envelope's
    /// Active, and the two are not reconciled here.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditWorkflowStep : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid WorkflowId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid StepId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        /// <summary>
        /// Type is a Guid in this class, while AuditUser.Type is an int. Code handling both records
        /// cannot treat Type uniformly.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid Type {get; set;}
        /// <summary>
        /// This Order property is ordinary data, a nullable short. It is not the DataMember Order
        /// setting and does not affect element ordering.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<short> Order {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid TextIdentifier {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Name {get; set;}
        /// <summary>
        /// Options is a raw int, passed through without interpretation in this class.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Options {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid DestinationId {get; set;}
        /// <summary>
        /// Deleted travels alongside Active and EffectiveTo. None of them is derived from the
        /// others.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Deleted {get; set;}
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
namespace TalraLio.Services.Common.Model.Audit {
    /// <summary>
    /// Property value record identified by WorkflowId, StepId and PropertyId together.
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute()]
    public class AuditWorkflowStepProperty : IAuditModel, System.Runtime.Serialization.IExtensibleDataObject {
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int AuditId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid WorkflowId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid StepId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid PropertyId {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public bool Active {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public int Action {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Guid ActionById {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTimeOffset EffectiveFrom {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.Nullable<System.DateTimeOffset> EffectiveTo {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public byte[] Timestamp {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime AddedAt {get; set;}
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime UpdatedAt {get; set;}
        /// <summary>
        /// The value is a plain string with no typed parsing here. Null and empty remain distinct
        /// across serialization.
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Value {get; set;}
        /// <summary>
        /// Same role as the other ExtensionData members: it preserves unknown elements when a newer
        /// peer sends extra members.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; } }
}
