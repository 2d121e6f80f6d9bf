namespace TalraLio.Client.Module.Settings.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalraLio.Client.Module.Settings.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AboutNavContent {
            get {
                return ResourceManager.GetString("AboutNavContent", resourceCulture);
            }
        }
        
        public static string TalraLioApplication {
            get {
                return ResourceManager.GetString("TalraLioApplication", resourceCulture);
            }
        }
        
        public static string CancelButtonText {
            get {
                return ResourceManager.GetString("CancelButtonText", resourceCulture);
            }
        }
        
        public static string DisplayLanguage {
            get {
                return ResourceManager.GetString("DisplayLanguage", resourceCulture);
            }
        }
        
        public static string HCAmbient {
            get {
                return ResourceManager.GetString("HCAmbient", resourceCulture);
            }
        }
        
        public static string HideHubOnMin {
            get {
                return ResourceManager.GetString("HideHubOnMin", resourceCulture);
            }
        }
        
        public static string HubWindow {
            get {
                return ResourceManager.GetString("HubWindow", resourceCulture);
            }
        }
        
        public static string Languages {
            get {
                return ResourceManager.GetString("Languages", resourceCulture);
            }
        }
        
        public static string MinHubOnStart {
            get {
                return ResourceManager.GetString("MinHubOnStart", resourceCulture);
            }
        }
        
        public static string Preferences {
            get {
                return ResourceManager.GetString("Preferences", resourceCulture);
            }
        }
        
        public static string PreferencesNavContent {
            get {
                return ResourceManager.GetString("PreferencesNavContent", resourceCulture);
            }
        }
        
        public static string RestartRequiredCaption {
            get {
                return ResourceManager.GetString("RestartRequiredCaption", resourceCulture);
            }
        }
        
        public static string RestartRequiredContent {
            get {
                return ResourceManager.GetString("RestartRequiredContent", resourceCulture);
            }
        }
        
        public static string SaveButtonText {
            get {
                return ResourceManager.GetString("SaveButtonText", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string SettingsConfirmationCaption {
            get {
                return ResourceManager.GetString("SettingsConfirmationCaption", resourceCulture);
            }
        }
        
        public static string SettingsConfirmationContent {
            get {
                return ResourceManager.GetString("SettingsConfirmationContent", resourceCulture);
            }
        }
        
        public static string SettingsConfirmationTitle {
            get {
                return ResourceManager.GetString("SettingsConfirmationTitle", resourceCulture);
            }
        }
        
        public static string SettingsWindowTitle {
            get {
                return ResourceManager.GetString("SettingsWindowTitle", resourceCulture);
            }
        }
        
        public static string SupportPortal {
            get {
                return ResourceManager.GetString("SupportPortal", resourceCulture);
            }
        }
        
        public static string TechnicalSupport {
            get {
                return ResourceManager.GetString("TechnicalSupport", resourceCulture);
            }
        }
        
        public static string UseHCAmbientAsDefault {
            get {
                return ResourceManager.GetString("UseHCAmbientAsDefault", resourceCulture);
            }
        }
        
        public static string UseWindowsLanguageCaption {
            get {
                return ResourceManager.GetString("UseWindowsLanguageCaption", resourceCulture);
            }
        }
        
        public static string VersionAndCopyright {
            get {
                return ResourceManager.GetString("VersionAndCopyright", resourceCulture);
            }
        }
        
        public static string Visibility {
            get {
                return ResourceManager.GetString("Visibility", resourceCulture);
            }
        }
    }
}
