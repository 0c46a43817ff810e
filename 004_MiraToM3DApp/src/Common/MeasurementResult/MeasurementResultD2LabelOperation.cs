/*
 * Turns left-button mouse input over measurement-result labels into selection and dragging. A
 * press hit-tests the enabled labels and keeps the hit one in targetText; for a label that is
 * already selected, it also records the mouse point and the label's current offset. While a
 * selected label is held, each move shifts its offset by the mouse distance from that recorded
 * point. The release applies a final move, or selects a label that was not yet selected. So a
 * first click selects a label, and a later press-and-drag moves it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果テキストの操作
    /// </summary>
    public class MeasurementResultD2LabelOperation : MeasurementResultTextOperation
    {
        /// <summary>
        /// 操作対象のテキスト
        /// </summary>
        private IMeasurementResultD2Label targetText;

        /// <summary>
        /// ドラッグ開始位置(マウス座標)
        /// </summary>
        private Point ptDragStartPos;

        /// <summary>
        /// ドラッグ開始時のオフセット位置
        /// </summary>
        private Point ptPrevLocation;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="texts">測定結果テキスト</param>
        public MeasurementResultD2LabelOperation(MeasurementResultTextCollection texts) : base(texts)
        {
            // IsOperating reports whether targetText is non-null, so it starts cleared.
            this.targetText = null;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.targetText = null;
        }

        /// <summary>
        /// テキスト操作中か
        /// </summary>
        public override bool IsOperating { get { return this.targetText != null; } }

        /// <summary>
        /// 初期化する
        /// </summary>
        public override void Initialize(IViewerControlRenderer renderer)
        {
            base.Initialize(renderer);
            // Clearing the target on Initialize and Uninitialize ends any drag in progress, so a
            // press made before the renderer changed cannot move a label afterwards.
            this.targetText = null;
        }

        /// <summary>
        /// 終了処理
        /// </summary>
        public override void Uninitialize()
        {
            this.targetText = null;
            base.Uninitialize();
        }

        /// <summary>
        /// マウスボタン押下
        /// </summary>
        public override bool MouseDown(object sender, MouseEventArgs e)
        {
            if (!this.Initialized) return false;

            if ((e.Button & MouseButtons.Left) != 0)
            {
                IMeasurementResultD2Label text = GetLabel(e.X, e.Y);
                // A press outside every label clears the target and returns false, so the press is
                // reported as not handled.
                if (text == null)
                {
                    this.targetText = null;
                    return false;
                }

                // Only an already selected label gets drag start data. An unselected one is still
                // stored as the target so that MouseUp can select it.
                if (text.Selected)
                {
                    // 測定結果テキストのドラッグ開始
                    ptDragStartPos = new Point(e.X, e.Y);
                    ptPrevLocation = text.D2LabelModel.Offset;
                }
                this.targetText = text;

                return true;
            }
            return false;
        }

        /// <summary>
        /// マウスボタン処理
        /// </summary>
        public override bool MouseUp(object sender, MouseEventArgs e)
        {
            if (!this.Initialized) return false;

            // A release with no target from a matching press is not handled.
            if ((e.Button & MouseButtons.Left) != 0 && this.targetText != null)
            {
                if (this.targetText.Selected)
                {
                    // マウス移動処理実行.
                    Point ptCurrent = new Point(e.X, e.Y);
                    // The move is applied again at the release point, so the final offset matches
                    // where the button was let go, even with no MouseMove before it.
                    MoveLabel(this.targetText.D2LabelModel, ptDragStartPos, ptPrevLocation, ptCurrent);
                }
                else
                {
                    this.targetText.Selected = true;
                }
                // Clearing the target ends the drag; later moves do nothing until the next press
                // on a label.
                this.targetText = null;

                return true;
            }
            return false;
        }

        /// <summary>
        /// マウス移動
        /// </summary>
        public override bool MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.Initialized) return false;

            if (this.targetText != null && this.targetText.Selected)
            {
                // Rendering is suspended around the offset change, using a new token object that
                // pairs this suspend with its resume.
                object lockObj = new object();
                Renderer.SuspendRender(lockObj);
                // マウス移動処理実行.
                Point ptCurrent = new Point(e.X, e.Y);
                MoveLabel(this.targetText.D2LabelModel, ptDragStartPos, ptPrevLocation, ptCurrent);
                Renderer.ResumeRender(lockObj);
                return true;
            }

            return false;
        }

        /// <summary>
        /// 文字列にヒットしたか判定結果返す。
        /// </summary>
        /// <param name="point">X,Yポイント</param>
        /// <returns> 判定結果：
        /// true：点が文字列の描画された矩形内にある。
        /// false：点が文字列の描画された矩形内にない。</returns>
        public override bool OnText(Point point)
        {
            return (GetLabel(point.X, point.Y) != null);
        }

        /// <summary>
        /// 指定された座標のラベルを取得
        /// </summary>
        /// <param name="x">X座標</param>
        /// <param name="y">Y座標</param>
        /// <returns>ラベル</returns>
        private IMeasurementResultD2Label GetLabel(int x, int y)
        {
            var texts = this.Texts.Texts;
            // The scan runs from the end of the list, so where label bounds overlap, the text
            // added last to the collection wins. Disabled texts are skipped.
            for (int i = texts.Length - 1; i >= 0; i--)
            {
                var text = texts[i];
                if (text.Enable)
                {
                    var label = text as IMeasurementResultD2Label;
                    if (label.D2LabelModel.Bounds.Contains(x, y))
                    {
                        return label;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// テキストの位置を移動する。
        /// </summary>
        /// <param name="label">テキスト</param>
        /// <param name="ptDragStartPos">ドラッグ開始位置</param>
        /// <param name="ptCurrent">現在位置</param>
        /// <param name="ptPrevLocation">テキスト開始位置</param>
        private static void MoveLabel(IMeasurementResultD2LabelModel label, Point ptDragStartPos, Point ptCurrent, Point ptPrevLocation)
        {
            // 移動後の位置を算出
            int nDeltaX = ptCurrent.X - ptDragStartPos.X;
            int nDeltaY = ptCurrent.Y - ptDragStartPos.Y;
            // The new offset is the drag-start offset plus the mouse travel. Example: start point
            // (100,50), start offset (10,10) and current point (130,40) give a delta of (30,-10)
            // and a new offset of (40,0).
            label.Offset = new Point(ptPrevLocation.X + nDeltaX, ptPrevLocation.Y + nDeltaY);
        }
    }
}
