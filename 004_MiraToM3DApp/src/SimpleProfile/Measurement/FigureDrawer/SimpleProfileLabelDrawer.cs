/*
 * Draws a result label: a box of text lines, one for each measurement item that passes the filter,
 * each made of name, value and unit. The box is placed relative to the pixel position of the first
 * item's origin, offset by the figure's Location. When Location is not set yet, a default offset
 * is computed from the text size and DefaultAlignment and written back into the figure, so later
 * draws reuse it. Text is measured and drawn under a clip to the chart area, and the chart's font
 * is restored afterwards. The drawn box, clipped to the chart, is left in DrawingBounds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using MiraTo.D3Measurement;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Profile.ChartDrawing;
using MiraTo.M3DApp.SimpleProfile.Measurement.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// ラベル図形描画用クラス。
    /// </summary>
    internal class SimpleProfileLabelDrawer : SimpleProfileFigureDrawerBase<SimpleProfileResultLabel>
    {
        /// <summary>
        /// デフォルトの描画マージン。
        /// </summary>
        private const int DefaultDrawingMargin = 10;

        #region プロパティ
        /// <summary>
        /// 測定結果ストリングを取得。
        /// </summary>
        private MeasurementResultString MeasurementResultString { get; }

        /// <summary>
        /// 測定項目フィルタを取得。
        /// </summary>
        private MeasurementItemFilter MeasurementItemFilter { get; }

        /// <summary>
        /// ラベルのフォントを取得または設定。
        /// </summary>
        public Font Font { get; set; } = new Font("メイリオ", 12);

        /// <summary>
        /// ラベルの文字色を取得または設定。
        /// </summary>
        public Color ForeColor { get; set; } = Color.Black;

        /// <summary>
        /// ラベルの背景を取得または設定。
        /// </summary>
        public Color BackColor { get; set; } = Color.White;

        /// <summary>
        /// 描画したRectangleを取得。
        /// </summary>
        public Rectangle DrawingBounds { get; private set; } = Rectangle.Empty;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="editingMarkDrawer">編集マーク描画オブジェクト。</param>
        /// <param name="measurementResultString">測定結果文字列。</param>
        /// <param name="measurementItemFilter">測定項目フィルタ。</param>
        public SimpleProfileLabelDrawer(
            SimpleProfileFigureEditingMarkDrawer editingMarkDrawer,
            MeasurementResultString measurementResultString,
            MeasurementItemFilter measurementItemFilter)
            : base(editingMarkDrawer)
        {
            // Both objects are kept by reference and handed unchanged to clones.
            this.MeasurementResultString = measurementResultString;
            this.MeasurementItemFilter = measurementItemFilter;
        }
        #endregion

        #region パブリック メソッド

        /// <summary>
        /// オブジェクトの複製を生成。
        /// </summary>
        /// <returns>コピーオブジェクト。</returns>
        public override object Clone()
        {
            SimpleProfileLabelDrawer clone = new SimpleProfileLabelDrawer(
                this.EditingMarkDrawer,
                this.MeasurementResultString,
                this.MeasurementItemFilter);
            this.CopyTo(clone);
            // Font and colours are copied after CopyTo because only this drawer has them. The Font
            // object itself is shared with the clone, not duplicated.
            clone.Font = this.Font;
            clone.ForeColor = this.ForeColor;
            clone.BackColor = this.BackColor;
            return clone;
        }

        /// <summary>
        /// 描画処理。
        /// </summary>
        /// <param name="g">グラフィックオブジェクト。</param>
        public override void Draw(ProfileChartGraphics g)
        {
            // Reset first, so every early return below leaves DrawingBounds empty.
            this.DrawingBounds = Rectangle.Empty;

            if ((this.Figure == null) || (!this.Enabled))
            {
                return;
            }

            // The lines are rebuilt from the figure's items on every draw. When no item produces a
            // line, nothing is drawn.
            string[] labels =
                this.CreateLabelText(this.Figure.MeasurementItems, g.XAxisUnit, g.YAxisUnit);

            //ラベルのテキストが無い
            if (labels.Length == 0)
            {
                return;
            }

            // The temporary chart font copies Font's name, its size cast to int, and ForeColor.
            // For example, 12.5 points becomes 12.
            using (ChartFont chartFont = new ChartFont())
            {
                chartFont.Name = this.Font.Name;
                chartFont.Size = (int)this.Font.Size;
                chartFont.Color = this.ForeColor;
                ChartFont defFont = g.Graphics.Font;
                g.Graphics.Font = chartFont;
                // The finally block restores the previous font and removes the clip on every exit.
                // This includes the early return when the box misses the chart.
                g.Graphics.ClearClipRegions();
                try
                {
                    // テキストサイズ取得用。
                    g.Graphics.ClipRectangle(g.DisplayChartBounds);

                    float drawingHeight = 0;
                    float drawingWidth = 0;
                    foreach (string text in labels)
                    {
                        //^はセットにしたい項目を作成するための記号なので文字数に含まない
                        string t = text.Replace("^", "");

                        float w = g.Graphics.TextWidth(t);
                        drawingWidth = Math.Max(drawingWidth, w);
                        float h = g.Graphics.TextHeight(t);
                        drawingHeight += h;
                    }

                    //描画位置
                    Point loc = new Point(0, 0);
                    {
                        //原点の表示位置
                        Point origin = new Point(0, 0);

                        //原点位置を取得。
                        PointD pos = this.Figure.Result.GetOrigin(
                            this.Figure.MeasurementItems[0]);
                        //描画可能な位置
                        if (!pos.IsNaN)
                        {
                            // MeasurementItems is non-empty here because at least one label line
                            // came from it. The first item's origin is converted from microns per
                            // axis to display units and then to a pixel. A NaN origin leaves the
                            // anchor at pixel (0, 0).
                            double x = pos.X;
                            double y = pos.Y;

                            //ミクロン単位から表示単位に変換
                            x = Calibration.Convert(x, CalibrationUnit.Micron, g.XAxisUnit);
                            y = Calibration.Convert(y, CalibrationUnit.Micron, g.YAxisUnit);

                            //表示位置を取得。
                            origin = g.ValueToPosition(new PointD(x, y));
                        }

                        if (this.Figure.Location != null)
                        {
                            // A stored Location is an offset from the origin pixel, so the label
                            // follows the origin whenever its pixel position changes.
                            loc = origin;
                            loc.Offset(this.Figure.Location.Value);
                        }
                        else
                        {
                            //デフォルトの場所がが取得できなかった場合、設定する
                            Point defPoint =
                                GetDefaultDrawingLocation(new SizeF(drawingWidth, drawingHeight), this.Figure.DefaultAlignment);

                            //パーツが保持しているオリジナルの位置扱いにする
                            if (this.Figure.DefaultOrgLocation != null)
                            {
                                // The default offset is applied to DefaultOrgLocation, and
                                // Location is stored relative to the origin so later draws land on
                                // the same spot through the branch above. Example: origin (200,
                                // 100), DefaultOrgLocation (300, 150) and offset (-50, 10) give
                                // loc (250, 160) and Location (50, 60).
                                loc = this.Figure.DefaultOrgLocation.Value;
                                loc.Offset(defPoint);
                                this.Figure.Location = new Point(loc.X - origin.X, loc.Y - origin.Y);
                            }
                            else
                            {
                                // The default offset itself becomes Location. Because this writes
                                // to the figure, the next draw takes the stored-Location branch.
                                this.Figure.Location = defPoint;
                                loc = origin;
                                loc.Offset(this.Figure.Location.Value);
                            }
                        }

                        // Measured sizes are rounded up so the box fully covers the text.
                        int w = (int)Math.Ceiling(drawingWidth);
                        int h = (int)Math.Ceiling(drawingHeight);

                        //chartに重なっていなければ描画しない。
                        Rectangle stringBounds = new Rectangle(loc.X, loc.Y, w, h);

                        // A box entirely outside the chart is skipped, and the finally block still
                        // restores the font and the clip.
                        if (!stringBounds.IntersectsWith(g.DisplayChartBounds))
                        {
                            return;
                        }

                        // The background is filled over the whole unclipped box before any text is
                        // drawn, so the text sits on BackColor.
                        using (Brush brush = new SolidBrush(this.BackColor))
                        {
                            g.Graphics.FillRectangle(
                                brush, loc.X, loc.Y, w, h);
                        }

                        int drawy = loc.Y;
                        {
                            int drawx = loc.X;
                            for (int i = 0; i < labels.Length; i++)
                            {
                                string text = labels[i];
                                // Text before ^ is drawn at full size. Only the first part after ^
                                // is then drawn, right after it, at 70% size. For size 12 that is
                                // (int)8.4 = 8.
                                string[] text2 = text.Split('^');
                                g.Graphics.TextOut(drawx, drawy, text2[0]);
                                if (text2.Length >= 2)
                                {
                                    // The offset is the full-size width of the first part, rounded
                                    // half away from zero.
                                    int space = (int)Math.Round(g.Graphics.TextWidth(text2[0]), 0, MidpointRounding.AwayFromZero);
                                    int def = chartFont.Size;
                                    try
                                    {
                                        //余った項目文字は少し小さくする
                                        chartFont.Size = (int)(chartFont.Size * 0.7);
                                        g.Graphics.TextOut(drawx + space, drawy, text2[1]);
                                    }
                                    finally
                                    {
                                        chartFont.Size = def;
                                    }
                                }
                                // Each line moves drawy down by the full-size height of that
                                // line's raw text.
                                int lineHeight = (int)g.Graphics.TextHeight(text);
                                drawy += lineHeight;
                            }

                            {
                                // DrawingBounds holds only the part of the box inside the chart.
                                // Marks use the corners of the unclipped box, and each is drawn
                                // only if that corner lies inside the chart.
                                this.DrawingBounds = Rectangle.Intersect(g.DisplayChartBounds, stringBounds);

                                if (this.IsDrawEditingMark)
                                {
                                    //文字の四隅の頂点を編集マーク描画ポイントとする
                                    Point[] points = new Point[]{
                                    stringBounds.Location, 
                                    new Point(stringBounds.Left, stringBounds.Bottom), 
                                    new Point(stringBounds.Right, stringBounds.Top), 
                                    new Point(stringBounds.Right, stringBounds.Bottom), 
                                };
                                    foreach (Point point in points)
                                    {
                                        if (g.DisplayChartBounds.Contains(point))
                                        {
                                            this.DrawEditingMark(g, point);
                                        }
                                    }
                                }

                            }
                        }
                    }

                }
                finally
                {
                    g.Graphics.Font = defFont;
                    g.Graphics.UnClip();
                }

            }

        }
        #endregion

        #region プライベート メソッド

        /// <summary>
        /// 初期描画位置を取得。
        /// </summary>
        /// <param name="drawingSize">描画サイズ。</param>
        /// <param name="alignment">配置。</param>
        /// <returns>描画位置。</returns>
        private static Point GetDefaultDrawingLocation(SizeF drawingSize, ContentAlignment alignment)
        {
            // Returns the offset from the anchor to the box's top-left corner. Bottom places the
            // box DefaultDrawingMargin pixels below the anchor, Top places it above, Right to the
            // right and Left to the left. Middle and Center centre the box on that axis. Example:
            // TopLeft with a 90x40 box gives (-100, -50). A value outside these nine gives (0, 0).
            float top = 0;
            float margin = DefaultDrawingMargin;

            switch (alignment)
            {
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:

                    top += margin;
                    break;

                case ContentAlignment.TopLeft:
                case ContentAlignment.TopCenter:
                case ContentAlignment.TopRight:

                    top -= drawingSize.Height;
                    top -= margin;
                    break;

                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:

                    top -= drawingSize.Height / 2;
                    break;

                default:
                    break;

            }

            float left = 0;
            switch (alignment)
            {
                case ContentAlignment.TopRight:
                case ContentAlignment.MiddleRight:
                case ContentAlignment.BottomRight:

                    left += margin;
                    break;

                case ContentAlignment.TopLeft:
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.BottomLeft:

                    left -= drawingSize.Width;
                    left -= margin;
                    break;

                case ContentAlignment.TopCenter:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.BottomCenter:

                    left -= drawingSize.Width / 2;
                    break;

                default:
                    break;

            }

            // Rounded half away from zero, so centring a 91-pixel width gives -45.5, which becomes
            // -46.
            return new Point(
                (int)Math.Round(left, 0, MidpointRounding.AwayFromZero),
                (int)Math.Round(top, 0, MidpointRounding.AwayFromZero));
        }

        /// <summary>
        /// 描画用ラベルテキストを作成。
        /// </summary>
        /// <param name="measurementItems">測定項目</param>
        /// <param name="xUnit">X軸単位。</param>
        /// <param name="yUnit">Y軸単位。</param>
        string[] CreateLabelText(MeasurementItem[] measurementItems, CalibrationUnit xUnit, CalibrationUnit yUnit)
        {
            // A null filter keeps every item; otherwise only items for which IsPathFilter returns
            // true are listed. Lines that are empty after trimming are dropped, so the result can
            // be empty even when items exist.
            List<string> labels = new List<string>();

            foreach (var item in measurementItems)
            {
                //表示対象のみ
                if ((this.MeasurementItemFilter == null) ||
                     this.MeasurementItemFilter.IsPathFilter(item))
                {
                    string name = this.MeasurementResultString.GetItemName(item.Type);
                    string value = this.MeasurementResultString.GetValueString(item);
                    string unit = this.MeasurementResultString.GetUnitString(item);
                    // Name and value are separated by one space and the unit is appended directly,
                    // so 'Ra', '1.23' and 'µm' give 'Ra 1.23µm'. Trim removes the space when the
                    // name or the value is empty.
                    string line = name + " " + value + unit;
                    line = line.Trim();

                    if (!string.IsNullOrEmpty(line))
                    {
                        labels.Add(line);
                    }

                }
            }

            return labels.ToArray();
        }

        #endregion
    }
}
