namespace MiraTo.M3DUI.Profile.Extend.SyteVex {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class SyteVexResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal SyteVexResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Profile.Extend.SyteVex.SyteVexResource", typeof(SyteVexResource).Assembly);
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
        ///   Looks up a localized string similar to Measurement item name depth.
        /// </summary>
        public static string MeasurementItemNameDepth {
            get {
                return ResourceManager.GetString("MeasurementItemNameDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message average measure.
        /// </summary>
        public static string MessageAverageMeasure {
            get {
                return ResourceManager.GetString("MessageAverageMeasure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message cannnot measure depth.
        /// </summary>
        public static string MessageCannnotMeasureDepth {
            get {
                return ResourceManager.GetString("MessageCannnotMeasureDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message comparison load basis profile.
        /// </summary>
        public static string MessageComparisonLoadBasisProfile {
            get {
                return ResourceManager.GetString("MessageComparisonLoadBasisProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message comparison set basis profile.
        /// </summary>
        public static string MessageComparisonSetBasisProfile {
            get {
                return ResourceManager.GetString("MessageComparisonSetBasisProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message same name registerd.
        /// </summary>
        public static string MessageSameNameRegisterd {
            get {
                return ResourceManager.GetString("MessageSameNameRegisterd", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result name depth.
        /// </summary>
        public static string ResultNameDepth {
            get {
                return ResourceManager.GetString("ResultNameDepth", resourceCulture);
            }
        }
        
    }
}
