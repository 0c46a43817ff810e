/*
 * Prepares the display settings of the data being edited and the threshold controls of the
 * noise-cut form. When Z clipping is on, the threshold range is limited to the clipping range.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Edit.NoiseCut
{
    internal class NoiseCutInitializer
    {
        public NoiseCutInitializer(bool zRangeClipping)
        {
            this.ZRangeClipping = zRangeClipping;
        }
        private bool ZRangeClipping
        {
            get;
        }

        public void InitializeEditingData(D3ViewerData editingData)
        {
            // When clipping is off, the ClipZ flag is cleared, so InitializeForm later uses the
            // full height range.
            if (this.ZRangeClipping)
            {
                D3ViewerUtility.ClipZAxisRange(editingData);
            }
            else
            {
                editingData.ApplicationData.ClippingData.ClipZ = false;
            }

            editingData.ApplicationData.ColorGuideStyle = D3Viewer.Core.ColorGuideStyle.D2;
            editingData.ApplicationData.D3DispAxes = true;
            editingData.ApplicationData.D3DispScaleLine = true;
        }
        public void InitializeForm(M3DUI.Edit.INoiseCutForm form, D3ViewerData editingData, D3Measurement.Calibration gCalibration)
        {
            int minZ = D3Viewer.Core.HeightData.MinValue;
            // Without Z clipping, the range runs from HeightData.MinValue up to 65535, the largest
            // ushort value.
            int maxZ = 65535;

            if (editingData.ApplicationData.ClippingData.ClipZ)
            {
                minZ = editingData.ApplicationData.ClippingData.MinZ;
                maxZ = editingData.ApplicationData.ClippingData.MaxZ;
            }

            // The raw bounds are converted through the calibration only for the text labels. The
            // slider keeps raw height units.
            var min = gCalibration.GetCalibValue((double)minZ);
            var max = gCalibration.GetCalibValue((double)maxZ);

            form.MinimumText.Text = string.Format(
                            "{0} {1}",
                            M3DApp.Common.MeasurementResult.MeasurementValueStringMaker.GetMeasurementValueString(min),
                            gCalibration.UnitString);
            form.MaxmumText.Text = string.Format(
                            "{0} {1}",
                            M3DApp.Common.MeasurementResult.MeasurementValueStringMaker.GetMeasurementValueString(max),
                            gCalibration.UnitString);


            form.ThresholdSlider.Lower = minZ;
            form.ThresholdSlider.Upper = maxZ;
            form.ThresholdSlider.Minimum = minZ;
            form.ThresholdSlider.Maximum = maxZ;
        }
    }
}
