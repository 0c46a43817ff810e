/*
 * Holds the simple profile display options: slicer colour and alpha, mark visibility and sizes, 2D
 * line width and colours, and flags for the profile line, direct profile, result labels and the
 * two cursors. Each setter stores a value and raises RaisePropertyChanged only when the value
 * actually differs. Reload and Save map each property to a SettingsWrapper field. Copy and Clone
 * transfer values between instances. Reload and Copy bracket their assignments with
 * BeginUpdate/EndUpdate unless an update is already open. Equals compares all fourteen properties.
 */
using System.Drawing;

using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.SimpleProfile {
    public class SimpleProfileDisplaySetting : SettingBase, System.ICloneable {

        private Color d3SlicerColor;
        /// <summary>
        /// Defaults to 50. No setter in this class checks ranges, so any int is stored as given.
        /// </summary>
        private int d3SlicerAlpha = 50;
        private bool d3ProfileMarkVisible;
        /// <summary>
        /// Default mark size in the 3D view is 22.
        /// </summary>
        private int d3ProfileMarkSize = 22;

        /// <summary>
        /// Default 2D line width is 1.
        /// </summary>
        private int d2ProfileLineWidth = 1;
        private Color d2ProfileLineColor;
        private Color d2ProfileSelectedLineColor;
        /// <summary>
        /// Default 2D mark size is 10.
        /// </summary>
        private int d2ProfileMarkSize = 10;
        private bool profileLineVisible;

        private Color directProfileColor;
        private bool directProfileVisible;

        private bool resultLabelVisible;

        private bool verticalCursorVisible;
        private bool horizontalCursorVisible;


        /// <summary>
        /// Colours stay default(Color) and every bool stays false until Reload or Copy assigns
        /// them; only the integer fields have initializers.
        /// </summary>
        public SimpleProfileDisplaySetting() {

        }

        public Color D3SlicerColor {
            get { return this.d3SlicerColor; }
            set {
                // Color's == also compares the known-colour name and state, so Color.Red and
                // Color.FromArgb(255, 0, 0) count as different and still raise the change event.
                // The same applies to the other Color setters.
                if (value != this.d3SlicerColor) {
                    this.d3SlicerColor = value;
                    this.RaisePropertyChanged("D3SlicerColor");
                }
            }
        }

        /// <summary>
        /// Like the other properties, assigning the current value again changes nothing and raises
        /// no event.
        /// </summary>
        public int D3SlicerAlpha {
            get { return this.d3SlicerAlpha; }
            set {
                if (value != this.d3SlicerAlpha) {
                    this.d3SlicerAlpha = value;
                    this.RaisePropertyChanged("D3SlicerAlpha");
                }
            }
        }

        public bool D3ProfileMarkVisible {
            get { return this.d3ProfileMarkVisible; }
            set {
                if (value != this.d3ProfileMarkVisible) {
                    this.d3ProfileMarkVisible = value;
                    this.RaisePropertyChanged("D3ProfileMarkVisible");
                }
            }
        }

        public int D3ProfileMarkSize {
            get { return this.d3ProfileMarkSize; }
            set {
                if (value != this.d3ProfileMarkSize) {
                    this.d3ProfileMarkSize = value;
                    this.RaisePropertyChanged("D3ProfileMarkSize");
                }
            }
        }

        public int D2ProfileLineWidth {
            get { return this.d2ProfileLineWidth; }
            set {
                if (value != this.d2ProfileLineWidth) {
                    this.d2ProfileLineWidth = value;
                    this.RaisePropertyChanged("D2ProfileLineWidth");
                }
            }
        }

        public Color D2ProfileLineColor {
            get { return this.d2ProfileLineColor; }
            set {
                if (value != this.d2ProfileLineColor) {
                    this.d2ProfileLineColor = value;
                    this.RaisePropertyChanged("D2ProfileLineColor");
                }
            }
        }

        public Color D2ProfileSelectedLineColor {
            get { return this.d2ProfileSelectedLineColor; }
            set {
                if (value != this.d2ProfileSelectedLineColor) {
                    this.d2ProfileSelectedLineColor = value;
                    this.RaisePropertyChanged("D2ProfileSelectedLineColor");
                }
            }
        }

        public int D2ProfileMarkSize {
            get { return this.d2ProfileMarkSize; }
            set {
                if (value != this.d2ProfileMarkSize) {
                    this.d2ProfileMarkSize = value;
                    this.RaisePropertyChanged("D2ProfileMarkSize");
                }
            }
        }

        public bool ProfileLineVisible {
            get { return this.profileLineVisible; }
            set {
                if (value != this.profileLineVisible) {
                    this.profileLineVisible = value;
                    this.RaisePropertyChanged("ProfileLineVisible");
                }
            }
        }

        public Color DirectProfileColor {
            get { return this.directProfileColor; }
            set {
                if (value != this.directProfileColor) {
                    this.directProfileColor = value;
                    this.RaisePropertyChanged("DirectProfileColor");
                }
            }
        }

        public bool DirectProfileVisible {
            get { return this.directProfileVisible; }
            set {
                if (value != this.directProfileVisible) {
                    this.directProfileVisible = value;
                    this.RaisePropertyChanged("DirectProfileVisible");
                }
            }
        }

        public bool ResultLabelVisible {
            get { return this.resultLabelVisible; }
            set {
                if (value != this.resultLabelVisible) {
                    this.resultLabelVisible = value;
                    this.RaisePropertyChanged("ResultLabelVisible");
                }
            }
        }

        public bool VerticalCursorVisible {
            get { return this.verticalCursorVisible; }
            set {
                if (value != this.verticalCursorVisible) {
                    this.verticalCursorVisible = value;
                    this.RaisePropertyChanged("VerticalCursorVisible");
                }
            }
        }
        public bool HorizontalCursorVisible {
            get { return this.horizontalCursorVisible; }
            set {
                if (value != this.horizontalCursorVisible) {
                    this.horizontalCursorVisible = value;
                    this.RaisePropertyChanged("HorizontalCursorVisible");
                }
            }
        }


        /// <summary>
        /// Copies every property from the persisted settings. Each assignment goes through the
        /// setter, so only values that actually changed raise a change notification.
        /// </summary>
        public void Reload(SettingsWrapper _setting) {
            bool isUpdating = false;
            // Only the caller that opens the update closes it. When Reload runs inside an outer
            // BeginUpdate, that outer caller remains responsible for EndUpdate.
            if (!this.IsUpdating) {
                this.BeginUpdate();
                isUpdating = true;
            }

            try {
                this.D3SlicerColor = _setting.SimpleProfileDisplay_D3SlicerColor;
                this.D3SlicerAlpha = _setting.SimpleProfileDisplay_D3SlicerAlpha;
                this.D3ProfileMarkVisible = _setting.SimpleProfileDisplay_D3ProfileMarkVisible;
                this.D3ProfileMarkSize = _setting.SimpleProfileDisplay_D3ProfileMarkSize;

                this.D2ProfileLineWidth = _setting.SimpleProfileDisplay_D2ProfileLineWidth;
                this.D2ProfileLineColor = _setting.SimpleProfileDisplay_D2ProfileLineColor;
                this.D2ProfileSelectedLineColor = _setting.SimpleProfileDisplay_D2ProfileSelectedLineColor;
                this.ProfileLineVisible = _setting.SimpleProfileDisplay_ProfileLineVisible;

                this.DirectProfileColor = _setting.SimpleProfileDisplay_DirectProfileColor;
                this.DirectProfileVisible = _setting.SimpleProfileDisplay_DirectProfileVisible;
                this.D2ProfileMarkSize = _setting.SimpleProfileDisplay_D2ProfileMarkSize;

                this.ResultLabelVisible = _setting.SimpleProfileDisplay_ResultLabelVisible;

                this.HorizontalCursorVisible = _setting.SimpleProfileDisplay_HorizontalCursorVisible;
                this.VerticalCursorVisible = _setting.SimpleProfileDisplay_VerticalCursorVisible;
            }
            finally {
                // Runs even if a wrapper getter throws partway. Properties assigned before the
                // throw keep their new values, and the update is still closed.
                if (isUpdating)
                    this.EndUpdate();
            }
        }

        /// <summary>
        /// Writes every property back to the wrapper with no update bracket, since this instance is
        /// only read here.
        /// </summary>
        public void Save(SettingsWrapper _setting) {
            _setting.SimpleProfileDisplay_D3SlicerColor = this.D3SlicerColor;
            _setting.SimpleProfileDisplay_D3SlicerAlpha = this.D3SlicerAlpha;
            _setting.SimpleProfileDisplay_D3ProfileMarkVisible = this.D3ProfileMarkVisible;
            _setting.SimpleProfileDisplay_D3ProfileMarkSize = this.D3ProfileMarkSize;

            _setting.SimpleProfileDisplay_D2ProfileLineWidth = this.D2ProfileLineWidth;
            _setting.SimpleProfileDisplay_D2ProfileLineColor = this.D2ProfileLineColor;
            _setting.SimpleProfileDisplay_D2ProfileSelectedLineColor = this.D2ProfileSelectedLineColor;
            _setting.SimpleProfileDisplay_ProfileLineVisible = this.ProfileLineVisible;

            _setting.SimpleProfileDisplay_DirectProfileColor = this.DirectProfileColor;
            _setting.SimpleProfileDisplay_DirectProfileVisible = this.DirectProfileVisible;
            _setting.SimpleProfileDisplay_D2ProfileMarkSize = this.D2ProfileMarkSize;

            _setting.SimpleProfileDisplay_ResultLabelVisible = this.ResultLabelVisible;

            _setting.SimpleProfileDisplay_HorizontalCursorVisible = this.HorizontalCursorVisible;
            _setting.SimpleProfileDisplay_VerticalCursorVisible = this.VerticalCursorVisible;
        }


        public override bool Equals(object obj) {
            // Requires an exact type match, so an instance of a subclass never equals an instance
            // of this class, even with the same values.
            if (obj == null || !obj.GetType().Equals(this.GetType())) {
                return false;
            }

            SimpleProfileDisplaySetting dest = (SimpleProfileDisplaySetting)obj;

            // Compares all fourteen properties; two settings built from the same Reload or Copy
            // source compare equal.
            return this.D3SlicerColor == dest.D3SlicerColor &&
                   this.D3SlicerAlpha == dest.D3SlicerAlpha &&
                   this.D3ProfileMarkVisible == dest.D3ProfileMarkVisible &&
                   this.D3ProfileMarkSize == dest.D3ProfileMarkSize &&
                   this.D2ProfileLineWidth == dest.D2ProfileLineWidth &&
                   this.D2ProfileLineColor == dest.D2ProfileLineColor &&
                   this.D2ProfileSelectedLineColor == dest.D2ProfileSelectedLineColor &&
                   this.ProfileLineVisible == dest.ProfileLineVisible &&
                   this.DirectProfileColor == dest.DirectProfileColor &&
                   this.DirectProfileVisible == dest.DirectProfileVisible &&
                   this.D2ProfileMarkSize == dest.D2ProfileMarkSize &&
                   this.ResultLabelVisible == dest.ResultLabelVisible &&
                   this.HorizontalCursorVisible == dest.HorizontalCursorVisible &&
                   this.VerticalCursorVisible == dest.VerticalCursorVisible;
        }

        /// <summary>
        /// The hash code comes from SettingBase, not from the properties that Equals compares.
        /// </summary>
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Copies property values only. All of them are Color, int or bool value types, so the
        /// clone shares no mutable state with this instance.
        /// </summary>
        public object Clone() {
            SimpleProfileDisplaySetting dest = new SimpleProfileDisplaySetting();
            dest.Copy(this);
            return dest;
        }

        /// <summary>
        /// Copies each property from src through the setters, so only differing values raise
        /// events. A null src throws on the first read, after BeginUpdate; the finally block still
        /// calls EndUpdate.
        /// </summary>
        public void Copy(SimpleProfileDisplaySetting src) {
            bool isUpdating = false;
            if (!this.IsUpdating) {
                this.BeginUpdate();
                isUpdating = true;
            }

            try {
                this.D3SlicerColor = src.D3SlicerColor;
                this.D3SlicerAlpha = src.D3SlicerAlpha;
                this.D3ProfileMarkVisible = src.D3ProfileMarkVisible;
                this.D3ProfileMarkSize = src.D3ProfileMarkSize;

                this.D2ProfileLineWidth = src.D2ProfileLineWidth;
                this.D2ProfileLineColor = src.D2ProfileLineColor;
                this.D2ProfileSelectedLineColor = src.D2ProfileSelectedLineColor;
                this.ProfileLineVisible = src.ProfileLineVisible;

                this.DirectProfileColor = src.DirectProfileColor;
                this.DirectProfileVisible = src.DirectProfileVisible;
                this.D2ProfileMarkSize = src.D2ProfileMarkSize;

                this.ResultLabelVisible = src.ResultLabelVisible;

                this.HorizontalCursorVisible = src.HorizontalCursorVisible;
                this.VerticalCursorVisible = src.VerticalCursorVisible;
            }
            finally {
                // Closes the update only if this call opened it, mirroring the rule in Reload.
                if (isUpdating)
                    this.EndUpdate();
            }
        }
    }
}
