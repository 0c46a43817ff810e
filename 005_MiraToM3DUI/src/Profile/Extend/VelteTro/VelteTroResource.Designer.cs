namespace MiraTo.M3DUI.Profile.Extend.VelteTro {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class VelteTroResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal VelteTroResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Profile.Extend.VelteTro.VelteTroResource", typeof(VelteTroResource).Assembly);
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
        ///   Looks up a localized string similar to Measurement item name sphericity.
        /// </summary>
        public static string MeasurementItemNameSphericity {
            get {
                return ResourceManager.GetString("MeasurementItemNameSphericity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message display cursor.
        /// </summary>
        public static string MessageDisplayCursor {
            get {
                return ResourceManager.GetString("MessageDisplayCursor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message measure failed.
        /// </summary>
        public static string MessageMeasureFailed {
            get {
                return ResourceManager.GetString("MessageMeasureFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message measure guide.
        /// </summary>
        public static string MessageMeasureGuide {
            get {
                return ResourceManager.GetString("MessageMeasureGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message sphericity measure first.
        /// </summary>
        public static string MessageSphericityMeasureFirst {
            get {
                return ResourceManager.GetString("MessageSphericityMeasureFirst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message sphericity measure second.
        /// </summary>
        public static string MessageSphericityMeasureSecond {
            get {
                return ResourceManager.GetString("MessageSphericityMeasureSecond", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result name circulality.
        /// </summary>
        public static string ResultNameCirculality {
            get {
                return ResourceManager.GetString("ResultNameCirculality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result name sphericity.
        /// </summary>
        public static string ResultNameSphericity {
            get {
                return ResourceManager.GetString("ResultNameSphericity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tool tip.
        /// </summary>
        public static string ToolTip {
            get {
                return ResourceManager.GetString("ToolTip", resourceCulture);
            }
        }
        
    }
}
