/*
 * Abstract base for extended-profile tools: subclasses supply the current profile result and the
 * chart drawing, and the base tracks whether the tool is active. Active is set only by Initialize
 * and cleared only by Uninitialize, so overrides must call the base methods to keep it correct.
 * ChartViewInitialized is an empty hook for subclasses.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Measurement.Profile;

namespace MiraTo.M3DApp.Profile.Extend
{
    public abstract class ExtendProfileToolBase
    {
        private Boolean active = false;

        #region メソッド

        /// <summary>
        /// 現在の断面情報
        /// </summary>
        public abstract MiraTo.D3Measurement.Profile.ProfileResult CurrentProfileResult
        { get; set; }

        /// <summary>
        /// チャートの描画を行う
        /// </summary>
        /// <param name="_g">Graphicsインスタンス</param>
        public abstract void DrawChart(Steema.TeeChart.Drawing.Graphics3D _g);

        #endregion

        #region プロパティ

        /// <summary>
        /// このツールが動作中ならtrue
        /// </summary>
        public Boolean Active
        {
            get
            {
                return this.active;
            }
        }
        #endregion

        /// <summary>
        /// 操作を開始する前の初期化を実行する
        /// </summary>
        public virtual void Initialize()
        {
            this.active = true;
        }
        /// <summary>
        /// 操作終了時の後始末を実行する
        /// </summary>
        public virtual void Uninitialize()
        {
            this.active = false;
        }
        public virtual void ChartViewInitialized()
        {
        }
    }
}
