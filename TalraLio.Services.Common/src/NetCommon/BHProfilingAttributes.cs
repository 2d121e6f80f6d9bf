/*
 * String keys for profiling attributes, each starting with "profiling_". Because they are const,
 * every assembly that reads them gets its own copy of the values. Changing one therefore needs
 * those callers rebuilt, and data already stored under the old key will stop matching.
 */
namespace TalraLio.NetCommon
{
	public class BHProfilingAttributes
	{
		public const string DocumentType = "profiling_documenttype";

		public const string ParentName = "profiling_parentname";
		/// <summary>
		/// The Id keys put an underscore before "id" and the Name keys do not, so each key must be
		/// copied exactly rather than built from its partner.
		/// </summary>
		public const string ParentId = "profiling_parent_id";

		public const string ChildName = "profiling_childname";
		public const string ChildId = "profiling_child_id";

		public const string Notes = "profiling_notes";
		
		public const string Location = "profiling_location";
		public const string Date = "profiling_datetime";
		public const string OleDate = "profiling_ole_datetime";

		public const string WorkflowGuid = "profiling_workflow_guid";
        public const string PriorityGuid = "profiling_priority_guid";

		public const string AppointmentId = "profiling_appointmentid";

		public const string SessionName = "profiling_talralio_session_name";
		public const string SessionDate = "profiling_talralio_session_date";

        public const string AppointmentTime = "profiling_appointment_time";

        public const string CdsOpaId = "profiling_cds_opa_id";

        public const string StartDate = "profiling_startdate";
	}
}
