/*
 * Sets up a white marker figure for the 3D point-height view, sizing its head radius, line length
 * and line width through the application scale. It subscribes to the static scale Changed event in
 * the constructor and unsubscribes in Dispose. Each scale change recomputes all three sizes from
 * the stored head size, so a value set through HeadSize survives rescaling.
 */
using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.PointHeightEx
{
    //-------------------------------------------------------
    // 3D 任意点高さ表示 標線クラス
    //-------------------------------------------------------
    internal class D3PointHeightExMark : D3Machibari
    {
        double headSize = 1.0;

        public D3PointHeightExMark(D3ViewerData data, IRenderer renderer)
            : base(data, renderer)
        {
            this.LineColor = Color.White;
            SetFigureSize();
            M3DApplicationScale.Changed += AutoFontSize_Changed;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The event is static, so without this removal it would keep a reference to this mark
            // after disposal.
            M3DApplicationScale.Changed -= AutoFontSize_Changed;
        }

        public double HeadSize {
            set {
                headSize = value;
                // Same formula as SetFigureSize; for example, a head size of 2 passes 0.0026 to
                // GetFigureDrawingSizeD.
                this.HeadRadius = M3DApplicationScale.GetFigureDrawingSizeD(headSize * 0.0013);
            }
        }


        private void SetFigureSize()
        {
            this.HeadRadius = M3DApplicationScale.GetFigureDrawingSizeD(headSize * 0.0013);
            this.LineLength = M3DApplicationScale.GetFigureDrawingSizeD(0.2);
            this.LineWidth = M3DApplicationScale.GetFigureDrawingSizeF(1f);
        }

        private void AutoFontSize_Changed(object sender, EventArgs e)
        {
            SetFigureSize();
        }
    }
}
