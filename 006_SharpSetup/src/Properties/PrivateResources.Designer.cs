namespace SharpSetup.Properties {
    using System;
    
    
    // Strongly typed access to PrivateResources.resx, in the style of the StronglyTypedResourceBuilder.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class PrivateResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal PrivateResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("SharpSetup.Properties.PrivateResources", typeof(PrivateResources).Assembly);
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
        ///   Looks up a localized string similar to One of the flags {0} and {1} must be given..
        /// </summary>
        internal static string EmptyFlags {
            get {
                return ResourceManager.GetString("EmptyFlags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The flags {0} and {1} cannot be given together..
        /// </summary>
        internal static string ExclusiveFlags {
            get {
                return ResourceManager.GetString("ExclusiveFlags", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid option name &quot;{0}&quot;: only letters and digits are allowed..
        /// </summary>
        internal static string InvalidOptionName {
            get {
                return ResourceManager.GetString("InvalidOptionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to the monitor script that runs the copied setup, waits for it, then deletes the copied folder and itself.
        /// </summary>
        internal static string monitor_vbs {
            get {
                return ResourceManager.GetString("monitor_vbs", resourceCulture);
            }
        }
    }
}
