/*
 * Runs a modal dialog that edits an XY clipping area as a center, width and height. Each edit is
 * reported through ValueChenged so the caller can preview it. Do sets up the ranges from the field
 * rectangle, seeds the initial values, raises ValueChenged once, and shows the dialog. It returns
 * Bounds on OK and Empty otherwise. Bounds reads the form, which exists only while Do runs, and
 * returns Empty outside it. Widths and heights are kept even so the center plus or minus half the
 * size is exact.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.CommandComponents;
using D = System.Drawing;
using WF = System.Windows.Forms;
using MiraTo.M3DApp.Special;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.D3View
{
    class XYClippingSettingController
    {
        XYClippingSettingForm form;
        D.Rectangle fieldRect;

        public D.Rectangle Bounds
        {
            get
            {
                if (this.form == null)
                    return D.Rectangle.Empty;
                else
                {
                    int width = this.form.WidthCommand.Value;
                    // 偶数にする

                    width = width - width % 2;
                    int height = this.form.HeightCommand.Value;
                    // 偶数にする
                    height = height - height % 2;
                    // Left and top are the center minus half the size. For example, center 320
                    // with width 100 gives X 270.
                    return new D.Rectangle(this.form.XCommand.Value - width / 2, this.form.YCommand.Value - height / 2,
                        width, height);
                }
            }
        }

        /// <summary>
        /// Raised with this controller as sender; handlers read Bounds for the current values.
        /// </summary>
        public event EventHandler ValueChenged;

        public D.Rectangle Do(Calibration calibration, ImageCoordinateData xyCoordinate, int decimalPlaces,
            D.Rectangle fieldRect, D.Point initPos, D.Size initSize)
        {
            // A field too small to hold a clipping returns Empty without showing the dialog, which
            // callers cannot tell apart from a cancel.
            if (fieldRect.Width <= 1 || fieldRect.Height <= 1)
                return D.Rectangle.Empty;

            this.fieldRect = fieldRect;
            try
            {
                // The using disposes the form, and the finally clears the field, so Bounds returns
                // Empty after Do even if an exception is thrown.
                using (this.form = M3DFactory.Instance.CreateXYClippingSettingForm())
                {
                    this.form.UnitString = calibration.UnitString;
                    //初期設定
                    this.form.XCommand.SetRange(fieldRect.Left + 1, fieldRect.Right - 1);
                    this.form.XCommand.DecimalPlaces = decimalPlaces;
                    this.form.XCommand.Increment = 1;
                    this.form.XCommand.SetFunction(new FunctionalValuedCommXCoordinateFunction(calibration, xyCoordinate));
                    this.form.YCommand.SetRange(fieldRect.Top + 1, fieldRect.Bottom - 1);
                    this.form.YCommand.DecimalPlaces = decimalPlaces;
                    this.form.YCommand.Increment = 1;
                    this.form.YCommand.SetFunction(new FunctionalValuedCommYCoordinateFunction(calibration, xyCoordinate));
                    // 偶数にする
                    int widthMax = fieldRect.Width;
                    widthMax = widthMax - widthMax % 2;
                    this.form.WidthCommand.Minimum = 2;
                    this.form.WidthCommand.Maximum = widthMax;
                    this.form.WidthCommand.DecimalPlaces = decimalPlaces;
                    // The minimum of 2 and a step of 2 keep spinner-driven values even.
                    this.form.WidthCommand.Increment = 2;
                    this.form.WidthCommand.SetCoefficient(calibration.Slope, 0d);
                    // 偶数にする
                    int heightMax = fieldRect.Height;
                    heightMax = heightMax - heightMax % 2;
                    this.form.HeightCommand.Minimum = 2;
                    this.form.HeightCommand.Maximum = heightMax;
                    this.form.HeightCommand.DecimalPlaces = decimalPlaces;
                    this.form.HeightCommand.Increment = 2;
                    this.form.HeightCommand.SetCoefficient(calibration.Slope, 0d);
                    this.form.XCommand.Value = initPos.X;
                    this.form.YCommand.Value = initPos.Y;
                    // Initial sizes are trimmed to even, so the preview may differ by one pixel
                    // from the caller's rectangle.
                    this.form.WidthCommand.Value = initSize.Width - initSize.Width % 2;
                    this.form.HeightCommand.Value = initSize.Height - initSize.Height % 2;

                    // Raised once before the dialog opens, so the preview matches the seeded
                    // values.
                    if (ValueChenged != null)
                        ValueChenged(this, EventArgs.Empty);
                    // 座標表示を独自に更新する（ダイアログ表示中で、ダイアログに同じことをしていないため）
                    this.UpdateSrcValue();

                    EventHandler onValueChenged = (sender, e) =>
                    {
                        this.UpdateSrcValue();
                        if (ValueChenged != null)
                            ValueChenged(this, EventArgs.Empty);
                    };
                    // Typed values can be odd; on validation they are lowered by one to the next
                    // even number.
                    EventHandler widthOrHeightValidated = (sender, e) =>
                    {
                        FunctionalValuedCommandComponent commandComponent = (FunctionalValuedCommandComponent)sender;                        
                        if (commandComponent.Value % 2 != 0)
                            commandComponent.Value -= 1;
                    };
                    this.form.XCommand.Execute += onValueChenged;
                    this.form.YCommand.Execute += onValueChenged;
                    this.form.WidthCommand.Execute += onValueChenged;
                    this.form.HeightCommand.Execute += onValueChenged;
                    this.form.WidthCommand.Validated += widthOrHeightValidated;
                    this.form.HeightCommand.Validated += widthOrHeightValidated;

                    WF.DialogResult dr = this.form.ShowDialog();

                    // The handlers are detached before the using disposes the form.
                    this.form.XCommand.Execute -= onValueChenged;
                    this.form.YCommand.Execute -= onValueChenged;
                    this.form.WidthCommand.Execute -= onValueChenged;
                    this.form.HeightCommand.Execute -= onValueChenged;
                    this.form.WidthCommand.Validated -= widthOrHeightValidated;
                    this.form.HeightCommand.Validated -= widthOrHeightValidated;

                    if (dr != WF.DialogResult.OK)
                        return D.Rectangle.Empty;

                    // Bounds is read while the form is still alive inside the using.
                    return this.Bounds;
                }
            }
            finally
            {
                this.form = null;
            }
        }


        private void UpdateSrcValue()
        {
            D.Rectangle bounds = this.Bounds;
            // The source readouts show pixel values in parentheses, with the center recomputed
            // from the even bounds.
            this.form.SrcX = string.Format("({0})", bounds.X + bounds.Width / 2);
            this.form.SrcY = string.Format("({0})", bounds.Y + bounds.Height / 2);
            this.form.SrcWidth = string.Format("({0})", bounds.Width);
            this.form.SrcHeight = string.Format("({0})", bounds.Height);
        }
    }
}
