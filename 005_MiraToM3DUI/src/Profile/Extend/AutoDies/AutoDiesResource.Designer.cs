namespace MiraTo.M3DUI.Profile.Extend.AutoDies {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AutoDiesResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AutoDiesResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Profile.Extend.AutoDies.AutoDiesResource", typeof(AutoDiesResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message auto dies measure.
        /// </summary>
        public static string MessageAutoDiesMeasure {
            get {
                return ResourceManager.GetString("MessageAutoDiesMeasure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message auto dies measure error.
        /// </summary>
        public static string MessageAutoDiesMeasureError {
            get {
                return ResourceManager.GetString("MessageAutoDiesMeasureError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool tip auto dies.
        /// </summary>
        public static string ToolTipAutoDies {
            get {
                return ResourceManager.GetString("ToolTipAutoDies", resourceCulture);
            }
        }
        
    }
}
