/*
 * Builds display strings for point-height and base-height results and manages the text groups that
 * show them. A point height is shown as its number in brackets followed by the height; a base
 * height is shown with the base-height caption in brackets instead of a number.
 * PointHeightMeasurementResultText registers both groups in the shared text collection when it is
 * constructed. It forwards the point-height group's enable changes as its own event, switches both
 * groups together, and tracks at most one base-height text, adding it to the collection and
 * removing it again.
 */
using System;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common;

namespace MiraTo.M3DApp.PointHeight
{
    // 点高さ文字列作成ユーティリティ
    internal static class PointHeightResultTextUtility
    {
        // 点高さ文字列作成
        public static String CreatePointHeightTextString(
            IMeasurementResultNumbering numbering,
            IMeasurementResultText text)
        {
            // A direct cast, so text whose result is not a point height throws
            // InvalidCastException.
            PointHeightResult result = (PointHeightResult)text.Result;
            // 表示文字列作成
            MeasurementValue value = result.Value;
            // For example, result number 3 with a height string of 1.25 gives [3]1.25.
            return String.Format("[{0}]{1}",
                numbering.GetNumber(result),
                MeasurementValueStringMaker.GetPointHeightString(value));
        }

        // ベースハイト文字列作成
        public static String CreateBaseHeightTextString(
            IMeasurementResultText text)
        {
            // Here the cast is to BaseHeightData, so only base-height texts can be passed in.
            MeasurementValue value = ((BaseHeightData)text.Result).Value;
            return String.Format("[{0}]{1}",
                MessageResource.BaseHeight,
                MeasurementValueStringMaker.GetPointHeightString(value));
        }
    }

    // 点高さ計測結果テキスト
    internal class PointHeightMeasurementResultText
    {
        // 点高さ計測結果のテキストグループ
        IMeasurementResultTextGroup textGroup;
        // ベースハイトのテキストグループ
        IMeasurementResultTextGroup baseHeightTextGroup;
        // テキスト
        private MeasurementResultTextCollection texts;
        // テキスト描画操作
        private MeasurementResultTextRenderer renderer;
        // ベースハイトのテキスト
        private IMeasurementResultText baseHeightText;

        #region コンストラクタ

        // 点高さ計測結果テキストコンストラクタ
        public PointHeightMeasurementResultText(
            IMeasurementResultTextGroup textGroup,
            IMeasurementResultTextGroup baseHeightTextGroup,
            MeasurementResultTextCollection texts,
            MeasurementResultTextRenderer renderer)
        {
            this.textGroup = textGroup;
            this.baseHeightTextGroup = baseHeightTextGroup;
            this.texts = texts;
            this.renderer = renderer;
            this.baseHeightText = null;
            // Both groups are registered in the shared collection as soon as the object is built.
            this.texts.AddTextGroup(this.textGroup);
            this.texts.AddTextGroup(this.baseHeightTextGroup);

            // テキスト表示のイベントを組む。
            this.textGroup.EnableChanged += new EventHandler(
                (object sender, EventArgs e) =>
                {
                    // Only the point-height group's change is forwarded; a change in the
                    // base-height group raises nothing here.
                    if (this.EnableChanged != null)
                    {
                        this.EnableChanged(this, e);
                    }
                }
            );

        }

        #endregion

        #region イベント

        // テキスト表示が変更された時に発生する
        public event EventHandler EnableChanged;

        #endregion

        #region プロパティ

        // 計測結果のテキスト
        public IMeasurementResultText[] Texts
        {
            get { return this.texts.Texts; }
        }

        // 有効フラグ
        public Boolean Enabled
        {
            get
            {
                // The getter reads only the point-height group; the setter keeps the base-height
                // group in step with it.
                return this.textGroup.Enabled;
            }
            set
            {
                this.textGroup.Enabled = value;
                this.baseHeightTextGroup.Enabled = value;
            }
        }

        #endregion

        #region メソッド

        // テキストを更新する
        public void UpdateText()
        {
            // Refreshes only the texts of point-height results; the base-height text is left as it
            // is.
            this.renderer.UpdateText(typeof(PointHeightResult));
        }

        // ベースハイトのテキストを設定する
        public void SetBaseHeighText(IMeasurementResultText text)
        {
            // Only the text passed last is tracked, and DisposeBaseHeightText removes only that
            // one.
            this.texts.AddText(new IMeasurementResultText[] { text });
            this.baseHeightText = text;
        }

        // ベースハイトのテキストを破棄する
        public void DisposeBaseHeightText()
        {
            // Does nothing when no base-height text is set, so repeated calls have no further
            // effect.
            if (this.baseHeightText != null)
            {
                this.texts.RemoveText(new IMeasurementResultText[] { baseHeightText });
                // Removed from the collection before disposal, so the collection never holds the
                // disposed text.
                this.baseHeightText.Dispose();
                this.baseHeightText = null;
            }
        }

        #endregion
    }
}
