namespace TalraLio.Client.AddIns.Attachments.iManage.Common
{
    public sealed class DocumentInfo
    {
        public string Library { get; set; }

        public string ServerAddress { get; set; }

        public string LibraryId { get; set; }

        public long DocumentNumber { get; set; }

        public int Version { get; set; }

        // Additional property to provide client application with easier mapping back to downloaded file
        public string Id { get; set; }

        public string Name { get; set; }

        public string Extension { get; set; }

        public int Size { get; set; }

        public string Iwl { get; set; }

        /// <summary>
        /// Always joins the parts with a dot, so "Report" and "docx" give "Report.docx"; an empty
        /// Extension leaves a trailing dot.
        /// </summary>
        public string NameExt => $"{Name}.{Extension}";
    }
}
