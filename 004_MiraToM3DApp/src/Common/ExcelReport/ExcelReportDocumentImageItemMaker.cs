/*
 * Renders the current state of a document form into a bitmap for an Excel report, together with
 * the document's display name. MakeDocumentImage picks a renderer by the form's mode, and the
 * two-pane renderer splits the target area and calls the 3D and 2D renderers once per pane. Those
 * renderers temporarily change shared state to suit the output size: application magnification,
 * fonts, label offsets, scale line width, colour guide magnification, figure sizes and the form's
 * frozen state. They render, then restore that state in finally blocks. When no renderer yields an
 * image, a white bitmap is used, and the form then draws its viewer objects onto whichever image
 * results.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Common.FileIO;
using MiraTo.M3DApp.Excel;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Common.ExcelReport
{
    partial class ExcelReportDocumentImageItemMaker : IExcelReportItemMaker
    {
        /// <summary>
        /// Only the document and form are required; when a text or figure array is null, its
        /// rescaling step is skipped.
        /// </summary>
        public ExcelReportDocumentImageItemMaker(D3MeasurementDocument document, IDocumentForm documentForm, IMeasurementResultText[] d3MeasResultTexts = null, IMeasurementResultText[] d2MeasResultTexts = null, IExcelReportD3Figure[] d3Figures = null)
        {
            this.document = document;
            this.documentForm = documentForm;
            this.d3MeasResultTexts = d3MeasResultTexts;
            this.d2MeasResultTexts = d2MeasResultTexts;
            this.d3Figures = d3Figures;
        }

        #region IExcelReportItemMaker メンバ

        /// <summary>
        /// The explicit interface form returns the same item as the typed Make.
        /// </summary>
        IExcelReportItem IExcelReportItemMaker.Make()
        {
            return this.Make();
        }

        #endregion
        public ExcelReportDocumentImageItem Make()
        {
            ExcelReportDocumentImageItem item = new ExcelReportDocumentImageItem();
            // If naming or rendering throws, the partly filled item is disposed, which releases
            // any image already set, and the exception is rethrown unchanged.
            try
            {
                item.DocumentName = document.DisplayName;

                item.DocumentImage = ExcelReportDocumentImageItemMaker.MakeDocumentImage(this.documentForm, this.d3MeasResultTexts, this.d2MeasResultTexts, this.d3Figures);

                return item;
            }
            catch
            {
                if (item != null)
                {
                    item.Dispose();
                }
                throw;
            }
        }

        private static Image MakeDocumentImage(IDocumentForm documentForm, IMeasurementResultText[] d3MeasResultTexts = null, IMeasurementResultText[] d2MeasResultTexts = null, IExcelReportD3Figure[] d3Figures = null)
        {
            IExcelReportConfig excelReportConfig = AppProperties.M3DConfig.ExcelReportConfig;

            // The configured size may have a side of 0 or less; the 3D and two-pane renderers fill
            // that side in from the view's aspect.
            Size documentImageSize = excelReportConfig.DocumentImageSize;

            Image documentImage;
            // The two-pane check comes first, so a mode that shows both views never reaches the
            // 2D-only branch.
            if (D3DocumentFormModeExtend.IsShowD3AndD2(documentForm.Mode))
            {
                documentImage = ExcelReportDocumentImageItemMaker.Make3D2DDocumentImage(documentForm, documentImageSize, d3MeasResultTexts, d2MeasResultTexts, d3Figures);
            }
            else if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                // The size is passed by ref, so any size the 2D path settles on is the one the
                // white bitmap below uses if that path returns no image.
                documentImage = ExcelReportDocumentImageItemMaker.Make2DDocumentImage(documentForm, ref documentImageSize, d2MeasResultTexts);
            }
            else
            {
                documentImage = ExcelReportDocumentImageItemMaker.Make3DDocumentImage(documentForm, documentImageSize, d3MeasResultTexts, d3Figures);
            }

            // Renderers return null when their view has no drawable area; a blank white bitmap of
            // the configured size is used instead, so the report still has a picture.
            if (documentImage == null)
            {
                if (documentImageSize.Width <= 0)
                {
                    // A missing width follows a 4:3 shape using integer division. Example: height
                    // 600 gives 600 / 3 * 4 = 800, and height 601 also gives 800.
                    documentImageSize.Width = documentImageSize.Height / 3 * 4;
                }
                else if (documentImageSize.Height <= 0)
                {
                    // A missing height works the same way: width 800 gives 800 / 4 * 3 = 600.
                    documentImageSize.Height = documentImageSize.Width / 4 * 3;
                }

                documentImage = new Bitmap(documentImageSize.Width, documentImageSize.Height);
                using (Graphics g = Graphics.FromImage(documentImage))
                {
                    g.Clear(Color.White);
                }
            }
            // The form draws its viewer objects onto the finished image at the configured minimum
            // label font size, whichever renderer produced the image.
            float measResultTextFontSize = excelReportConfig.MeasurementResultLabelAutoFontSize.MinimumFontSize;
            ((IDocumentFormView)documentForm.AsForm).DrawObjectOnViewerControl(documentImage, measResultTextFontSize);

            return documentImage;
        }

        /// <summary>
        /// Renders the two-pane view: each viewer is rendered at its share of imageSize and put
        /// where it stands in the view, on the splitter colour. A side of imageSize that is 0 or
        /// less follows the view's aspect. A form without the two-pane view gives the 3D image.
        /// </summary>
        private static Image Make3D2DDocumentImage(IDocumentForm documentForm, Size imageSize, IMeasurementResultText[] d3MeasResultTexts, IMeasurementResultText[] d2MeasResultTexts, IExcelReportD3Figure[] d3Figures)
        {
            IDocumentFormDoubleView doubleView = documentForm.AsForm as IDocumentFormDoubleView;
            if (doubleView == null)
            {
                return ExcelReportDocumentImageItemMaker.Make3DDocumentImage(documentForm, imageSize, d3MeasResultTexts, d3Figures);
            }

            // A view with no area returns null, and the caller then uses its white bitmap.
            Rectangle viewBounds = doubleView.ViewerControlBounds;
            if (viewBounds.Width <= 0 || viewBounds.Height <= 0)
            {
                return null;
            }
            // Example: a view of 400 x 300 with imageSize 800 x 0 gives height round(800 * 300 /
            // 400) = 600.
            if (imageSize.Width <= 0 && imageSize.Height <= 0)
            {
                imageSize = viewBounds.Size;
            }
            else if (imageSize.Width <= 0)
            {
                imageSize.Width = (int)Math.Round((double)imageSize.Height * viewBounds.Width / viewBounds.Height);
            }
            else if (imageSize.Height <= 0)
            {
                imageSize.Height = (int)Math.Round((double)imageSize.Width * viewBounds.Height / viewBounds.Width);
            }
            // These are the factors from view pixels to image pixels; in the example above both
            // are 2.
            double rx = (double)imageSize.Width / viewBounds.Width;
            double ry = (double)imageSize.Height / viewBounds.Height;
            // Maps a view rectangle into the image by taking it relative to the view's origin and
            // scaling it. Example: with factor 2 and the view at (10, 0), a pane at (210, 0, 200,
            // 300) becomes (400, 0, 400, 600).
            Func<Rectangle, Rectangle> toImage = r => new Rectangle(
                (int)Math.Round((r.X - viewBounds.X) * rx), (int)Math.Round((r.Y - viewBounds.Y) * ry),
                (int)Math.Round(r.Width * rx), (int)Math.Round(r.Height * ry));

            Bitmap documentImage = new Bitmap(imageSize.Width, imageSize.Height);
            using (Graphics g = Graphics.FromImage(documentImage))
            {
                // The splitter colour shows wherever neither pane draws.
                g.Clear(doubleView.SplitterColor);

                // Each pane is rendered at its scaled size and drawn unscaled at its scaled
                // position; a pane that scales to zero width or height is skipped.
                Rectangle d3Bounds = toImage(doubleView.D3ViewerImageDrawingBounds);
                if (d3Bounds.Width > 0 && d3Bounds.Height > 0)
                {
                    using (Image d3Image = ExcelReportDocumentImageItemMaker.Make3DDocumentImage(documentForm, d3Bounds.Size, d3MeasResultTexts, d3Figures))
                    {
                        if (d3Image != null)
                        {
                            g.DrawImage(d3Image, d3Bounds.Location);
                        }
                    }
                }

                Rectangle d2Bounds = toImage(doubleView.D2ViewerImageDrawingBounds);
                if (d2Bounds.Width > 0 && d2Bounds.Height > 0)
                {
                    // The size is copied into a local because the 2D renderer takes it by ref; any
                    // change the renderer makes does not move the pane's position.
                    Size d2Size = d2Bounds.Size;
                    using (Image d2Image = ExcelReportDocumentImageItemMaker.Make2DDocumentImage(documentForm, ref d2Size, d2MeasResultTexts))
                    {
                        if (d2Image != null)
                        {
                            g.DrawImage(d2Image, d2Bounds.Location);
                        }
                    }
                }
            }
            return documentImage;
        }

        private static Image Make2DDocumentImage(IDocumentForm documentForm, ref Size imageSize, IMeasurementResultText[] measResultTexts)
        {
            // No drawable 2D area returns null before any shared state is touched, so nothing
            // needs restoring.
            Size d2ImageSize = documentForm.D2ViewerControl.ImageDrawingSize;

            if (d2ImageSize.Width <= 0 || d2ImageSize.Height <= 0)
            {
                return null;
            }

            IExcelReportConfig excelReportConfig = AppProperties.M3DConfig.ExcelReportConfig;

            // Magnification is read before the try block so the finally block can put back the
            // value held on entry.
            float oldMagnification = M3DApplicationScale.Magnification;

            Dictionary<IMeasurementResultText, Font> oldFonts = null;
            Dictionary<IMeasurementResultD2Label, Point> oldOffsets = null;

            try
            {
                if (measResultTexts != null)
                {
                    double rx, ry;
                    // The ratios come from the viewer, which also takes imageSize by ref. The base
                    // size is imageSize divided by the ratios and truncated; for example, 800 x
                    // 600 at ratios of 2 gives 400 x 300.
                    documentForm.D2ViewerControl.GetDrawingImageSizeRatio(ref imageSize, out rx, out ry);

                    Size baseSize = new Size((int)(imageSize.Width / rx), (int)(imageSize.Height / ry));

                    if (excelReportConfig.MeasurementResultLabelAutoFontSize != null)
                    {
                        oldFonts = ExcelReportDocumentImageItemMaker.AutoMeasurementResultTextFontSize(measResultTexts, baseSize, imageSize, excelReportConfig.MeasurementResultLabelAutoFontSize);
                    }
                    // Each label offset is multiplied by the same ratios, for example (10, -5) at
                    // ratio 2 becomes (20, -10). The original offsets are recorded so the finally
                    // block can restore them.
                    oldOffsets = new Dictionary<IMeasurementResultD2Label, Point>();
                    foreach (IMeasurementResultText measResultText in measResultTexts)
                    {
                        IMeasurementResultD2Label measResultD2Label = measResultText as IMeasurementResultD2Label;
                        if (measResultD2Label != null)
                        {
                            IMeasurementResultD2LabelModel labelModel = measResultD2Label.D2LabelModel;
                            Point offset = labelModel.Offset;
                            Point newOffset = new Point((int)Math.Round(offset.X * rx), (int)Math.Round(offset.Y * ry));
                            labelModel.Offset = newOffset;
                            oldOffsets[measResultD2Label] = offset;
                        }
                    }
                }

                // Magnification is forced to 1 only while the image is rendered, and only when it
                // is not already 1.
                if (oldMagnification != 1.0f)
                {
                    M3DApplicationScale.SetMagnification(1.0f);
                }

                return documentForm.GetD2Image(imageSize);
            }
            finally
            {
                // These restores run whether rendering succeeded or threw: magnification first,
                // then text fonts, then label offsets.
                if (oldMagnification != 1.0f)
                {
                    M3DApplicationScale.SetMagnification(oldMagnification);
                }
                if (oldFonts != null)
                {
                    ExcelReportDocumentImageItemMaker.SetMeasurementResultTextFont(measResultTexts, oldFonts);
                }
                if (oldOffsets != null)
                {
                    foreach (var kv in oldOffsets)
                    {
                        kv.Key.D2LabelModel.Offset = kv.Value;
                    }
                }
            }
        }

        private static Image Make3DDocumentImage(IDocumentForm documentForm, Size imageSize, IMeasurementResultText[] measResultTexts, IExcelReportD3Figure[] figures)
        {
            // No drawable area in the form returns null before the form is frozen.
            Size d3ImageSize = documentForm.ImageDrawingSize;
            if (d3ImageSize.Width <= 0 || d3ImageSize.Height <= 0)
            {
                return null;
            }

            IExcelReportConfig excelReportConfig = AppProperties.M3DConfig.ExcelReportConfig;

            // The form must not already be frozen. This check sits before the try block, so its
            // exception skips the Defreeze in the finally block and leaves the existing freeze in
            // place.
            if (documentForm.IsFrozen)
            {
                throw new InvalidOperationException();
            }
            documentForm.Freeze(false);

            // Each axis gets a scale from the view's drawing size to the requested size; an axis
            // of 0 or less stays NaN and takes the other axis's value. Example: view 400 x 300 and
            // request 0 x 600 give a y scale of 2, then an x scale of 2 and a width of 800.
            double srcXPer = Double.NaN;
            double srcYPer = Double.NaN;
            if (imageSize.Width > 0)
            {
                srcXPer = (double)imageSize.Width / (double)d3ImageSize.Width;
            }
            if (imageSize.Height > 0)
            {
                srcYPer = (double)imageSize.Height / (double)d3ImageSize.Height;
            }
            if (Double.IsNaN(srcXPer))
            {
                srcXPer = srcYPer;
                imageSize.Width = (int)Math.Round(d3ImageSize.Width * srcXPer);
            }
            if (Double.IsNaN(srcYPer))
            {
                srcYPer = srcXPer;
                imageSize.Height = (int)Math.Round(d3ImageSize.Height * srcYPer);
            }
            // Figures are scaled by the smaller axis factor, so a request with a different aspect
            // never enlarges them past either axis.
            double scaleBarSizeMultiply = Math.Min(srcXPer, srcYPer);

            // Each shared setting below is captured before it is changed so the finally block can
            // restore it. If anything throws before scale line width or colour guide magnification
            // is read, the finally block writes 1 into them.
            float oldMagnification = M3DApplicationScale.Magnification;

            Font oldFont = documentForm.D3ViewerControl.D3ViewerData.ApplicationData.Font;
            Dictionary<IMeasurementResultText, Font> oldMeasResultTextFonts = null;
            float oldScaleLineWidth = 1.0f;
            float oldD2ColorGuideMagnification = 1.0f;
            try
            {
                // A new font is installed only when auto sizing returns a different instance; the
                // finally block disposes that instance when it swaps the old font back.
                if (excelReportConfig.AxesScaleAutoFontSize != null)
                {
                    Font newFont = excelReportConfig.AxesScaleAutoFontSize.AutoFontSize(oldFont, d3ImageSize, imageSize);
                    if (newFont != oldFont)
                    {
                        documentForm.D3ViewerControl.D3ViewerData.ApplicationData.Font = newFont;
                    }
                }

                // Scale line width and colour guide magnification are held at 1 while the image
                // renders.
                oldScaleLineWidth = documentForm.D3ViewerControl.D3ViewerData.ApplicationData.ScaleLineWidth;
                documentForm.D3ViewerControl.D3ViewerData.ApplicationData.ScaleLineWidth = 1.0f;

                oldD2ColorGuideMagnification = documentForm.D3ViewerControl.D3ViewerData.ApplicationData.D2ColorGuideMagnification;
                documentForm.D3ViewerControl.D3ViewerData.ApplicationData.D2ColorGuideMagnification = 1.0f;

                if (measResultTexts != null)
                {
                    if (excelReportConfig.MeasurementResultLabelAutoFontSize != null)
                    {
                        oldMeasResultTextFonts = ExcelReportDocumentImageItemMaker.AutoMeasurementResultTextFontSize(measResultTexts, d3ImageSize, imageSize, excelReportConfig.MeasurementResultLabelAutoFontSize);
                    }
                }

                if (figures != null)
                {
                    foreach (var fig in figures)
                    {
                        Size figSize = fig.Size;
                        Size newFigSize = new Size((int)Math.Round(figSize.Width * scaleBarSizeMultiply), (int)Math.Round(figSize.Height * scaleBarSizeMultiply));
                        // Memory is called before the size changes, and pairs with Restore in the
                        // finally block.
                        fig.Memory();
                        fig.Size = newFigSize;
                    }
                }

                if (oldMagnification != 1.0f)
                {
                    M3DApplicationScale.SetMagnification(1.0f);
                }

                return documentForm.GetD3Image(imageSize, false);
            }
            finally
            {
                if (oldMagnification != 1.0f)
                {
                    M3DApplicationScale.SetMagnification(oldMagnification);
                }
                // The using block disposes the auto-sized font after the original font is assigned
                // back. When no new font was installed the references match and nothing is
                // disposed.
                if (documentForm.D3ViewerControl.D3ViewerData.ApplicationData.Font != oldFont)
                {
                    using (documentForm.D3ViewerControl.D3ViewerData.ApplicationData.Font)
                    {
                        documentForm.D3ViewerControl.D3ViewerData.ApplicationData.Font = oldFont;
                    }
                }
                documentForm.D3ViewerControl.D3ViewerData.ApplicationData.ScaleLineWidth = oldScaleLineWidth;
                documentForm.D3ViewerControl.D3ViewerData.ApplicationData.D2ColorGuideMagnification = oldD2ColorGuideMagnification;
                if (oldMeasResultTextFonts != null)
                {
                    ExcelReportDocumentImageItemMaker.SetMeasurementResultTextFont(measResultTexts, oldMeasResultTextFonts);
                }
                // Restore runs for each figure whenever the array is non-null.
                if (figures != null)
                {
                    foreach (var fig in figures)
                    {
                        fig.Restore();
                    }
                }
                // Defreeze comes last, after all viewer state is restored, and releases the Freeze
                // taken before the try block.
                documentForm.Defreeze();
            }
        }


        private static Dictionary<IMeasurementResultText, Font> AutoMeasurementResultTextFontSize(IMeasurementResultText[] measResultTexts, Size srcImageSize, Size destImageSize, IAutoImageFontSize autoFontSize)
        {
            Dictionary<IMeasurementResultText, Font> oldFonts = new Dictionary<IMeasurementResultText, Font>();
            foreach (var measResultText in measResultTexts)
            {
                // Only enabled texts are resized. A text is recorded only when its font instance
                // changes, so the returned map holds exactly the texts to restore, each with its
                // original font.
                if (measResultText.Enable)
                {
                    Font oldFont = measResultText.Font;
                    Font newFont = autoFontSize.AutoFontSize(oldFont, srcImageSize, destImageSize);
                    if (oldFont != newFont)
                    {
                        oldFonts[measResultText] = oldFont;
                        measResultText.SetDisplayProperties(measResultText.BackColor, newFont, measResultText.ForeColor);
                    }
                }
            }
            return oldFonts;
        }

        private static void SetMeasurementResultTextFont(IMeasurementResultText[] measResultTexts, Dictionary<IMeasurementResultText, Font> oldFont)
        {
            foreach (var kv in oldFont)
            {
                // For each recorded text, the auto-sized font currently set is disposed after the
                // original font is put back.
                using (kv.Key.Font)
                {
                    kv.Key.SetDisplayProperties(kv.Key.BackColor, kv.Value, kv.Key.ForeColor);
                }
            }
        }
        private D3MeasurementDocument document;
        private IDocumentForm documentForm;
        private IMeasurementResultText[] d3MeasResultTexts;
        private IMeasurementResultText[] d2MeasResultTexts;
        private IExcelReportD3Figure[] d3Figures;
    }
}
