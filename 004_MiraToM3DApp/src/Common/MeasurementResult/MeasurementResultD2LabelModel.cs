/*
 * Wraps a D2Label drawing object so measurement-result code can reach it through
 * IMeasurementResultD2LabelModel, with each display property passed straight through to the
 * wrapped label. The non-generic subclass supplies a new D2Label. The generic form takes any
 * D2Label subtype and exposes it both as that type and as ID2Model.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果表示用ラベル
    /// </summary>
    internal class MeasurementResultD2LabelModel : MeasurementResultD2LabelModel<D2Label>
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MeasurementResultD2LabelModel() : base(new D2Label()) { }
    }

    /// <summary>
    /// 測定結果表示用ラベル
    /// </summary>
    internal class MeasurementResultD2LabelModel< T> : IMeasurementResultD2LabelModel, IDisposable where T : D2Label
    {
        /// <summary>
        /// ラベルオブジェクト
        /// </summary>
        private T model;
        
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MeasurementResultD2LabelModel(T model)
        {
            // Both flags are set once at construction, so every wrapped label starts with
            // AdjustInMonitor on and centered text, whatever state the passed-in label had.
            this.model = model;
            this.model.AdjustInMonitor = true;
            this.model.TextAlign = ContentAlignment.MiddleCenter;
        }
        
        /// <summary>
        /// 終了処理
        /// </summary>
        public void Dispose()
        {
            // Releases only the reference to the label; nothing is called on the label itself.
            this.model = default(T);
        }
        

        /// <summary>
        /// テキストオブジェクト
        /// </summary>
        ID2Model IMeasurementResultD2LabelModel.D2Model { get { return this.model; } }
        /// <summary>
        /// テキストオブジェクト
        /// </summary>
        public T D2Model { get { return this.model; } }

        /// <summary>
        /// テキストオフセット位置
        /// </summary>
        public virtual Point Offset { get { return this.model.Offset; } set { this.model.Offset = value; } }

        /// <summary>
        /// 境界
        /// </summary>
        public RectangleF Bounds { get { return this.model.DrawingBounds; } }

        /// <summary>
        /// 背景色
        /// </summary>
        public Color BackColor {
            get
            {
                return this.model.BackColor;
            }
            set
            {
                // The frame color is always written together with the background, so the frame is
                // drawn in the fill color and does not stand out. The getter reports only
                // BackColor.
                this.model.BackColor = value;
                this.model.FrameColor = value;
            }
        }

        /// <summary>
        /// フォント
        /// </summary>
        public Font Font { get { return this.model.Font; } set { this.model.Font = value; } }

        /// <summary>
        /// テキスト色
        /// </summary>
        public Color ForeColor { get { return this.model.ForeColor; } set { this.model.ForeColor = value; } }

        /// <summary>
        /// 有効
        /// </summary>
        public bool Enabled { get { return this.model.Enabled; } set { this.model.Enabled = value; } }

        /// <summary>
        /// テキスト
        /// </summary>
        public string Text { get { return this.model.Text; } set { this.model.Text = value; } }
    }
}
