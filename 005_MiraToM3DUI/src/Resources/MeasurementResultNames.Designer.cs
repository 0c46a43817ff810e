namespace MiraTo.M3DUI.Resources {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MeasurementResultNames {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MeasurementResultNames() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Resources.MeasurementResultNames", typeof(MeasurementResultNames).Assembly);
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
        ///   Looks up a localized string similar to Angle.
        /// </summary>
        public static string Angle {
            get {
                return ResourceManager.GetString("Angle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area height.
        /// </summary>
        public static string AreaHeight {
            get {
                return ResourceManager.GetString("AreaHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Circle.
        /// </summary>
        public static string Circle {
            get {
                return ResourceManager.GetString("Circle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Comparison profile.
        /// </summary>
        public static string ComparisonProfile {
            get {
                return ResourceManager.GetString("ComparisonProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend angle.
        /// </summary>
        public static string ExtendAngle {
            get {
                return ResourceManager.GetString("ExtendAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend circle.
        /// </summary>
        public static string ExtendCircle {
            get {
                return ResourceManager.GetString("ExtendCircle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend distance.
        /// </summary>
        public static string ExtendDistance {
            get {
                return ResourceManager.GetString("ExtendDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend intersection.
        /// </summary>
        public static string ExtendIntersection {
            get {
                return ResourceManager.GetString("ExtendIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend line.
        /// </summary>
        public static string ExtendLine {
            get {
                return ResourceManager.GetString("ExtendLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extend peak.
        /// </summary>
        public static string ExtendPeak {
            get {
                return ResourceManager.GetString("ExtendPeak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry.
        /// </summary>
        public static string Geometry {
            get {
                return ResourceManager.GetString("Geometry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Height.
        /// </summary>
        public static string Height {
            get {
                return ResourceManager.GetString("Height", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Line intersection.
        /// </summary>
        public static string LineIntersection {
            get {
                return ResourceManager.GetString("LineIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Max min height.
        /// </summary>
        public static string MaxMinHeight {
            get {
                return ResourceManager.GetString("MaxMinHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point height.
        /// </summary>
        public static string PointHeight {
            get {
                return ResourceManager.GetString("PointHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile.
        /// </summary>
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radius.
        /// </summary>
        public static string Radius {
            get {
                return ResourceManager.GetString("Radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Relative point.
        /// </summary>
        public static string RelativePoint {
            get {
                return ResourceManager.GetString("RelativePoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Roughness.
        /// </summary>
        public static string Roughness {
            get {
                return ResourceManager.GetString("Roughness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high.
        /// </summary>
        public static string StepHigh {
            get {
                return ResourceManager.GetString("StepHigh", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width.
        /// </summary>
        public static string Width {
            get {
                return ResourceManager.GetString("Width", resourceCulture);
            }
        }
        
    }
}
