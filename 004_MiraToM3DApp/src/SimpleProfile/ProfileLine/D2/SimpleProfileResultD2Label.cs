/*
 * A 2D text label for a simple-profile measurement result. Initialize copies the shared line
 * drawer into the label model's D2SimpleProfileLabel and binds it to the result's profile line, so
 * ProfileLineDrawer must be assigned before Initialize. The label subscribes to the line's
 * LineNumberChanged so its text is rebuilt on renumbering; Dispose removes that handler.
 */
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using System;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
    internal sealed class SimpleProfileResultD2Label : MeasurementResultD2Label<SimpleProfileResultD2LabelModel, SimpleProfileResult>
    {

        #region public properties
        public D2SimpleProfileLineDrawer ProfileLineDrawer { get; set; }
        #endregion
        public override void Dispose()
        {
            var result = Result;

            // Unsubscribes only when a result was set, so Dispose on an uninitialised label skips
            // this step.
            if (result != null)
                result.ProfileLine.LineNumberChanged -= ProfileLine_LineNumberChanged;

            base.Dispose();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="result"></param>
        /// <param name="numbering"></param>
        public override void Initialize(MiraTo.D3Measurement.IMeasurementResult result, IMeasurementResultNumbering numbering)
        {
            base.Initialize(result, numbering);
            Result.ProfileLine.LineNumberChanged += ProfileLine_LineNumberChanged;

            D2LabelModel.D2Model.ProfileLineDrawer = ProfileLineDrawer;

            var d2model         = D2LabelModel.D2Model;
            // The argument is cast directly; a result that is not an ISimpleProfileResult throws
            // here.
            d2model.ProfileLine = ((ISimpleProfileResult)result).ProfileLine;
        }

        /// <summary>
        /// 表示位置
        /// </summary>
        public override void DefaultLocation()
        {
            // Clears the offset and hands placement back to the label's automatic positioning.
            D2LabelModel.DefaultLoation();
        }

        public override void UpdateText()
        {
            var text    = SimpleProfileResultTextUtility.CreateTextString(this);
            Text = text;
        }

        #region event handler 
        void ProfileLine_LineNumberChanged(object sender, EventArgs e)
        {
            UpdateText();
        }

        #endregion
    }
}
