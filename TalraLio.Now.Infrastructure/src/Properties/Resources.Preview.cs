namespace TalraLio.Now.Infrastructure.Properties {

    /// <summary>
    ///   The preview error strings TaskErrorLookup reads (Properties\Resources.resx), beside the
    ///   generated ones.
    /// </summary>
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Unable to Preview.
        /// </summary>
        public static string UnableToPreviewTaskCaption {
            get {
                return ResourceManager.GetString("UnableToPreviewTaskCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to This task could not be previewed..
        /// </summary>
        public static string UnableToPreviewTaskDescription {
            get {
                return ResourceManager.GetString("UnableToPreviewTaskDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Triaged tasks cannot be previewed..
        /// </summary>
        public static string TriageUnableToPreviewDescription {
            get {
                return ResourceManager.GetString("TriageUnableToPreviewDescription", resourceCulture);
            }
        }
    }
}
