/*
 * Holds the profile chart's view state: the horizontal cursor mode, two vertical cursors and a
 * fixed cursor width, two width measurements with their cursors, values and visibility, their
 * units, and an optional comparison profile with X and Y shifts. Copy and Clone duplicate the
 * state and clone the comparison profile. Write and Read move part of the state to and from a
 * SettingsWrapper, encoding NaN as -1 and units as enum names. The horizontal cursor mode and all
 * comparison-profile fields never go through settings.
 */
using System;
using DC = MiraTo.D3Measurement.Calibration;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile {
    /// <summary>
    /// プロファイル状態
    /// </summary>
    public class ProfileState {
        /// <summary>
        /// Copied by Copy, but Write and Read do not touch it, so it falls back to Vertical in a
        /// freshly built state.
        /// </summary>
        private HorizontalCursorMode hCursorMode = HorizontalCursorMode.Vertical;
        private bool profileVerCursorFixedWidth = false;
        /// <summary>
        /// NaN means no fixed width is set; Write stores it as -1, and Read turns any negative
        /// value back into NaN.
        /// </summary>
        private double profileFixedWidth = Double.NaN;
        /// <summary>
        /// Every unit field defaults to Micrometer until Read parses a stored name or a setter
        /// changes it.
        /// </summary>
        private CalibrationUnit profileFixedWidthUnit = CalibrationUnit.Micrometer;
        /// <summary>
        /// Both vertical cursor positions start as NaN, and each is saved and read on its own.
        /// </summary>
        private double profileVCursor1 = Double.NaN;
        private double profileVCursor2 = Double.NaN;
        private CalibrationUnit profileVCursorUnit = CalibrationUnit.Micrometer;
        /// <summary>
        /// Optional profile for comparison; null means none. The setter keeps the reference it is
        /// given, and only Copy makes a clone.
        /// </summary>
        private ProfileResult comparisonProfile = null;
        /// <summary>
        /// Copy transfers the shift values only when the source has a comparison profile.
        /// </summary>
        private double comparisonProfileShiftX = 0.0;
        private double comparisonProfileShiftY = 0.0;
        /// <summary>
        /// Starts as Free, and Copy transfers it whether or not a comparison profile exists.
        /// </summary>
        private HorizontalCursorModeInfo comparisonProfileHCursorModeInfo
            = HorizontalCursorModeInfo.Free;

        /// <summary>
        /// Cursor pairs for the first and second width measurements, NaN until placed, each stored
        /// as -1 while unset.
        /// </summary>
        private double profileWidth1Cursor1 = Double.NaN;
        private double profileWidth1Cursor2 = Double.NaN;
        private double profileWidth2Cursor1 = Double.NaN;
        private double profileWidth2Cursor2 = Double.NaN;
        /// <summary>
        /// Visibility flags for the two widths are saved as plain booleans, with no encoding.
        /// </summary>
        private bool profileWidth1Visible = false;
        private bool profileWidth2Visible = false;

        /// <summary>
        /// Width values use NaN for unset, as the cursors do, and -1 in settings.
        /// </summary>
        private double profileWidth1 = Double.NaN;
        private double profileWidth2 = Double.NaN;
        private CalibrationUnit profileWidthUnit = CalibrationUnit.Micrometer;
        /// <summary>
        /// Saved under the ProfileLineThroughTwoPoints setting and, like the other flags, copied by
        /// Copy.
        /// </summary>
        private bool lineThroughTwoPoints = false;


        /// <summary>
        /// プロファイルの水平カーソルモード
        /// </summary>
        public HorizontalCursorMode ProfileHorizontalCursorMode {
            get { return this.hCursorMode; }
            set { this.hCursorMode = value; }
        }


        public bool ProfileVerCursorFixedWidth {
            get {
                return profileVerCursorFixedWidth;
            }
            set {
                profileVerCursorFixedWidth = value;
            }
        }

        public double ProfileFixedWidth {
            get {
                return profileFixedWidth;
            }
            set {
                profileFixedWidth = value;
            }
        }

        public CalibrationUnit ProfileFixedWidthUnit {
            get {
                return profileFixedWidthUnit;
            }
            set {
                profileFixedWidthUnit = value;
            }
        }

        public double ProfileVCursor1 {
            get {
                return profileVCursor1;
            }
            set {
                profileVCursor1 = value;
            }
        }

        public double ProfileVCursor2 {
            get {
                return profileVCursor2;
            }
            set {
                profileVCursor2 = value;
            }
        }

        public CalibrationUnit ProfileVCursorUnit {
            get {
                return profileVCursorUnit;
            }
            set {
                profileVCursorUnit = value;
            }
        }

        /// <summary>
        /// Assigning here shares the ProfileResult with the caller; a deep copy only happens
        /// through Copy or Clone.
        /// </summary>
        public ProfileResult ComparisonProfile {
            get {
                return comparisonProfile;
            }
            set {
                comparisonProfile = value;
            }
        }

        public double ComparisonProfileShiftX {
            get {
                return comparisonProfileShiftX;
            }
            set {
                comparisonProfileShiftX = value;
            }
        }

        public double ComparisonProfileShiftY {
            get {
                return comparisonProfileShiftY;
            }
            set {
                comparisonProfileShiftY = value;
            }
        }

        public HorizontalCursorModeInfo ComparisonProfileHCursorModeInfo {
            get {
                return comparisonProfileHCursorModeInfo;
            }
            set {
                comparisonProfileHCursorModeInfo = value;
            }
        }


        public double ProfileWidth1Cursor1 {
            get {
                return profileWidth1Cursor1;
            }
            set {
                profileWidth1Cursor1 = value;
            }
        }
        public double ProfileWidth1Cursor2 {
            get {
                return profileWidth1Cursor2;
            }
            set {
                profileWidth1Cursor2 = value;
            }
        }
        public double ProfileWidth2Cursor1 {
            get {
                return profileWidth2Cursor1;
            }
            set {
                profileWidth2Cursor1 = value;
            }
        }
        public double ProfileWidth2Cursor2 {
            get {
                return profileWidth2Cursor2;
            }
            set {
                profileWidth2Cursor2 = value;
            }
        }
        public bool ProfileWidth1Visible {
            get {
                return profileWidth1Visible;
            }
            set {
                profileWidth1Visible = value;
            }
        }
        public bool ProfileWidth2Visible {
            get {
                return profileWidth2Visible;
            }
            set {
                profileWidth2Visible = value;
            }
        }

        public double ProfileWidth1 {
            get {
                return profileWidth1;
            }
            set {
                profileWidth1 = value;
            }
        }
        public double ProfileWidth2 {
            get {
                return profileWidth2;
            }
            set {
                profileWidth2 = value;
            }
        }

        public CalibrationUnit ProfileWidthUnit {
            get {
                return profileWidthUnit;
            }
            set {
                profileWidthUnit = value;
            }
        }

        public bool LineThroughTwoPoints {
            get {
                return lineThroughTwoPoints;
            }
            set {
                lineThroughTwoPoints = value;
            }
        }

        /// <summary>
        /// 自身を複製した新しいインスタンスを取得する。
        /// </summary>
        /// <returns>複製したインスタンス。</returns>
        public virtual object Clone() {
            // Builds a plain ProfileState and fills it through Copy, so the result is a
            // ProfileState even when called on a derived instance, unless the derived class
            // overrides this method.
            ProfileState state = new ProfileState();
            state.Copy(this);
            return state;
        }

        /// <summary>
        /// 指定のオブジェクトの設定をコピーする。
        /// </summary>
        /// <param name="src">コピー元のオブジェクト。</param>
        public void Copy(ProfileState src) {
            // Value-type fields and enums are copied directly, so no state is shared with src
            // apart from what the comparison branch below decides.
            this.hCursorMode = src.hCursorMode;
            this.profileVerCursorFixedWidth = src.profileVerCursorFixedWidth;
            this.profileFixedWidth = src.profileFixedWidth;
            this.profileFixedWidthUnit = src.profileFixedWidthUnit;
            this.profileVCursor1 = src.profileVCursor1;
            this.profileVCursor2 = src.profileVCursor2;
            this.profileVCursorUnit = src.profileVCursorUnit;
            this.profileWidth1Cursor1 = src.profileWidth1Cursor1;
            this.profileWidth1Cursor2 = src.profileWidth1Cursor2;
            this.profileWidth2Cursor1 = src.profileWidth2Cursor1;
            this.profileWidth2Cursor2 = src.profileWidth2Cursor2;
            this.profileWidth1Visible = src.profileWidth1Visible;
            this.profileWidth2Visible = src.profileWidth2Visible;
            this.profileWidth1 = src.profileWidth1;
            this.profileWidth2 = src.profileWidth2;
            this.profileWidthUnit = src.profileWidthUnit;

            // The comparison profile is cloned, so changes to this copy do not reach src, and its
            // shifts move with it.
            if(src.comparisonProfile != null) {
                this.comparisonProfile = (ProfileResult)src.comparisonProfile.Clone();
                this.comparisonProfileShiftX = src.comparisonProfileShiftX;
                this.comparisonProfileShiftY = src.comparisonProfileShiftY;
            }
            else {
                this.comparisonProfile = null;
            }
            this.comparisonProfileHCursorModeInfo = src.comparisonProfileHCursorModeInfo;
            this.lineThroughTwoPoints = src.lineThroughTwoPoints;
        }

        /// <summary>
        /// プロファイル設定を書き込む
        /// </summary>
        public void Write(SettingsWrapper settings) {
            // Writes every persisted field; hCursorMode, comparisonProfile, its shifts and
            // comparisonProfileHCursorModeInfo are not stored.
            settings.ProfileVerCursorFixedWidth = this.profileVerCursorFixedWidth;
            // Example: a NaN cursor is stored as -1, and 12.5 is stored as 12.5; Read then turns
            // the -1 back into NaN and keeps 12.5.
            settings.ProfileVCursor1 = (Double.IsNaN(this.profileVCursor1) ? (-1) : this.profileVCursor1);
            settings.ProfileVCursor2 = (Double.IsNaN(this.profileVCursor2) ? (-1) : this.profileVCursor2);
            // Units are stored as their enum names, for example Micrometer, and Read hands the
            // text back through DC.ParseUnit.
            settings.ProfileVCursorUnit = this.profileVCursorUnit.ToString();
            settings.ProfileFixedWidth = (Double.IsNaN(this.profileFixedWidth) ? (-1) : this.profileFixedWidth);
            settings.ProfileFixedWidthUnit = this.profileFixedWidthUnit.ToString();
            settings.ProfileWidth1Cursor1 = (Double.IsNaN(this.profileWidth1Cursor1) ? (-1) : this.profileWidth1Cursor1);
            settings.ProfileWidth1Cursor2 = (Double.IsNaN(this.profileWidth1Cursor2) ? (-1) : this.profileWidth1Cursor2);
            settings.ProfileWidth2Cursor1 = (Double.IsNaN(this.profileWidth2Cursor1) ? (-1) : this.profileWidth2Cursor1);
            settings.ProfileWidth2Cursor2 = (Double.IsNaN(this.profileWidth2Cursor2) ? (-1) : this.profileWidth2Cursor2);
            settings.ProfileWidth1Visible = this.profileWidth1Visible;
            settings.ProfileWidth2Visible = this.profileWidth2Visible;
            settings.ProfileWidth1 = (Double.IsNaN(this.profileWidth1) ? (-1) : this.profileWidth1);
            settings.ProfileWidth2 = (Double.IsNaN(this.profileWidth2) ? (-1) : this.profileWidth2);
            settings.ProfileWidthUnit = this.profileWidthUnit.ToString();
            // Written last, but the order carries no meaning because each setting is a separate
            // property.
            settings.ProfileLineThroughTwoPoints = this.lineThroughTwoPoints;
        }

        /// <summary>
        /// プロファイル設定を読み込む
        /// </summary>
        public void Read(SettingsWrapper settings) {
            // Reads the same fields Write stores; fields outside the settings, such as the
            // comparison profile, keep their current values.
            this.profileVerCursorFixedWidth = settings.ProfileVerCursorFixedWidth;
            // Any negative stored value becomes NaN, not only -1, so a negative position never
            // survives a Write and Read round trip; 0 does survive.
            this.profileVCursor1 = (settings.ProfileVCursor1 < 0 ? Double.NaN : settings.ProfileVCursor1);
            this.profileVCursor2 = (settings.ProfileVCursor2 < 0 ? Double.NaN : settings.ProfileVCursor2);
            // The unit text comes from Write's ToString, so each of the three unit fields takes
            // the stored enum name back through DC.ParseUnit.
            this.profileVCursorUnit = DC.ParseUnit(settings.ProfileVCursorUnit);
            this.profileFixedWidth = (settings.ProfileFixedWidth < 0 ? Double.NaN : settings.ProfileFixedWidth);
            this.profileFixedWidthUnit = DC.ParseUnit(settings.ProfileFixedWidthUnit);
            this.profileWidth1Cursor1 = (settings.ProfileWidth1Cursor1 < 0 ? Double.NaN : settings.ProfileWidth1Cursor1);
            this.profileWidth1Cursor2 = (settings.ProfileWidth1Cursor2 < 0 ? Double.NaN : settings.ProfileWidth1Cursor2);
            this.profileWidth2Cursor1 = (settings.ProfileWidth2Cursor1 < 0 ? Double.NaN : settings.ProfileWidth2Cursor1);
            this.profileWidth2Cursor2 = (settings.ProfileWidth2Cursor2 < 0 ? Double.NaN : settings.ProfileWidth2Cursor2);
            this.profileWidth1Visible = settings.ProfileWidth1Visible;
            this.profileWidth2Visible = settings.ProfileWidth2Visible;
            // Widths follow the same negative-to-NaN rule as the cursor positions, so an unset
            // width read from settings is NaN again.
            this.profileWidth1 = (settings.ProfileWidth1 < 0 ? Double.NaN : settings.ProfileWidth1);
            this.profileWidth2 = (settings.ProfileWidth2 < 0 ? Double.NaN : settings.ProfileWidth2);
            this.profileWidthUnit = DC.ParseUnit(settings.ProfileWidthUnit);
            this.lineThroughTwoPoints = settings.ProfileLineThroughTwoPoints;
        }
    }
}
