/*
 * Wraps a 3D and a 2D point-height result-text object and passes enable, update and base-height
 * calls on to them according to the document form mode. Initialize records the mode, enables only
 * the texts that mode shows, and subscribes to their EnableChanged events, which are re-raised
 * with this object as sender. Uninitialize undoes these steps, clearing the Initialized flag
 * first. UpdateText goes through the private D3Text and D2Text properties, which yield null before
 * Initialize, after Uninitialize, or for a view the mode hides, so only shown, initialized texts
 * are refreshed.
 */
using System;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.PointHeight
{
    internal class ComplexedPointHeightMeasurementResultText
    {
        private PointHeightMeasurementResultText d3Text;
        private PointHeightMeasurementResultText d2Text;

        #region ■ Constructor

        public ComplexedPointHeightMeasurementResultText(PointHeightMeasurementResultText d3Text
                                                       , PointHeightMeasurementResultText d2Text)
        {
            this.d3Text = d3Text;
            this.d2Text = d2Text;
        }

        #endregion

        public event EventHandler EnableChanged;

        /// <summary>
        /// Write-only. The value reaches only the texts whose view is shown in the mode that
        /// Initialize stored.
        /// </summary>
        public bool Enabled
        {
            set
            {
                if (D3DocumentFormModeExtend.IsShowD3(DocumentFormMode))
                {
                    this.d3Text.Enabled = value;
                }

                if (D3DocumentFormModeExtend.IsShowD2(DocumentFormMode))
                {
                    this.d2Text.Enabled = value;
                }
            }
        }

        public IMeasurementResultText[] D3Texts
        {
            get { return this.d3Text.Texts; }
        }

        public IMeasurementResultText[] D2Texts
        {
            get { return this.d2Text.Texts; }
        }

        /// <summary>
        /// Null when not initialized or when the 3D view is hidden, so UpdateText skips that text
        /// with its null check.
        /// </summary>
        private PointHeightMeasurementResultText D3Text
        {
            get
            {
                if (Initialized && D3DocumentFormModeExtend.IsShowD3(DocumentFormMode))
                {
                    return this.d3Text;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same rule as D3Text, applied to the 2D view.
        /// </summary>
        private PointHeightMeasurementResultText D2Text
        {
            get
            {
                if (Initialized && D3DocumentFormModeExtend.IsShowD2(DocumentFormMode))
                {
                    return this.d2Text;
                }
                else
                {
                    return null;
                }
            }
        }

        private D3DocumentFormMode DocumentFormMode { get; set; }
        private bool Initialized { get; set; }

        public void Initialize(D3DocumentFormMode documentFormMode)
        {
            DocumentFormMode = documentFormMode;
            if (D3DocumentFormModeExtend.IsShowD3(DocumentFormMode))
            {
                this.d3Text.Enabled = true;
                this.d3Text.EnableChanged += Text_EnableChanged;
            }

            if (D3DocumentFormModeExtend.IsShowD2(DocumentFormMode))
            {
                this.d2Text.Enabled = true;
                this.d2Text.EnableChanged += Text_EnableChanged;
            }

            Initialized = true;
        }

        public void Uninitialize()
        {
            // Cleared first, so UpdateText stops reaching either text while the handlers are being
            // detached.
            Initialized = false;

            // Checks the same stored mode as Initialize, so only the handlers that were attached
            // are removed.
            if (D3DocumentFormModeExtend.IsShowD3(DocumentFormMode))
            {
                this.d3Text.EnableChanged -= Text_EnableChanged;
                this.d3Text.Enabled = false;
            }

            if (D3DocumentFormModeExtend.IsShowD2(DocumentFormMode))
            {
                this.d2Text.EnableChanged -= Text_EnableChanged;
                this.d2Text.Enabled = false;
            }
        }

        public void UpdateText()
        {
            if (D3Text != null)
            {
                D3Text.UpdateText();
            }

            if (D2Text != null)
            {
                D2Text.UpdateText();
            }
        }

        /// <summary>
        /// Unlike Enabled and UpdateText, these calls go to both texts without checking the mode.
        /// </summary>
        public void SetBaseHeighText(IMeasurementResultText d3ResultText, IMeasurementResultText d2ResultText)
        {
            d3Text.SetBaseHeighText(d3ResultText);
            d2Text.SetBaseHeighText(d2ResultText);
        }

        public void DisposeBaseHeightText()
        {
            d3Text.DisposeBaseHeightText();
            d2Text.DisposeBaseHeightText();
        }

        /// <summary>
        /// Re-raises a child's EnableChanged with this wrapper as sender, so listeners see one
        /// source for both views.
        /// </summary>
        private void Text_EnableChanged(object sender, EventArgs e)
        {
            if (EnableChanged != null)
            {
                EnableChanged(this, e);
            }
        }
    }
}
