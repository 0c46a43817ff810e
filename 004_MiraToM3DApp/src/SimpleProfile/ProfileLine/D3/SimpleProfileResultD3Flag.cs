/*
 * A 3D flag for a simple-profile result. Initialize subscribes to the profile line's
 * LineNumberChanged so the text is rebuilt through SimpleProfileResultTextUtility, and Dispose
 * removes that handler when a result is set. The flag object comes from CreateFlag as a
 * SimpleProfileResultD3FlagModel bound to the result's profile line. That model moves to the line
 * start on every render, and DefaultLocation places it there as well.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Measurement;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Properties;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D3
{
    internal sealed class SimpleProfileResultD3Flag : MeasurementResultD3Flag<SimpleProfileResult>
    {

        public override void Dispose()
        {
            if (Result != null)
                Result.ProfileLine.LineNumberChanged -= ProfileLine_LineNumberChanged;

            base.Dispose();
        }
        /// <summary>
        /// 初期化
        /// </summary>
        /// <param name="data"></param>
        /// <param name="renderer"></param>
        /// <param name="numbering"></param>
        /// <param name="result"></param>
        public override void Initialize(D3ViewerData data, IRenderer renderer, IMeasurementResultNumbering numbering, IMeasurementResult result)
        {
            base.Initialize(data, renderer, numbering, result);
            // Pairs with the unsubscribe in Dispose.
            Result.ProfileLine.LineNumberChanged += ProfileLine_LineNumberChanged;
        }
        /// <summary>
        /// 表示位置
        /// </summary>
        public override void DefaultLocation()
        {
            var start = Result.ProfileLine.Location.Start;

            var flag = Flag;
            // Sets the start point at once; the flag model also resets it to the current start on
            // each Render.
            flag.Position = start;
        }
        public override void UpdateText()
        {
            var text    = SimpleProfileResultTextUtility.CreateTextString(this);
            Text = text;
        }
        #region internal method

        /// <summary>
        /// フラグを作成
        /// </summary>
        /// <param name="data"></param>
        /// <param name="renderer"></param>
        /// <returns></returns>
        protected override D3Flag CreateFlag(D3ViewerData data, IRenderer renderer)
        {
            // Reads Result.ProfileLine, so Result must already be set when the base class calls
            // this.
            return new SimpleProfileResultD3FlagModel(data, renderer, Result.ProfileLine);
        }

        #endregion internal method

        #region event handler 
        void ProfileLine_LineNumberChanged(object sender, EventArgs e)
        {
            UpdateText();
        }

        #endregion
    }
}
