namespace MiraTo.M3DUI.Profile.Extend.ValnoTec {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ValnoTecResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ValnoTecResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Profile.Extend.ValnoTec.ValnoTecResource", typeof(ValnoTecResource).Assembly);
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
        ///   Looks up a localized string similar to Fail abrasion loss measurement.
        /// </summary>
        public static string FailAbrasionLossMeasurement {
            get {
                return ResourceManager.GetString("FailAbrasionLossMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid vsi origin size.
        /// </summary>
        public static string InvalidVsiOriginSize {
            get {
                return ResourceManager.GetString("InvalidVsiOriginSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid vsi slope.
        /// </summary>
        public static string InvalidVsiSlope {
            get {
                return ResourceManager.GetString("InvalidVsiSlope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid vsi slope angle.
        /// </summary>
        public static string InvalidVsiSlopeAngle {
            get {
                return ResourceManager.GetString("InvalidVsiSlopeAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name abrasion.
        /// </summary>
        public static string MeasurementItemNameAbrasion {
            get {
                return ResourceManager.GetString("MeasurementItemNameAbrasion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name abrasion loss1.
        /// </summary>
        public static string MeasurementItemNameAbrasionLoss1 {
            get {
                return ResourceManager.GetString("MeasurementItemNameAbrasionLoss1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name abrasion loss2.
        /// </summary>
        public static string MeasurementItemNameAbrasionLoss2 {
            get {
                return ResourceManager.GetString("MeasurementItemNameAbrasionLoss2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name abrasion loss3.
        /// </summary>
        public static string MeasurementItemNameAbrasionLoss3 {
            get {
                return ResourceManager.GetString("MeasurementItemNameAbrasionLoss3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name abrasion loss average.
        /// </summary>
        public static string MeasurementItemNameAbrasionLossAverage {
            get {
                return ResourceManager.GetString("MeasurementItemNameAbrasionLossAverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name origin abrasion.
        /// </summary>
        public static string MeasurementItemNameOriginAbrasion {
            get {
                return ResourceManager.GetString("MeasurementItemNameOriginAbrasion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement item name valve abrasion loss.
        /// </summary>
        public static string MeasurementItemNameValveAbrasionLoss {
            get {
                return ResourceManager.GetString("MeasurementItemNameValveAbrasionLoss", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message valve mesure guid.
        /// </summary>
        public static string MessageValveMesureGuid {
            get {
                return ResourceManager.GetString("MessageValveMesureGuid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message vsi mode1 mesure guid.
        /// </summary>
        public static string MessageVsiMode1MesureGuid {
            get {
                return ResourceManager.GetString("MessageVsiMode1MesureGuid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message vsi mode2 measure guid.
        /// </summary>
        public static string MessageVsiMode2MeasureGuid {
            get {
                return ResourceManager.GetString("MessageVsiMode2MeasureGuid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message vsi mode2 next guid.
        /// </summary>
        public static string MessageVsiMode2NextGuid {
            get {
                return ResourceManager.GetString("MessageVsiMode2NextGuid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message vsi set2 point guid.
        /// </summary>
        public static string MessageVsiSet2PointGuid {
            get {
                return ResourceManager.GetString("MessageVsiSet2PointGuid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tooltip abrasion loss.
        /// </summary>
        public static string TooltipAbrasionLoss {
            get {
                return ResourceManager.GetString("TooltipAbrasionLoss", resourceCulture);
            }
        }
        
    }
}
