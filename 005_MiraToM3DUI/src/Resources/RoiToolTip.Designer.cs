namespace MiraTo.M3DUI.Resources {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RoiToolTip {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal RoiToolTip() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Resources.RoiToolTip", typeof(RoiToolTip).Assembly);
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
        ///   Looks up a localized string similar to Rectangle ROI.
        /// </summary>
        internal static string RectangleRoi {
            get {
                return ResourceManager.GetString("RectangleRoi", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Ellipse ROI.
        /// </summary>
        internal static string EllipseRoi {
            get {
                return ResourceManager.GetString("EllipseRoi", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Free ROI.
        /// </summary>
        internal static string FreeRoi {
            get {
                return ResourceManager.GetString("FreeRoi", resourceCulture);
            }
        }
    }
}
