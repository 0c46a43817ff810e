/*
 * Shows measurement-result labels on a 2D viewer control by adding and removing each label's D2
 * model in the control's D2ModelManager, through the base renderer's hooks. The Unclip state comes
 * from the text's group: it is the group's Unclip, or SelectedResultUnclip while the text is
 * selected. It is set when a label is added and updated again in TextSelected. Enable follows the
 * group's Enabled. A text without a group is disabled and is added with Unclip false.
 */
namespace MiraTo.M3DApp.Common.MeasurementResult
{
    using MiraTo.D2Model.Drawing;
    using MiraTo.M3DUI.D2View;

    /// <summary>
    /// D2コントロールに対して、計測結果ラベルを描画する。.
    /// </summary>
    public class MeasurementResultD2LabelRenderer : MeasurementResultTextRenderer
    {
        #region フィールド
        private D2ViewerCtrl d2Control;
        #endregion

        #region コンストラクタ
        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementResultD2LabelRenderer"/> class.
        /// コンストラクタ.
        /// </summary>
        /// <param name="d2Control">対象のD2コントロール.</param>
        /// <param name="texts">計測結果テキストリスト.</param>
        /// <param name="measurementResultDrawing">計測結果表示設定.</param>
        /// <param name="setting">ラベル設定.</param>
        /// <param name="numbering">計測結果の番号割り当て.</param>
        public MeasurementResultD2LabelRenderer(D2ViewerCtrl d2Control, MeasurementResultTextCollection texts, MeasurementResultDrawingData measurementResultDrawing, MeasurementResultLabelSetting setting, IMeasurementResultNumbering numbering)
            : base(texts, measurementResultDrawing, setting, numbering)
        {
            this.d2Control = d2Control;
        }
        #endregion

        /// <summary>
        /// リソースを破棄する。
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            this.d2Control = null;
        }

        #region protected method
        /// <summary>
        /// テキストをコントロールへ追加する.
        /// </summary>
        /// <param name="text">対象テキスト.</param>
        protected override void AddTextToControl(IMeasurementResultText text)
        {
            // The label's D2 model is the object that is registered with and removed from the
            // control.
            IMeasurementResultD2Label d2Label = text as IMeasurementResultD2Label;

            // Unclip is set only for D2Label models. Example: with group.Unclip false and
            // SelectedResultUnclip true, a selected text gets true and an unselected one gets
            // false.
            if (d2Label.D2LabelModel.D2Model is D2Label label)
            {
                IMeasurementResultTextGroup group = this.Texts.GetTextGroup(text);
                if (group != null)
                {
                    label.Unclip = (group.Unclip || (text.Selected && group.SelectedResultUnclip));
                }
                else
                {
                    label.Unclip = false;
                }
            }

            // The model is added whether or not the Unclip branch ran.
            this.d2Control.InnerControl.D2ModelManager.Add(d2Label.D2LabelModel.D2Model);
        }

        /// <summary>
        /// テキストをコントロールから削除する.
        /// </summary>
        /// <param name="text">対象テキスト.</param>
        protected override void RemoveTextFromControl(IMeasurementResultText text)
        {
            IMeasurementResultD2Label d2Label = text as IMeasurementResultD2Label;
            // Removes the same model instance that AddTextToControl registered.
            this.d2Control.InnerControl.D2ModelManager.Remove(d2Label.D2LabelModel.D2Model);
        }

        /// <summary>
        /// 選択状態が変化した際の通知メソッド.
        /// </summary>
        /// <param name="selectedText">選択状態になったテキスト（nullの可能性あり）.</param>
        /// <param name="unselectedText">選択状態が解除されたテキスト（nullの可能性あり）.</param>
        protected override void TextSelected(IMeasurementResultText selectedText, IMeasurementResultText unselectedText)
        {
            // A deselected label falls back to the group's Unclip alone, which drops the selection
            // override. Any ID2ModelEx model is updated here, not only D2Label. A text without a
            // group is left unchanged.
            if (unselectedText != null)
            {
                IMeasurementResultTextGroup group = this.Texts.GetTextGroup(unselectedText);
                if (group != null)
                {
                    if (((IMeasurementResultD2Label)unselectedText).D2LabelModel.D2Model is ID2ModelEx model)
                    {
                        model.Unclip = group.Unclip;
                    }
                }
            }

            // A selected label follows the same rule as the add path for selected text:
            // group.Unclip or SelectedResultUnclip.
            if (selectedText != null)
            {
                IMeasurementResultTextGroup group = this.Texts.GetTextGroup(selectedText);
                if (group != null)
                {
                    if (((IMeasurementResultD2Label)selectedText).D2LabelModel.D2Model is ID2ModelEx model)
                    {
                        model.Unclip = (group.Unclip || group.SelectedResultUnclip);
                    }
                }
            }
        }

        /// <summary>
        /// 計測結果テキストが、D2コントロール用のキャンバスにレンダリングされるかを指定する。
        /// </summary>
        /// <param name="text">対象テキスト.</param>
        protected override void SetTextEnabled(IMeasurementResultText text)
        {
            // Defaults to false, so a text whose group is not found is disabled.
            bool enabled = false;

            IMeasurementResultTextGroup group = this.Texts.GetTextGroup(text);
            if (group != null)
            {
                enabled = group.Enabled;
            }

            // Enable is written only when it differs from the group's state.
            if (text.Enable != enabled)
            {
                text.Enable = enabled;
            }
        }
        #endregion
    }
}
