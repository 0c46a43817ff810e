using System;
using System.Drawing;
using System.Linq;

namespace MiraTo.M3DApp.Edit
{
    /// <summary>
    /// Setting dialog of the data edit.
    /// </summary>
    public class DataEditDialogSettings : ICloneable
    {
        /// <summary>
        /// A position that becomes default position.
        /// </summary>
        public enum DefaultPosition
        {
            /// <summary>
            /// A position of the left-up of the parent.
            /// </summary>
            LeftTopParent,
            /// <summary>
            /// A position of the center of the parent.
            /// </summary>
            CenterParent
        }
        /// <summary>
        /// Offset of the dialog from the main form's location, not a screen position; null means no
        /// saved offset, so the default position is used.
        /// </summary>
        Nullable<Point> dialogLocation;
        Nullable<Size> dialogSize;
        DefaultPosition dialogDefaultPosition = DefaultPosition.CenterParent;


        /// <summary>
        /// Gets or sets the location of the dialog.
        /// The value of the loaction is a relative coordinate when you storage in the register etc. 
        /// </summary>
        public Nullable<Point> DialogLoaction
        {
            get { return this.dialogLocation; }
            set { this.dialogLocation = value; }
        }
        /// <summary>
        /// Gets or sets the size of the dialog.
        /// </summary>
        public Nullable<Size> DialogSize
        {
            get { return this.dialogSize; }
            set { this.dialogSize = value; }
        }
        /// <summary>
        /// Gets or sets the position that becomes default.
        /// </summary>
        public DefaultPosition DialogDefaultPosition
        {
            get { return this.dialogDefaultPosition; }
            set { this.dialogDefaultPosition = value; }
        }

        /// <summary>
        /// Sets the dialog's location with the setting value such as loaded from the registry.
        /// </summary>
        /// <param name="setting">The setting value</param>
        public void SetDialogLocation(string setting)
        {
            // Cleared first, so an empty, malformed or partial setting leaves no offset rather
            // than the previous one.
            this.DialogLoaction = null;
            if (!string.IsNullOrEmpty(setting))
            {
                try
                {
                    // Expects "x,y", e.g. "120,-35" gives Point(120, -35); with fewer than two
                    // parts or a non-integer part the catch resets to null, and parts after the
                    // second are ignored.
                    string[] xy = setting.Split(',');
                    this.DialogLoaction = new Point(int.Parse(xy[0]), int.Parse(xy[1]));
                }
                catch
                {
                    this.DialogLoaction = null;
                }
            }
        }
        /// <summary>
        /// Gets the setting value of the dialog's location.
        /// It's used for storage in the registry.
        /// </summary>
        /// <returns>The setting value of the dialog's location</returns>
        public string GetDialogLocationSetting()
        {
            // An unset location is written as an empty string, which SetDialogLocation reads back
            // as null.
            string ret = string.Empty;
            if (this.DialogLoaction.HasValue)
            {
                ret = string.Format("{0},{1}", this.DialogLoaction.Value.X, this.DialogLoaction.Value.Y);
            }
            return ret;
        }
        /// <summary>
        /// Sets the dialog's size with the setting value such as loaded from the registry.
        /// </summary>
        /// <param name="setting">The setting value</param>
        public void SetDialogSize(string setting)
        {
            // Cleared first, so an empty, malformed or partial setting leaves no size rather than
            // the previous one.
            this.DialogSize = null;
            if (!string.IsNullOrEmpty(setting))
            {
                try
                {
                    // Expects "width,height", e.g. "640,480"; any parse failure leaves the size
                    // null.
                    string[] xy = setting.Split(',');
                    this.DialogSize = new Size(int.Parse(xy[0]), int.Parse(xy[1]));
                }
                catch
                {
                    this.DialogSize = null;
                }
            }
        }
        /// <summary>
        /// Gets the setting value of the dialog's size.
        /// It's used for storage in the registry.
        /// </summary>
        /// <returns>The setting value of the dialog's size</returns>
        public string GetDialogSizeSetting()
        {
            // An unset size is written as an empty string, which SetDialogSize reads back as null.
            string ret = string.Empty;
            if (this.DialogSize.HasValue)
            {
                ret = string.Format("{0},{1}", this.DialogSize.Value.Width, this.DialogSize.Value.Height);
            }
            return ret;
        }

        /// <summary>
        /// Clones a object.
        /// </summary>
        /// <returns>A cloned object</returns>
        public object Clone()
        {
            DataEditDialogSettings newObj = new DataEditDialogSettings();
            newObj.Copy(this);
            return newObj;
        }
        /// <summary>
        /// Copies a object.
        /// </summary>
        /// <param name="src"></param>
        public void Copy(DataEditDialogSettings src)
        {
            // Nullable Point and Size are value types, so the copy shares no state with the
            // source.
            this.dialogLocation = src.dialogLocation;
            this.dialogSize = src.dialogSize;
            this.dialogDefaultPosition = src.dialogDefaultPosition;
        }
    }
}
