/*
 * Shared base for the circle tools that place measurement points on the profile chart by clicking.
 * A ChartPlottingOperation built on the same pointIndices list raises CursorMove and Plot; the
 * handlers convert the pointer to a profile sample index, add clicked indices to the list and hand
 * new and hovered indices to the derived class through PointIndicesAdded and UpdateGuide. Derived
 * classes keep a guide circle in guideEllipse, draw the placed points and the guide with the
 * helpers here, and refresh their guide message through UpdateMessage, which ClearPoints also
 * calls. Initialize installs the plotting operation and subscribes; Uninitialize unsubscribes,
 * clears the points and removes it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile.Extend.Circle
{
    /// <summary>
    /// Derived tools implement UpdateMessage, UpdateGuide and PointIndicesAdded; pointIndices holds
    /// sample indices into the current profile, not chart pixels.
    /// </summary>
    public abstract class ExtendCircleToolBase : ExtendProfileToolBase
    {
        // 測定する点の大きさ
        private static readonly Size PointSize = new Size(5, 5);

        /// <summary>
        /// ドキュメントを取得します。
        /// </summary>
        protected readonly D3MeasurementDocument document;

        /// <summary>
        /// プロファイルグラフの操作オブジェクトを取得します。
        /// </summary>
        protected readonly ProfileChartOperator chartOperator;

        /// <summary>
        /// プロファイルグラフのコントロールオブジェクトを取得します。
        /// </summary>
        protected readonly IProfileChartControl profileChartControl;

        /// <summary>
        /// 拡張断面曲線の設定データを取得します。
        /// </summary>
        protected readonly ExtendProfileSetting setting;

        /// <summary>
        /// ガイドの円を取得または設定します。
        /// </summary>
        protected IMeasurementResult guideEllipse;

        /// <summary>
        /// 選択している基準断面曲線の測定結果オブジェクトを取得または設定します。
        /// </summary>
        protected ProfileResult currentProfileResult;

        /// <summary>
        /// 円計測で選択した点をインデックス座標で格納するリストを取得します。
        /// </summary>
        protected readonly List<int> pointIndices = new List<int>();

        /// <summary>
        /// 拡張断面曲線の操作オブジェクトを取得します。
        /// </summary>
        private readonly ExtendProfileMouseOperation extendOperation;

        /// <summary>
        /// プロット・移動の操作オブジェクトを取得します。
        /// </summary>
        private readonly ChartPlottingOperation operation;

        /// <summary>
        /// 断面曲線から真円度を計測したか否かを表す値を取得または設定します。
        /// </summary>
        private bool measureCirculality;

        /// <summary>
        /// <see cref="ExtendCircleToolBase"/> クラスの新しいインスタンスを生成します。
        /// </summary>
        /// <param name="_document">ドキュメントです。</param>
        /// <param name="_chartOperator">プロファイルグラフの操作オブジェクトです。</param>
        /// <param name="_extendOperation">拡張断面曲線の操作オブジェクトです。</param>
        /// <param name="_profileChartControl">プロファイルグラフのコントロールオブジェクトです。</param>
        /// <param name="_setting">設定オブジェクトです。</param>
        protected ExtendCircleToolBase(D3MeasurementDocument _document,
           ProfileChartOperator _chartOperator, ExtendProfileMouseOperation _extendOperation, IProfileChartControl _profileChartControl,
           ExtendProfileSetting _setting)
        {
            this.document = _document;
            this.chartOperator = _chartOperator;
            this.setting = _setting;

            this.extendOperation = _extendOperation;
            this.profileChartControl = _profileChartControl;

            // The plotting operation receives the pointIndices list itself, so points added or
            // cleared here are the ones it sees.
            this.operation = new ChartPlottingOperation(this.profileChartControl.ChartControls.Chart,
                this.profileChartControl.ChartControls.FollowLine, this.pointIndices);

            this.measureCirculality = false;
        }

        /// <summary>
        /// 選択している基準断面曲線の測定結果オブジェクトを取得または設定します。
        /// </summary>
        public override ProfileResult CurrentProfileResult
        {
            get
            {
                return this.currentProfileResult;
            }
            set
            {
                this.currentProfileResult = value;
                // The plotting operation follows the same profile as the tool.
                this.operation.CurrentProfileResult = value;

                // Stored indices refer to samples of the previous profile, so an active tool
                // discards them together with its guide.
                if (this.Active)
                {
                    this.ClearPoints();
                }
            }
        }

        /// <summary>
        /// 断面曲線から真円度を計測したか否かを表す値を取得または設定します。
        /// </summary>
        public bool MeasureCirculality
        {
            get
            {
                return this.measureCirculality;
            }
            set
            {
                this.measureCirculality = value;
            }
        }

        /// <summary>
        /// ツールを選択したときの初期化操作を行います。
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Plotting starts by making this tool's operation the mouse operation's tool
            // operation; Uninitialize sets it back to null.
            this.extendOperation.SetToolOperation(this.operation);

            // A selected measurement figure is deselected when the tool starts, while a selected
            // profile result is kept.
            if (this.document.Results.SelectedResult != null && !(this.document.Results.SelectedResult is ProfileResult))
            {
                this.document.Results.SelectedResult = null;
            }

            this.operation.CursorMove += this.operation_CursorMove;
            this.operation.Plot += this.operation_Plot;
        }

        /// <summary>
        /// ツールの選択を解除したときの終了操作を行います。
        /// </summary>
        public override void Uninitialize()
        {
            this.operation.CursorMove -= this.operation_CursorMove;  
            this.operation.Plot -= this.operation_Plot;

            // Clearing before removing the operation also repaints and resets the guide message,
            // so no placed points remain drawn.
            this.ClearPoints();
            this.extendOperation.SetToolOperation(null);

            base.Uninitialize();
        }

        /// <summary>
        /// 断面曲線に配置したすべての点を削除します。
        /// </summary>
        protected void ClearPoints()
        {
            // Clearing the list also empties what the plotting operation sees, since it holds the
            // same list; UpdateMessage runs last so the message reflects zero points.
            this.pointIndices.Clear();
            this.guideEllipse = null;
            this.chartOperator.Invalidate();
            
            this.UpdateMessage();
        }

        /// <summary>
        /// 拡張断面曲線の設定データを取得します。
        /// </summary>
        protected ExtendProfileSetting Setting
        {
            get
            {
                return this.setting;
            }
        }

        /// <summary>
        /// ガイドメッセージの内容を更新します。
        /// </summary>
        protected abstract void UpdateMessage();

        /// <summary>
        /// ガイドを更新します。
        /// </summary>
        /// <param name="mousePoint">マウス カーソルの位置の断面曲線のインデックス座標です。</param>
        protected abstract void UpdateGuide(int mousePoint);

        /// <summary>
        /// マウスの位置座標から断面曲線のインデックス座標を取得します。
        /// </summary>
        /// <param name="_ptMouse">位置座標です。</param>
        /// <returns>断面曲線のインデックス座標です。</returns>
        protected int GetProfileIndex(Point _ptMouse)
        {
            // The pointer's X in chart values is mapped to a sample index by the profile, and Y is
            // not used; a current profile is required.
            var value = this.profileChartControl.ChartControls.PositionToValue(_ptMouse);
            var result = this.currentProfileResult.XToIndex(value.X);

            return result;
        }

        /// <summary>
        /// 点が並んだ配列から指定したインデックス座標の断面曲線上の描画座標を取得します。
        /// </summary>
        /// <param name="_pointIndices">点が並んだ配列です。</param>
        /// <param name="_index">点が並んだ配列の計測点上のインデックスです。</param>
        /// <returns>断面曲線上の描画座標です。</returns>
        protected PointF GetMeasurePoint(List<int> _pointIndices, int _index)
        {
            // An index past the end of the list yields PointF.Empty, i.e. (0, 0), instead of
            // throwing.
            if (_index < _pointIndices.Count)
            {
                return this.GetMeasurePoint(_pointIndices[_index]);
            }

            return PointF.Empty;
        }

        /// <summary>
        /// 指定したインデックス座標の断面曲線上の描画座標を取得します。
        /// </summary>
        /// <param name="_index">点が並んだ配列の計測点上のインデックスです。</param>
        /// <returns>断面曲線上の描画座標です。</returns>
        protected PointF GetMeasurePoint(int _index)
        {
            // Gives a point in profile values, X from the profile's index mapping and Y from the
            // averaged heights, which callers convert to pixels with ValueToPosition.
            return new PointF((float)this.CurrentProfileResult.IndexToX(_index),
                (float)this.CurrentProfileResult.AveHeightList[_index]);
        }

        /// <summary>
        /// 断面曲線上に計測点を描画します。
        /// </summary>
        /// <param name="_g">ターゲットのグラフィックです。</param>
        protected void DrawMeasurePoint(Steema.TeeChart.Drawing.Graphics3D _g)
        {
            // The 5 × 5 base size is scaled for the display before drawing.
            var pointDrawingSize = M3DApplicationScale.GetFigureDrawingSize(PointSize);

            var width = pointDrawingSize.Width;
            var height = pointDrawingSize.Height;
            var halfWidth = width / 2;
            var halfHeight = height / 2;

            // Points use the colour of the chart's first horizontal cursor, and the brush is
            // disposed after the loop.
            using (Brush lineBrush = new SolidBrush(this.profileChartControl.ChartControls.HCursor1.Color))
            {
                foreach (var pointIndex in this.pointIndices)
                {
                    var measurePoint = this.GetMeasurePoint(pointIndex);
                    var basePoint = this.profileChartControl.ChartControls.ValueToPosition(measurePoint);
                    // Each square is centred on its sample by offsetting half its size.
                    _g.FillRectangle(lineBrush, basePoint.X - halfWidth, basePoint.Y - halfHeight, width, height);
                }
            }
        }

        /// <summary>
        /// ガイドとして円をプロファイルグラフに描画します。
        /// </summary>
        /// <param name="_g">ターゲットのグラフィックです。</param>
        protected void DrawGuileEllipse(Steema.TeeChart.Drawing.Graphics3D _g)
        {
            if (this.guideEllipse == null)
            {
                return;
            }

            // The chart's current pen is saved and restored in finally, so later drawing keeps its
            // pen even if drawing the circle throws.
            var tempPen = _g.Pen;

            using (var pen = new Steema.TeeChart.Drawing.ChartPen(this.setting.GuideColor))
            {
                pen.Width = M3DApplicationScale.GetProfileChartLineDrawingWidth(pen.Width);

                _g.Pen = pen;
                try
                {
                    // guideEllipse must hold an ExtendCircle; the cast throws for any other
                    // result.
                    var circle = (ExtendCircle)this.guideEllipse;
                    // The circle's values are in its own unit, and the profile's XY and Z units
                    // are passed alongside for drawing on the chart axes.
                    ProfileUtility.DrawCircle(this.profileChartControl.ChartControls, _g, 
                        circle.Center, circle.Radius.Value, circle.Unit,
                        this.currentProfileResult.XYCalibration.Unit,
                        this.currentProfileResult.ZCalibration.Unit);
                }
                finally
                {
                    _g.Pen = tempPen;
                }
            }
        }

        /// <summary>
        /// マウス カーソルのカーソル コントロールが存在しているプロファイルグラフ上をマウス カーソルが移動するときに発生するイベントです。
        /// </summary>
        /// <param name="_sender">イベント発生元です。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        private void operation_CursorMove(object _sender, MouseEventArgs _e)
        {
            // Without a profile no pointer position can be mapped to an index.
            if (this.CurrentProfileResult == null)
            {
                return;
            }

            var ptMouse = new Point(_e.X, _e.Y);

            var profileIndex = this.GetProfileIndex(ptMouse);

            var inside = false;
            // The pointer must be inside the chart area and map to a valid sample; otherwise the
            // guide is removed and the chart repainted.
            if (this.profileChartControl.ChartControls.ChartBounds.Contains(ptMouse)
                && this.currentProfileResult.IsValidIndex(profileIndex))
            {
                inside = true;
            }

            if (!inside)
            {
                this.guideEllipse = null;
                this.chartOperator.Invalidate();
                return;
            }

            // Hovering an already placed sample leaves the current guide unchanged.
            if (this.pointIndices.Contains(profileIndex))
            {
                return;
            }

            this.UpdateGuide(profileIndex);
        }

        /// <summary>
        /// プロファイルグラフ上をクリックしたとき、計測点を追加します。同じ点があるときは警告メッセージボックスを表示します。
        /// </summary>
        /// <param name="_sender">イベント発生元です。</param>
        /// <param name="_e">マウスイベント引数です。</param>
        private void operation_Plot(object _sender, MouseEventArgs _e)
        {
            if (this.CurrentProfileResult == null)
            {
                return;
            }

            var ptMouse = new Point(_e.X, _e.Y);

            var profileIndex = this.GetProfileIndex(ptMouse);
            // Clicks off the profile's valid samples are ignored without a message, unlike
            // duplicates, which show an error.
            if (!this.currentProfileResult.IsValidIndex(profileIndex))
            {
                return;
            }

            if (this.pointIndices.Contains(profileIndex))
            {
                M3DMessageBox.Show(MessageResource.SamePlotPoint, MessageResource.Error);
                return;
            }

            this.pointIndices.Add(profileIndex);
            this.PointIndicesAdded(profileIndex);
        }

        /// <summary>
        /// Called once per accepted click with the new index, which is already in pointIndices when
        /// this runs.
        /// </summary>
        protected abstract void PointIndicesAdded(int point);
    }
}
