/*
 * Lets the user pick three points on the profile chart, fits a circle through them with
 * MeasureCircle3Points, and reports the result as an ExtendDepthCircle through the BaseDataCreated
 * event. The class overrides the base class's point hooks and works from the inherited
 * pointIndices list. The number of points picked so far decides which prompt is shown. After two
 * points, UpdateGuide fits a trial circle through those two points and the point under the mouse,
 * and stores it in guideEllipse so DrawChart can show it. When the third point arrives,
 * PointIndicesAdded measures the circle. On failure it drops that point, and on success it raises
 * the event and clears all points for the next circle.
 */
using System;
using System.Collections.Generic;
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
    /// TkgCo用の展開図の円工具クラス（3点指定）
    /// </summary>
    internal class ExtendSyteVexCirclePointsTool :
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
        public ExtendSyteVexCirclePointsTool(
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
            // Runs after the base initialization so the prompt matches the current point count,
            // e.g. the first-point prompt when pointIndices is empty.
            base.Initialize();

            UpdateMessage();
        }


        /// <summary>
        /// 後始末
        /// </summary>
        public override void Uninitialize()
        {
            base.Uninitialize();

            // With no profile result, DrawChart returns early, so nothing from this tool is drawn
            // until a new result is set.
            CurrentProfileResult = null;
        }


        /// <summary>
        /// チャートへの描画
        /// </summary>
        /// <param name="_g">チャート描画クラス</param>
        public override void DrawChart(Graphics3D _g)
        {
            // Measure points and the guide circle refer to the current profile result, so drawing
            // is skipped while the tool is inactive or has no result.
            if (!Active) return;
            if (CurrentProfileResult == null) return;

            DrawMeasurePoint(_g);
            // Draws guideEllipse, the trial circle that UpdateGuide computes from the mouse
            // position.
            DrawGuileEllipse(_g);
        }


        /// <summary>
        /// 計測点リストをクリアする
        /// </summary>
        public void ClearMeasurementPoints()
        {
            // Also called after a successful measurement, so a new three-point pick can start
            // right away.
            ClearPoints();
        }

        #endregion IExtendSyteVexCircleTool



        #region IExtendCircleToolBase_Imple

        /// <summary>
        /// ガイドメッセージを更新する
        /// </summary>
        protected override void UpdateMessage()
        {
            // Counts 0, 1 and 2 map to the first, second and third point prompts; other counts
            // leave the current message unchanged.
            switch (pointIndices.Count)
            {
                case 0:
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.CircleFirstPoint);
                    break;
                case 1:
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.CircleSecondPoint);
                    break;
                case 2:
                    profileChartControl.ProfileMeasurementControls.ShowExtendMessage(ExtendProfileMessageResource.CircleThirdPoint);
                    break;
            }
        }


        /// <summary>
        /// ガイドを更新する
        /// </summary>
        /// <param name="mousePoint"></param>
        protected override void UpdateGuide(int mousePoint)
        {
            // A trial circle needs two fixed points plus the mouse point; with fewer points the
            // existing guideEllipse is left untouched.
            if (pointIndices.Count < 2) return;

            // 3点指定
            guideEllipse = ExtendCircleMeasurement.MeasureCircle3Points(pointIndices[0], pointIndices[1], mousePoint, currentProfileResult);
            // A failed fit still stores null in guideEllipse but requests no repaint.
            if (guideEllipse != null) chartOperator.Invalidate();
        }


        /// <summary>
        /// 計測点が追加された時のイベント
        /// </summary>
        /// <param name="point">計測点の番号</param>
        protected override void PointIndicesAdded(int point)
        {
            // 円測定が完了するまで何もしない。
            if (pointIndices.Count < 3)
            {
                // Before the third point, only repaint the new point and move the prompt on, e.g.
                // count 2 shows the third-point prompt.
                chartOperator.Invalidate();
                UpdateMessage();

                return;
            }


            // 円測定
            var circle = ExtendCircleMeasurement.MeasureCircle3Points
                (pointIndices[0], pointIndices[1], pointIndices[2], currentProfileResult);

            // 円測定エラー
            if (circle == null)
            {
                // Remove(point) below deletes the first entry equal to that index, so the count
                // drops back to two and the third-point prompt is shown again.
                M3DMessageBox.Show(ExtendProfileMessageResource.CircleMeasureError);

                // エラーの点は削除
                pointIndices.Remove(point);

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
                // Handlers run synchronously and receive the circle's radius, center and unit
                // before the points are cleared below.
                var arg = new ExtendDepthBaseDataCreatedEventArgs(baseData);
                BaseDataCreated(this, arg);
            }


            // 計測点リストのクリア
            ClearMeasurementPoints();
        }

        #endregion IExtendCircleToolBase_Imple

    }
}
