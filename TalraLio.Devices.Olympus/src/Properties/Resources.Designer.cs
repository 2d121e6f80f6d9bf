//------------------------------------------------------------------------------
// Strongly-typed access to TalraLio.Devices.Olympus.Properties.Resources (Resources.resx): the texts of
// the Olympus configuration page; the drivers' layouts look their labels up through this type.
//------------------------------------------------------------------------------

namespace TalraLio.Devices.Olympus.Properties {
    using System;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TalraLio.Devices.Olympus.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Disable EOL.
        /// </summary>
        internal static string EOLDisable {
            get {
                return ResourceManager.GetString("EOLDisable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click once for EOL.
        /// </summary>
        internal static string EOL1Click {
            get {
                return ResourceManager.GetString("EOL1Click", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click twice for EOL.
        /// </summary>
        internal static string EOL2Clicks {
            get {
                return ResourceManager.GetString("EOL2Clicks", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Click three times for EOL.
        /// </summary>
        internal static string EOL3Clicks {
            get {
                return ResourceManager.GetString("EOL3Clicks", resourceCulture);
            }
        }
    }
}
