namespace MiraTo.M3DUI.Profile.Extend.AbrasionLoss {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class AbrasionLossResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal AbrasionLossResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Profile.Extend.AbrasionLoss.AbrasionLossResource", typeof(AbrasionLossResource).Assembly);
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
        ///   Looks up a localized string similar to Result name jaldanix abrasion loss.
        /// </summary>
        public static string ResultNameJaldanixAbrasionLoss {
            get {
                return ResourceManager.GetString("ResultNameJaldanixAbrasionLoss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result name valve abrasion loss.
        /// </summary>
        public static string ResultNameValveAbrasionLoss {
            get {
                return ResourceManager.GetString("ResultNameValveAbrasionLoss", resourceCulture);
            }
        }
        
    }
}
