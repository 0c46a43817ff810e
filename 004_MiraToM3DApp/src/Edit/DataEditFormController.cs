/*
 * Places a data-editing form relative to the main form when it opens, and records where the user
 * left it when it closes, keeping both in a shared DataEditDialogSettings. ShowFrom and
 * ShowModalFrom first hook FormClosed. With no stored location they apply SetDefaultLocation.
 * Otherwise they offset the stored location from the main form's current location, pull a partly
 * visible form back inside the screen working area, and fall back to the default position when the
 * form is wholly off it. The form's offset from the main form right after placement is remembered,
 * so form_FormClosed writes a location back only if the form was moved.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.Edit
{
    /// <summary>
    /// Observing a controller of the form that is the top of the data editing.
    /// </summary>
    public class DataEditFormController : IWindowControlLockOwner
    {
        Form form;
        Form mainForm;
        DataEditDialogSettings dialogSettings;
        /// <summary>
        /// Compared with the closing offset in form_FormClosed; equal values leave the stored
        /// DialogLoaction as it was, so a form left where it opened does not overwrite the setting.
        /// </summary>
        Point formStartupLocation;//A from location after display. (= Form.Location - mainForm.Location)

        /// <summary>
        /// Initializes a new instance of the DataEditFormController class with
        /// a object of the form, a object of the main form and a dialog setting of the data editing.
        /// </summary>
        /// <param name="form">The form of the top of the data editing.</param>
        /// <param name="mainForm">The main form.</param>
        /// <param name="dataEditSettings">The dialog setting of the data editing.</param>
        public DataEditFormController(Form form, Form mainForm, DataEditDialogSettings dataEditSettings)
        {
            this.form = form;
            this.mainForm = mainForm;
            this.dialogSettings = dataEditSettings;
        }
        /// <summary>
        /// Gets a object of the form of the top of data editing.
        /// </summary>
        protected Form Form
        {
            get { return this.form; }
        }
        /// <summary>
        /// Gets a object of the main form.
        /// </summary>
        protected Form MaintForm
        {
            get { return this.mainForm; }
        }
        /// <summary>
        /// Gets a dialog setting of the data editing.
        /// </summary>
        protected DataEditDialogSettings DialogSettings
        {
            get { return this.dialogSettings; }
        }
        #region IWindowControlLockOwner メンバ
        /// <summary>
        /// Checks to closing a main form.
        /// </summary>
        /// <returns></returns>
        public bool CanCloseMainForm()
        {
            // Closing the editing form runs form_FormClosed, so its position and size reach the
            // settings before the main form goes; the main form's close is never vetoed here.
            form.Close();
            return true;
        }

        #endregion
        #region //Show a data editing form.
        /// <summary>
        /// Displays a form of data editing.
        /// </summary>
        public void ShowFrom()
        {
            // Removed again inside form_FormClosed, so the handler for this show runs once, at the
            // close that follows it.
            form.FormClosed += new FormClosedEventHandler(form_FormClosed);
            
            if (this.dialogSettings.DialogLoaction == null)
            {
                // No stored location, so the form is placed by DialogDefaultPosition; a stored
                // size is still applied after positioning.
                this.SetDefaultLocation(this.form, this.mainForm, this.dialogSettings);
                if (this.dialogSettings.DialogSize != null)
                    form.Size = this.dialogSettings.DialogSize.Value;

                this.form.Show(this.mainForm);
            }
            else
            {
                // Stored offsets are relative to the main form: a main form at (100, 50) with a
                // stored (30, 20) puts this form at (130, 70).
                Point location = this.mainForm.Location;
                location.Offset(this.dialogSettings.DialogLoaction.Value);
                form.Location = location;
                // Manual keeps the form at the assigned Location instead of applying a
                // start-position rule when it is shown.
                form.StartPosition = FormStartPosition.Manual;
                if (this.dialogSettings.DialogSize != null)
                    form.Size = this.dialogSettings.DialogSize.Value;

                form.Show(this.mainForm);

                // Checked after Show, so the screen holding the form and its real bounds are
                // known. Each axis moves on one side only: with a working area from 0 to 1040
                // vertically, a 300-high form whose Bottom is 1100 gets Top 740.
                Rectangle workRect = Screen.FromControl(this.form).WorkingArea;
                if (workRect.IntersectsWith(form.Bounds))
                {
                    if (this.form.Top < workRect.Top)
                        this.form.Top = workRect.Top;
                    else if (this.form.Bottom > workRect.Bottom)
                        this.form.Top = workRect.Bottom - this.form.Height;

                    if (this.form.Left < workRect.Left)
                        this.form.Left = workRect.Left;
                    else if (this.form.Right > workRect.Right)
                        this.form.Left = workRect.Right - this.form.Width;
                }
                else
                {
                    // The form lies wholly outside the working area, so it takes the default
                    // position and the stored location is cleared; the next open then also starts
                    // from the default.
                    this.SetDefaultLocation(this.form, this.mainForm, this.dialogSettings);
                    this.dialogSettings.DialogLoaction = null;
                }
            }
            // Taken after any clamping, so a clamped form that is left in place is not written
            // back, and the setting keeps its earlier offset.
            Point mainFormLocation = this.mainForm.Location;
            this.formStartupLocation = new Point(form.Left - mainFormLocation.X, form.Top - mainFormLocation.Y);
        }
        /// <summary>
        /// Displays a form of the data editing in modal.
        /// </summary>
        public void ShowModalFrom()
        {
            // Modal variant. ShowDialog does not return until the form closes, so on the
            // stored-location path all work after showing is moved into a Shown handler.
            form.FormClosed += new FormClosedEventHandler(form_FormClosed);

            if (this.dialogSettings.DialogLoaction == null)
            {
                this.SetDefaultLocation(this.form, this.mainForm, this.dialogSettings);
                if (this.dialogSettings.DialogSize != null)
                    form.Size = this.dialogSettings.DialogSize.Value;
                // Captured before ShowDialog, because that call returns only after the form has
                // closed.
                Point mainFormLocation0 = this.mainForm.Location;
                this.formStartupLocation = new Point(form.Left - mainFormLocation0.X, form.Top - mainFormLocation0.Y);

                this.form.ShowDialog(this.mainForm);
            }
            else
            {
                Point location = this.mainForm.Location;
                location.Offset(this.dialogSettings.DialogLoaction.Value);
                form.Location = location;
                form.StartPosition = FormStartPosition.Manual;
                if (this.dialogSettings.DialogSize != null)
                    form.Size = this.dialogSettings.DialogSize.Value;

                // Same clamping and off-screen fallback as ShowFrom, run from Shown because
                // ShowDialog blocks; the startup offset is captured here too, after any
                // adjustment.
                form.Shown += delegate(object sender, EventArgs e)
                {
                    Rectangle workRect = Screen.FromControl(this.form).WorkingArea;
                    if (workRect.IntersectsWith(form.Bounds))
                    {
                        if (this.form.Top < workRect.Top)
                            this.form.Top = workRect.Top;
                        else if (this.form.Bottom > workRect.Bottom)
                            this.form.Top = workRect.Bottom - this.form.Height;

                        if (this.form.Left < workRect.Left)
                            this.form.Left = workRect.Left;
                        else if (this.form.Right > workRect.Right)
                            this.form.Left = workRect.Right - this.form.Width;
                    }
                    else
                    {
                        this.SetDefaultLocation(this.form, this.mainForm, this.dialogSettings);
                        this.dialogSettings.DialogLoaction = null;
                    }
                    Point mainFormLocation0 = this.mainForm.Location;
                    this.formStartupLocation = new Point(form.Left - mainFormLocation0.X, form.Top - mainFormLocation0.Y);
                };
                form.ShowDialog(this.mainForm);


            }
        }
        /// <summary>
        /// Sets the defalut location to the form.
        /// </summary>
        /// <param name="form">The form object.</param>
        /// <param name="parentForm">The parent form.</param>
        /// <param name="dialogSetting">The dialog setting.</param>
        protected virtual void SetDefaultLocation(Form form, Form parentForm, DataEditDialogSettings dialogSetting)
        {
            // Any value other than LeftTopParent, including undefined enum values, falls through
            // to centering.
            switch (dialogSetting.DialogDefaultPosition)
            {
                case DataEditDialogSettings.DefaultPosition.LeftTopParent:
                    {
                        // Client-area origin of the parent, converted to screen coordinates below.
                        Point location = new Point(parentForm.ClientRectangle.Location.X, parentForm.ClientRectangle.Location.Y);

                        // When the parent hosts an MdiClient, the form is moved down to the top
                        // edge of that client area; only the first MdiClient found is used.
                        foreach (Control ctrl in parentForm.Controls)
                        {
                            if (ctrl is MdiClient)
                            {
                                MdiClient ctrlMdi = (MdiClient)ctrl;
                                location.Y = ctrlMdi.Bounds.Top;
                                break;
                            }
                        }
                        location = parentForm.PointToScreen(location);
                        form.Location = location;
                        form.StartPosition = FormStartPosition.Manual;
                    }
                    break;
                case DataEditDialogSettings.DefaultPosition.CenterParent:
                default:
                    {
                        Rectangle parentRect = parentForm.Bounds;
                        // Integer centering: parent bounds (100, 100, 800, 600) give a center of
                        // (500, 400), and a 300 by 200 form lands at Left 350, Top 300.
                        int parentCenterX = parentRect.Left + parentRect.Width / 2;
                        int parentCenterY = parentRect.Top + parentRect.Height / 2;
                        form.Left = parentCenterX - (form.Width / 2);
                        form.Top = parentCenterY - (form.Height / 2);
                        form.StartPosition = FormStartPosition.Manual;
                    }
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Writes the form's geometry into the shared settings once it closes.
        /// </summary>
        void form_FormClosed(object sender, FormClosedEventArgs e)
        {
            form.FormClosed -= new FormClosedEventHandler(form_FormClosed);

            // A minimized or maximized form saves nothing, so neither location nor size reflects
            // those window states.
            if (form.WindowState == FormWindowState.Normal)
            {
                Point mainFormLocation = this.mainForm.Location;
                // Same offset convention as formStartupLocation, taken against the main form's
                // location at close time.
                Point thisLocation = new Point(form.Left - mainFormLocation.X, form.Top - mainFormLocation.Y);
                if (thisLocation != this.formStartupLocation)
                {
                    this.dialogSettings.DialogLoaction = thisLocation;
                }
                // The size is saved on every close in the normal state, whether or not it changed.
                this.dialogSettings.DialogSize = form.Size;
            }
        }
    }
}
