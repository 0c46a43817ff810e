/*
 * Provides the shared state and helpers for the typed drawers that render measurement figures onto
 * a profile chart. A concrete drawer holds its figure in Figure and exposes it untyped through the
 * interface property. It implements Draw and Clone. Draw implementations call DrawEditingMark,
 * which moves the editing-mark drawer passed to the constructor and draws it. Clone
 * implementations build a new instance with that same mark drawer and call CopyTo to carry over
 * the common settings.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.Profile.ChartDrawing;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 図形描画クラス基本クラス。
    /// </summary>
    /// <typeparam name="T">描画する図形の型。</typeparam>
    internal abstract class SimpleProfileFigureDrawerBase<T> : ISimpleProfileFigureDrawer<T> where T : D3Measurement.SimpleProfile.Figure.ISimpleProfileFigure
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SimpleProfileFigureDrawerBase(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
        {
            // The mark drawer is kept by reference. The Clone methods pass this same instance to
            // their copies, so an original and its clones share one mark drawer and its Location.
            this.EditingMarkDrawer = editingMarkDrawer;
        }

        #region プロパティ
        /// <summary>
        /// 図形を取得または設定。
        /// </summary>
        public T Figure { get; set; }

        /// <summary>
        /// 図形インターフェイスを取得または設定。
        /// </summary>
        D3Measurement.SimpleProfile.Figure.ISimpleProfileFigure ISimpleProfileFigureDrawer.Figure
        {
            get
            {
                return this.Figure;
            }
            set
            {
                // Casting to T throws InvalidCastException when a figure of another type is
                // assigned through the interface.
                this.Figure = (T)value;
            }
        }

        /// <summary>
        ///  図形の型を取得。
        /// </summary>
        public Type FigureType
        {
            // Returns the generic argument, for example ISimpleProfileHorizontalLine for the
            // horizontal line drawer, not the runtime type of the current Figure.
            get { return typeof(T); }
        }

        /// <summary>
        /// 編集マークを描画するかどうかを取得または設定。
        /// </summary>
        public bool IsDrawEditingMark { get; set; }

        /// <summary>
        /// 描画色を取得または設定。
        /// </summary>
        public Color Color { get; set; } = Color.Red;

        /// <summary>
        /// 描画線幅を取得または設定。
        /// </summary>
        public int LineWidth { get; set; } = 1;

        /// <summary>
        /// 編集マーク描画オブジェクトを取得。
        /// </summary>
        protected SimpleProfileFigureEditingMarkDrawer EditingMarkDrawer { get; }

        /// <summary>
        /// 描画オブジェクトに対して有効か無効かを取得または設定。
        /// </summary>
        public bool Enabled { get; set; } = true;
        #endregion

        #region パブリック メソッド

        /// <summary>
        /// 描画処理。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト。</param>
        public abstract void Draw(ProfileChartGraphics g);

        /// <summary>
        /// オブジェクトの複製を生成。
        /// </summary>
        /// <returns>コピーオブジェクト。</returns>
        public abstract object Clone();
        #endregion

        #region プロテクテッド メソッド
        /// <summary>
        /// 編集マーク描画を描画。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト</param>
        /// <param name="location">描画する位置</param>
        protected void DrawEditingMark(ProfileChartGraphics g, Point location)
        {
            // Location is set immediately before Draw because the mark drawer is shared. Keeping
            // the two steps together makes each mark appear at its own point.
            this.EditingMarkDrawer.Location = location;
            this.EditingMarkDrawer.Draw(g);
        }

        /// <summary>
        /// 派生クラスのコピーを生成。
        /// </summary>
        /// <param name="obj">代入先のオブジェクトを取得。</param>
        protected void CopyTo(SimpleProfileFigureDrawerBase<T> obj)
        {
            // Copies only the settings common to all drawers, and Figure is assigned rather than
            // cloned. Derived Clone methods add their own properties after this call. DrawingLine
            // and DrawingBounds results are not carried over.
            obj.Color = this.Color;
            obj.LineWidth = this.LineWidth;
            obj.Figure = this.Figure;
            obj.IsDrawEditingMark = this.IsDrawEditingMark;
            obj.Enabled = this.Enabled;
        }


        #endregion

    }
}
