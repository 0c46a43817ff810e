/*
 * Base for 3D models of a profile result that draw one D3Line, built from the given renderer and
 * viewer data and tied to the line ROI. Width and color setters pass straight to that line. Render
 * copies Unclip onto the line and draws it, and does nothing while Enabled is false. Dispose
 * releases the line and clears the reference, so the setters and Render must not be used after it.
 */
namespace MiraTo.M3DApp.Profile.D3
{
    using System;
    using System.Drawing;
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Viewer.Core;
    using MiraTo.D3Viewer.Core.D3Model;

    /// <summary>
	/// プロファイル結果による立体モデル。
	/// </summary>
    internal abstract class D3ProfileBasedResultModel : ID3ProfileResultModel, IDisposable
    {
        protected D3ProfileBasedResultModel(D3ViewerData data, IRenderer renderer, LineRoi line)
        {
            this.d3Line = new D3Line(renderer, data);
            d3Line.Roi = line;
        }

        private D3Line d3Line;

        #region ID3Model メンバ

        /// <summary>
        /// 有効／無効の設定を取得または設定します
        /// 無効にすると、このインスタンスは表示されなくなります
        /// </summary>
        /// <value>真のとき表示します</value>
        public virtual bool Enabled { get; set; } = true;

        public virtual void Dispose()
        {
            if (this.d3Line != null) { d3Line.Dispose(); }
            this.d3Line = null;
        }

        #endregion

        #region ID3ProfileResultModel メンバ

        /// <summary>
        /// 線の太さを取得または設定します。
        /// </summary>
        public virtual float LineWidth
        {
            set { d3Line.Width = value; }
        }

        /// <summary>
        /// 線の色を取得または設定します。
        /// </summary>
        public virtual Color LineColor
        {
            set { d3Line.Color = value; }
        }

        public virtual bool Unclip { get; set; }

        public virtual void Render()
        {
            if (!Enabled) { return; }

            // Unclip is copied on each render rather than in its setter, so a change shows on the
            // next Render.
            d3Line.Unclip = Unclip;
            d3Line.Render();
        }

        #endregion
    }
}
