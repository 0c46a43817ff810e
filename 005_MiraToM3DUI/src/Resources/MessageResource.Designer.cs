namespace MiraTo.M3DUI.Resources {
    using System;
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class MessageResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MessageResource() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MiraTo.M3DUI.Resources.MessageResource", typeof(MessageResource).Assembly);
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
        ///   Looks up a localized string similar to Angle max app added.
        /// </summary>
        public static string AngleMaxAppAdded {
            get {
                return ResourceManager.GetString("AngleMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle register delete.
        /// </summary>
        public static string AngleRegisterDelete {
            get {
                return ResourceManager.GetString("AngleRegisterDelete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle register new name empty.
        /// </summary>
        public static string AngleRegisterNewNameEmpty {
            get {
                return ResourceManager.GetString("AngleRegisterNewNameEmpty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle register reset.
        /// </summary>
        public static string AngleRegisterReset {
            get {
                return ResourceManager.GetString("AngleRegisterReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle register update.
        /// </summary>
        public static string AngleRegisterUpdate {
            get {
                return ResourceManager.GetString("AngleRegisterUpdate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Angle unit.
        /// </summary>
        public static string AngleUnit {
            get {
                return ResourceManager.GetString("AngleUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Area height max app added.
        /// </summary>
        public static string AreaHeightMaxAppAdded {
            get {
                return ResourceManager.GetString("AreaHeightMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backup data memory insufficient.
        /// </summary>
        public static string BackupDataMemoryInsufficient {
            get {
                return ResourceManager.GetString("BackupDataMemoryInsufficient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base height.
        /// </summary>
        public static string BaseHeight {
            get {
                return ResourceManager.GetString("BaseHeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Base profile.
        /// </summary>
        public static string BaseProfile {
            get {
                return ResourceManager.GetString("BaseProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot measure angle.
        /// </summary>
        public static string CannotMeasureAngle {
            get {
                return ResourceManager.GetString("CannotMeasureAngle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot measure intersection.
        /// </summary>
        public static string CannotMeasureIntersection {
            get {
                return ResourceManager.GetString("CannotMeasureIntersection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot measure intersection cause parallel.
        /// </summary>
        public static string CannotMeasureIntersectionCauseParallel {
            get {
                return ResourceManager.GetString("CannotMeasureIntersectionCauseParallel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cannot measure radius.
        /// </summary>
        public static string CannotMeasureRadius {
            get {
                return ResourceManager.GetString("CannotMeasureRadius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm.
        /// </summary>
        public static string Confirm {
            get {
                return ResourceManager.GetString("Confirm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm delete all.
        /// </summary>
        public static string ConfirmDeleteAll {
            get {
                return ResourceManager.GetString("ConfirmDeleteAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm save as.
        /// </summary>
        public static string ConfirmSaveAs {
            get {
                return ResourceManager.GetString("ConfirmSaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirm save as caption.
        /// </summary>
        public static string ConfirmSaveAsCaption {
            get {
                return ResourceManager.GetString("ConfirmSaveAsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data max app added.
        /// </summary>
        public static string DataMaxAppAdded {
            get {
                return ResourceManager.GetString("DataMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dot net framework damaged.
        /// </summary>
        public static string DotNetFrameworkDamaged {
            get {
                return ResourceManager.GetString("DotNetFrameworkDamaged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Encoding.
        /// </summary>
        public static string Encoding {
            get {
                return ResourceManager.GetString("Encoding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Export excel report failed.
        /// </summary>
        public static string ExportExcelReportFailed {
            get {
                return ResourceManager.GetString("ExportExcelReportFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filter failed.
        /// </summary>
        public static string FilterFailed {
            get {
                return ResourceManager.GetString("FilterFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Geometry max app added.
        /// </summary>
        public static string GeometryMaxAppAdded {
            get {
                return ResourceManager.GetString("GeometryMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Hasp check error.
        /// </summary>
        public static string HaspCheckError {
            get {
                return ResourceManager.GetString("HaspCheckError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid file loading pitch.
        /// </summary>
        public static string InvalidFileLoadingPitch {
            get {
                return ResourceManager.GetString("InvalidFileLoadingPitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measurement condition restore failed.
        /// </summary>
        public static string MeasurementConditionRestoreFailed {
            get {
                return ResourceManager.GetString("MeasurementConditionRestoreFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Memory insufficient.
        /// </summary>
        public static string MemoryInsufficient {
            get {
                return ResourceManager.GetString("MemoryInsufficient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message title.
        /// </summary>
        public static string MessageTitle {
            get {
                return ResourceManager.GetString("MessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overwrite prompt format.
        /// </summary>
        public static string OverwritePromptFormat {
            get {
                return ResourceManager.GetString("OverwritePromptFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Parallel max added.
        /// </summary>
        public static string ParallelMaxAdded {
            get {
                return ResourceManager.GetString("ParallelMaxAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point height max app added.
        /// </summary>
        public static string PointHeightMaxAppAdded {
            get {
                return ResourceManager.GetString("PointHeightMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile comparison adjust basis step.
        /// </summary>
        public static string ProfileComparisonAdjustBasisStep {
            get {
                return ResourceManager.GetString("ProfileComparisonAdjustBasisStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile comparison first step.
        /// </summary>
        public static string ProfileComparisonFirstStep {
            get {
                return ResourceManager.GetString("ProfileComparisonFirstStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile comparison last step.
        /// </summary>
        public static string ProfileComparisonLastStep {
            get {
                return ResourceManager.GetString("ProfileComparisonLastStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile max app added.
        /// </summary>
        public static string ProfileMaxAppAdded {
            get {
                return ResourceManager.GetString("ProfileMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Profile range error.
        /// </summary>
        public static string ProfileRangeError {
            get {
                return ResourceManager.GetString("ProfileRangeError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Radius max app added.
        /// </summary>
        public static string RadiusMaxAppAdded {
            get {
                return ResourceManager.GetString("RadiusMaxAppAdded", resourceCulture);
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
        ///   Looks up a localized string similar to Same plot point.
        /// </summary>
        public static string SamePlotPoint {
            get {
                return ResourceManager.GetString("SamePlotPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save as.
        /// </summary>
        public static string SaveAs {
            get {
                return ResourceManager.GetString("SaveAs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save file failed.
        /// </summary>
        public static string SaveFileFailed {
            get {
                return ResourceManager.GetString("SaveFileFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high areas2 base.
        /// </summary>
        public static string StepHighAreas2Base {
            get {
                return ResourceManager.GetString("StepHighAreas2Base", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high areas2 measure.
        /// </summary>
        public static string StepHighAreas2Measure {
            get {
                return ResourceManager.GetString("StepHighAreas2Measure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high areas3 base1.
        /// </summary>
        public static string StepHighAreas3Base1 {
            get {
                return ResourceManager.GetString("StepHighAreas3Base1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high areas3 base2.
        /// </summary>
        public static string StepHighAreas3Base2 {
            get {
                return ResourceManager.GetString("StepHighAreas3Base2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high areas3 measure.
        /// </summary>
        public static string StepHighAreas3Measure {
            get {
                return ResourceManager.GetString("StepHighAreas3Measure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Step high max app added.
        /// </summary>
        public static string StepHighMaxAppAdded {
            get {
                return ResourceManager.GetString("StepHighMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject profile.
        /// </summary>
        public static string SubjectProfile {
            get {
                return ResourceManager.GetString("SubjectProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface rough invalid region.
        /// </summary>
        public static string SurfaceRoughInvalidRegion {
            get {
                return ResourceManager.GetString("SurfaceRoughInvalidRegion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface roughness filter none.
        /// </summary>
        public static string SurfaceRoughnessFilterNone {
            get {
                return ResourceManager.GetString("SurfaceRoughnessFilterNone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Surface roughness max app added.
        /// </summary>
        public static string SurfaceRoughnessMaxAppAdded {
            get {
                return ResourceManager.GetString("SurfaceRoughnessMaxAppAdded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Untitled document.
        /// </summary>
        public static string UntitledDocument {
            get {
                return ResourceManager.GetString("UntitledDocument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Waviness.
        /// </summary>
        public static string Waviness {
            get {
                return ResourceManager.GetString("Waviness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Width max app added.
        /// </summary>
        public static string WidthMaxAppAdded {
            get {
                return ResourceManager.GetString("WidthMaxAppAdded", resourceCulture);
            }
        }
        
    }
}
