/*
 * Lets the user mark three sections on the profile chart as start/end point pairs. When all six
 * points are in, it passes them to MeasureCircle2Points and reports the circle as an
 * ExtendDepthCircle through BaseDataCreated. Whether the count is even or odd decides whether the
 * next click starts or ends a section. DrawChart shades each completed pair as a full-height
 * translucent band and then draws the trial circle. UpdateGuide builds that trial circle while a
 * section is open, using the points so far plus the mouse point as the pending end. A failed fit
 * drops the last point, while a successful one raises the event and clears the points.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Profile.Extend.Circle;
using MiraTo.M3DApp.Profile.Extend.Depth;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;


namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Circle
{
    /// <summary>
    /// TkgCo用の展開図の円工具クラス（区間指定）
    /// </summary>
    internal class ExtendSyteVexCircleSectionsTool :
        ExtendCircleToolBase, IExtendSyteVexCircleTool
    {

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="_document">展開図の編集に使用するCADドキュメント</param>
        /// <param name="_chartOperator">展開図チャートのオペレータ</param>
        /// <param name="_extendOperation">マウスボタンに操作に対応するオペレーション／param>
        /// <param name="_profileChartControl">展開図のチャートコントロール</param>
        /// <param name="_setting">展開図のオプション設定情報</param>
        public ExtendSyteVexCircleSectionsTool(
            D3MeasurementDocument _document,
            ProfileChartOperator _chartOperator,
            ExtendProfileMouseOperation _extendOperation,
            IProfileChartControl _profileChartControl,
            ExtendProfileSetting _setting) :
            base(_document, _chartOperator, _extendOperation, _profileChartControl, _setting) { }

        #endregion コンストラクタ



        #region イベント

        /// <summary>
        /// 円の計測結果が作成された通知イベント
        /// </summary>
        public event EventHandler<ExtendDepthBaseDataCreatedEventArgs> BaseDataCreated = null;

        #endregion イベント



        #region IExtendSyteVexCircleTool

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            // Shows the start-point prompt when no points exist yet, because zero is even.
            UpdateMessage();
        }


        /// <summary>
        /// 後始末
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();

            // Without a profile result, DrawChart returns early, so no points, shading or guide
            // are drawn.
            CurrentProfileResult = null;
        }


        /// <summary>
        /// チャートへの描画
        /// </summary>
        /// <param name="_g">チャート描画クラス</param>
        public override void DrawChart(Graphics3D _g)
        {
            // Points and sections refer to the current profile result, so drawing is skipped while
            // the tool is inactive or has no result.
            if (!Active) return;
            if (CurrentProfileResult == null) return;

            DrawMeasurePoint(_g);


            // Alpha 128 of 255 makes the red bands half transparent so the profile stays visible;
            // the using block disposes the brush after the loop.
            using (Brush brush = new SolidBrush(Color.FromArgb(128, Color.Red)))
            {
                int y0 = profileChartControl.ChartControls.VerticalAxis.IStartPos;
                int y1 = profileChartControl.ChartControls.VerticalAxis.IEndPos;
                // The axis start may lie below or above its end, so the top edge and height are
                // normalized, e.g. IStartPos 400 and IEndPos 50 give y 50 and height 350.
                int y = Math.Min(y0, y1);
                int height = Math.Abs(y0 - y1);

                // 網掛け領域を表示する。
                for (int pIndex = 1; pIndex < pointIndices.Count; pIndex += 2)
                {
                    // パネル座標を画面座標に変換
                    PointF mp0 = GetMeasurePoint(pointIndices[pIndex - 1]);
                    // The loop steps by two and pairs the points as (0,1), (2,3) and (4,5); a
                    // trailing start point without an end gets no band.
                    PointF mp1 = GetMeasurePoint(pointIndices[pIndex]);
                    // Converts chart values to pixel positions so the band can be filled in screen
                    // coordinates.
                    Point p0 = profileChartControl.ChartControls.ValueToPosition(mp0);
                    Point p1 = profileChartControl.ChartControls.ValueToPosition(mp1);

                    // Taking the minimum and the absolute difference makes a band independent of
                    // pick order, e.g. X values 300 and 120 give x 120 and width 180.
                    int x = Math.Min(p0.X, p1.X);
                    int width = Math.Abs(p0.X - p1.X);

                    _g.FillRectangle(brush, x, y, width, height);
                }
            }

            // The guide is drawn last so it appears on top of the shaded bands.
            DrawGuileEllipse(_g);
        }


        /// <summary>
        /// 計測点リストをクリアする
        /// </summary>
        public void ClearMeasurementPoints()
        {
            // Also called after a successful measurement, so a new set of three sections can
            // start.
            ClearPoints();
        }

        #endregion IExtendSyteVexCircleTool



        #region IExtendCircleToolBase_Imple

        /// <summary>
        /// ガイドメッセージを更新する
        /// </summary>
        protected override void UpdateMessage()
        {
            // An even count means the next click opens a section and an odd count means it closes
            // one, e.g. 0, 2 and 4 show the start prompt, while 1, 3 and 5 show the end prompt.
            if (pointIndices.Count % 2 == 0)
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.CircleStartPoint);
            else
                profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.CircleEndPoint);
        }


        /// <summary>
        /// ガイドを更新する
        /// </summary>
        /// <param name="mousePoint"></param>
        protected override void UpdateGuide(int mousePoint)
        {
            // 区間：開始位置の指定が終わってからでないとガイドを作成しない。
            if (pointIndices.Count % 2 != 1) return;

            // 区間指定
            var tempPointIndices = new List<int>();
            // Copying keeps the mouse point out of pointIndices, e.g. three stored points give a
            // trial list of start0, end0, start1 and the mouse point.
            tempPointIndices.AddRange(pointIndices);
            tempPointIndices.Add(mousePoint);

            // A failed fit stores null in guideEllipse and requests no repaint.
            guideEllipse = ExtendCircleMeasurement.MeasureCircle2Points(tempPointIndices.ToArray(), currentProfileResult);
            if (guideEllipse != null) chartOperator.Invalidate();
        }


        /// <summary>
        /// 計測点が追加された時のイベント
        /// </summary>
        /// <param name="point">計測点の番号</param>
        protected override void PointIndicesAdded(int point)
        {
            // 円測定が完了するまで何もしない。
            if (pointIndices.Count < 6)
            {
                // Until three sections are complete, only repaint and advance the start/end
                // prompt.
                chartOperator.Invalidate();
                UpdateMessage();

                return;
            }


            // 円測定
            ExtendCircle circle = null;
            // Passes all six indices, i.e. three start/end pairs, to the section-based fit.
            circle = ExtendCircleMeasurement.MeasureCircle2Points(pointIndices.ToArray(), currentProfileResult);


            // 円測定エラー
            if (circle == null)
            {
                M3DMessageBox.Show(ExtendProfileMessageResource.CircleMeasureError);

                // エラーの点は削除
                pointIndices.RemoveAt(pointIndices.Count - 1);

                // Only the last end point is dropped, so the count returns to five and the
                // end-point prompt invites a new end for the third section.
                chartOperator.Invalidate();
                UpdateMessage();

                return;
            }


            // 展開図の深さ計測の基準情報
            var baseData = new ExtendDepthCircle(
                circle.Radius.Value, new PointD(circle.Center.X, circle.Center.Y), circle.Unit);


            // 通知イベント
            if (BaseDataCreated != null)
            {
                // Handlers run synchronously with the circle's radius, center and unit before the
                // points are cleared below.
                var arg = new ExtendDepthBaseDataCreatedEventArgs(baseData);
                BaseDataCreated(this, arg);
            }


            // 計測点リストのクリア
            ClearMeasurementPoints();
        }

        #endregion IExtendCircleToolBase_Imple

    }
}
