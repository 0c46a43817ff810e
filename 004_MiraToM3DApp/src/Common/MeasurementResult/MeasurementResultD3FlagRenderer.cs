/*
 * Shows measurement-result texts as flag models in the front layer of a 3D viewer control, and
 * keeps each flag's visibility in step with its text group and the XY clipping. Initialize hooks
 * the application-data change event and Uninitialize unhooks it. Unhooking needs the control
 * reference that Dispose clears, so Uninitialize must run before Dispose. Adding a flag first
 * positions its label against the label rectangles of every text in the collection, then inserts
 * the flag into the front models. Within this class, selection changes and clipping changes both
 * go through SetTextEnabled to decide a text's Enable state.
 */
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    public class MeasurementResultD3FlagRenderer : MeasurementResultTextRenderer
    {
        public MeasurementResultD3FlagRenderer(D3ViewerControl d3Control,
                                               MeasurementResultTextCollection texts,
                                               MeasurementResultDrawingData measurementResultDrawing,
                                               MeasurementResultLabelSetting setting,
                                               IMeasurementResultNumbering numbering)
            : base(texts, measurementResultDrawing, setting, numbering)
        {
            this.d3Control = d3Control;
        }

        public override void Dispose()
        {
            base.Dispose();
            this.d3Control = null;
        }

        public override void Initialize(IViewerControlRenderer renderer)
        {
            base.Initialize(renderer);
            this.d3Control.D3ViewerData.ApplicationData.Change += this.ApplicationData_Change;
        }

        public override void Uninitialize()
        {
            this.d3Control.D3ViewerData.ApplicationData.Change -= this.ApplicationData_Change;
            base.Uninitialize();
        }

        #region Private Member

        private D3ViewerControl d3Control = null;

        #endregion // Private Member

        #region Private Method

        /// <summary>
        /// Every text here must implement IMeasurementResultD3Flag, because otherwise the as-casts
        /// yield null and reading Flag throws. The new flag's display rectangle is computed before
        /// the label rectangles are gathered, so the alignment sees its current position.
        /// </summary>
        protected override void AddTextToControl(IMeasurementResultText text)
        {
            var texts = this.Texts.Texts;
            var flag = (text as IMeasurementResultD3Flag).Flag;

            flag.CalculateDrawingRectOnDisplay();
            int index;

            var array = new Rectangle[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                array[i] = (texts[i] as IMeasurementResultD3Flag).Flag.LabelRectOnDisplay;
            }

            var alignment = new MeasurementResultFlagLabelAlignment();
            alignment.AdjustLabelPosition(this.d3Control.Size, array, flag);

            // The flag goes right after the front model that holds the last text's flag, which
            // keeps flags in collection order. For models [A, F1, B, F2] with F2 as the last
            // text's flag, index becomes 4. With no texts, or no matching model, it goes to index
            // 0.
            index = 0;
            if (texts.Length != 0)
            {
                var lastText = texts[texts.Length - 1] as IMeasurementResultD3Flag;
                for (int addedIndex = 0; addedIndex < this.d3Control.Renderer.FrontModels.ModelCount; addedIndex++)
                {
                    if (this.d3Control.Renderer.FrontModels.GetAt(addedIndex) == lastText.Flag)
                        index = addedIndex + 1;
                }
            }

            this.d3Control.Renderer.FrontModels.Insert(index, flag);
        }

        protected override void RemoveTextFromControl(IMeasurementResultText text)
        {
            var flagText = text as IMeasurementResultD3Flag;
            this.d3Control.Renderer.FrontModels.Remove(flagText.Flag);
        }

        /// <summary>
        /// Both texts are re-evaluated because a change of selection alone can switch the
        /// SelectedResultUnclip rule on or off for them.
        /// </summary>
        protected override void TextSelected(IMeasurementResultText selectedText, IMeasurementResultText unselectedText)
        {
            if (unselectedText != null)
            {
                this.SetTextEnabled(unselectedText);
            }
            if (selectedText != null)
            {
                this.SetTextEnabled(selectedText);
            }
        }

        /// <summary>
        /// A missing or disabled group hides the text outright. Otherwise the text stays shown if
        /// its group is unclipped, or if it is selected and its group unclips selected results.
        /// With X or Y clipping on, the flag's X,Y point must lie in the clipping area; with no
        /// clipping, the text is shown. Enable is written only when the value changes.
        /// </summary>
        protected override void SetTextEnabled(IMeasurementResultText text)
        {
            bool enabled = false;
            var group = this.Texts.GetTextGroup(text);

            if (group != null)
            {
                enabled = group.Enabled;
            }
            if (!enabled)
            {
                if (text.Enable)
                    text.Enable = false;

                return;
            }

            if (group.Unclip || (text.Selected && group.SelectedResultUnclip))
            {
                enabled = true;
            }
            else if (this.d3Control.D3ViewerData.ApplicationData.ClippingData.ClipX ||
                     this.d3Control.D3ViewerData.ApplicationData.ClippingData.ClipY)
            {
                var flag = (text as IMeasurementResultD3Flag).Flag;
                enabled = D3ViewerUtility.IsPointInClippingArea(this.d3Control.D3ViewerData, new Point(flag.X, flag.Y));
            }
            else
            {
                enabled = true;
            }

            if (text.Enable != enabled)
                text.Enable = enabled;
        }

        #endregion // Private Method

        #region Event Handler

        private void ApplicationData_Change(object sender, D3ViewerApplicationDataChangedEventArgs e)
        {
            // A change of the XY clipping moves the shown part of the model, so each text is
            // checked again against the clipping.
            if (e.ChangedData == D3ViewerApplicationChangedData.XYClippingData)
            {
                // Rendering is held while every text is re-checked and is resumed in finally, even
                // if a check throws.
                object obj = this.SuspendRender();
                try
                {
                    foreach (var text in this.Texts.Texts)
                    {
                        this.SetTextEnabled(text);
                    }
                }
                finally
                {
                    this.ResumeRender(obj);
                }
            }
        }

        #endregion // Event Handler
    }
}
