/*
 * Keeps a pair of drawing models, one for the 3D view and one for the 2D view, for each
 * profile-related measurement result. Each pair goes to one shared 3D renderer and one 2D drawer,
 * which the constructor registers with the document form's viewers and Dispose unregisters. Add
 * picks the model types from the result's runtime type and builds line segments from sample
 * indices on the source profile's center section. Remove and Select find the pair again by the
 * same result key. Style setters push each value to both renderer and drawer and must not be used
 * after Dispose, which nulls both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


using MiraTo.M3DUI;

using MiraTo.M3DApp.Profile.D2;
using MiraTo.M3DApp.Profile.D3;

namespace MiraTo.M3DApp.Profile
{
    /******************************************************************************
     * 
     * @~japanese
     * 形状測定処理モデルコントローラ
     * 
     *****************************************************************************/
    /// <summary>
    /// 
    /// @~english
    /// Shape measurement processed model controller
    /// </summary>
	public class ProfileResultModelController : IDisposable
	{
		/// <summary>
		/// Supplies the 3D viewer renderer and the 2D model manager that the shared renderer,
		/// drawer and each new 3D model are tied to.
		/// </summary>
		IDocumentForm documentForm;
		
		/// <summary>
		/// Source of the Data and Results objects handed to each model that Add creates.
		/// </summary>
		D3MeasurementDocument document;
        /// <summary>
        /// Passed only to D2ProfileLine models, which are created for plain profile results.
        /// </summary>
        ProfileLineCursors.IProfileLineCursorCollection profileLineCursors;

        /// <summary>
        /// One renderer and one drawer are shared by every result; individual models are added to
        /// them rather than to the viewers directly.
        /// </summary>
        D3ProfileResultModelRenderer d3Renderer;
		D2ProfileModelDrawer d2Drawer;

		/// <summary>
		/// Both dictionaries are keyed by the same result instance and filled together in Add, so
		/// Remove and Select can find both halves of a pair.
		/// </summary>
		Dictionary<MiraTo.D3Measurement.IMeasurementResult, ID3ProfileResultModel> d3Models;
        Dictionary<MiraTo.D3Measurement.IMeasurementResult, ID2ProfileResultModel> d2Models;

        /// <summary>
        /// Cached copy returned by the getter; it is not pushed to the renderer or drawer until the
        /// setter runs.
        /// </summary>
        bool profileResultVisible = true;

        /// <summary>
        /// Widths as the caller set them, before scaling; the renderer and drawer only hold the
        /// scaled floats, so these are needed to rescale when the application scale changes.
        /// </summary>
        int widthLineWidth = 1;
        int angleLineWidth = 1;
        int radiusLineWidth = 1;
        int stepHighLineWidth = 1;


		/// <summary>
		/// Creates the shared renderer and drawer and attaches them to the viewers before any
		/// result is added, then subscribes to scale changes.
		/// </summary>
		public ProfileResultModelController(IDocumentForm _documentForm, D3MeasurementDocument _document, ProfileLineCursors.IProfileLineCursorCollection _cursors)
		{
			documentForm = _documentForm;
			document = _document;
            profileLineCursors = _cursors;

			d3Models = new Dictionary<MiraTo.D3Measurement.IMeasurementResult, ID3ProfileResultModel>();
            d2Models = new Dictionary<MiraTo.D3Measurement.IMeasurementResult, ID2ProfileResultModel>();
		

			d3Renderer = new D3ProfileResultModelRenderer();
			d2Drawer = new D2ProfileModelDrawer();

            //D3Model, D2Model の ID3Model, ID2Model の追加のみ行うようにする
			documentForm.D3ViewerControl.Renderer.BackModels.Add(d3Renderer);

			// The drawer and its MeasuringProfileLine are registered as separate models so Select
			// can move the measuring line in front of or behind the drawer's results.
			documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(d2Drawer);
			documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(d2Drawer.MeasuringProfileLine);

			// Unsubscribed in Dispose; without that the static event would keep this controller
			// reachable and keep calling it.
			M3DApplicationScale.Changed += new EventHandler(AutoFontSize_Changed);
		}

        /// <summary>
        /// Disposes every stored model first, then detaches the renderer and drawer from the
        /// viewers; a second call finds empty dictionaries and null fields and does nothing
        /// further.
        /// </summary>
        public void Dispose()
        {
			// A new delegate for the same instance method compares equal to the one added, so this
			// removes the subscription.
			M3DApplicationScale.Changed -= new EventHandler(AutoFontSize_Changed);

            foreach (ID3ProfileResultModel model in d3Models.Values)
            {
                model.Dispose();
            }
            d3Models.Clear();

            foreach (ID2ProfileResultModel model in d2Models.Values)
            {
                (model as IDisposable)?.Dispose();
            }
            d2Models.Clear();

            if (d3Renderer != null)
            {
                // Removed from the viewer before being disposed so the viewer no longer holds a
                // disposed renderer.
                documentForm.D3ViewerControl.Renderer.BackModels.Remove(d3Renderer);

                d3Renderer.Dispose();
                d3Renderer = null;
            }

            if (d2Drawer != null)
            {
                documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(d2Drawer);
                documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(d2Drawer.MeasuringProfileLine);

                // The drawer is only detached and dropped, not disposed.
                d2Drawer = null;
            }
        }

        public D2ProfileModelDrawer D2ModelDrawer
        {
            get { return d2Drawer; }
        }

        public bool ProfileResultVisible
        {
            get { return profileResultVisible; }
            set
            {
                profileResultVisible = value;

                // Visibility is applied to both views together: Enabled on the 3D renderer and a
                // flag on the 2D drawer.
                d3Renderer.Enabled = value;
                d2Drawer.ProfileResultVisible = value;
            }
        }

        public int ProfileResultLineWidth
        {
            // The getter reads only the 3D renderer, which matches the drawer only while values
            // are set through this property; unlike the per-kind widths below, this value is
            // passed on unscaled.
            get { return d3Renderer.ProfileResultLineWidth; }
            set
            {
                d3Renderer.ProfileResultLineWidth = value;
                d2Drawer.ProfileResultLineWidth = value;
            }
        }

        public System.Drawing.Color SelectedProfileResultLineColor
        {
			get { return d3Renderer.SelectedProfileResultLineColor; }
			set 
			{ 
				d3Renderer.SelectedProfileResultLineColor = value;
				d2Drawer.SelectedProfileResultLineColor = value;
			}
        }

		public System.Drawing.Color ProfileResultLineColor
		{
			get { return d3Renderer.ProfileResultLineColor; }
			set
			{
				d3Renderer.ProfileResultLineColor = value;
				d2Drawer.ProfileResultLineColor = value;
			}
		}

		public System.Drawing.Color DirectProfileColor
		{
			// Applies only to the 2D drawer; the 3D renderer has no counterpart here.
			get { return d2Drawer.DirectProfileColor; }
			set
			{
				d2Drawer.DirectProfileColor = value;
			}
		}

        public int WidthLineWidth
        {
            get { return widthLineWidth; }
            set
            {
                widthLineWidth = value;
				// The stored value stays unscaled; the getter returns it, while both views receive
				// the scaled float.
				float scaledWidth = M3DApplicationScale.GetLineDrawingWidthF(value);
                d3Renderer.WidthLineWidth = scaledWidth;
                d2Drawer.WidthLineWidth = scaledWidth;
            }
        }
		public System.Drawing.Color WidthLineColor
		{
			get { return d3Renderer.WidthLineColor; }
			set
			{
				d3Renderer.WidthLineColor = value;
				d2Drawer.WidthLineColor = value;
			}
		}
		public System.Drawing.Color Width1Color
		{
			get { return d3Renderer.Width1Color; }
			set
			{
				d3Renderer.Width1Color = value;
				d2Drawer.Width1Color = value;
			}
		}
		public System.Drawing.Color Width2Color
		{
			get { return d3Renderer.Width2Color; }
			set
			{
				d3Renderer.Width2Color = value;
				d2Drawer.Width2Color = value;
			}
		}

        public int AngleLineWidth
        {
            get { return angleLineWidth; }
            set
            {
                angleLineWidth = value;
				float scaledWidth = M3DApplicationScale.GetLineDrawingWidthF(value);
				d3Renderer.AngleLineWidth = scaledWidth;
                d2Drawer.AngleLineWidth = scaledWidth;
            }
        }
		public System.Drawing.Color AngleLineColor
		{
			get { return d3Renderer.AngleLineColor; }
			set
			{
				d3Renderer.AngleLineColor = value;
				d2Drawer.AngleLineColor = value;
			}
		}

        public int RadiusLineWidth
        {
            get { return radiusLineWidth; }
            set
            {
                radiusLineWidth = value;
				float scaledWidth = M3DApplicationScale.GetLineDrawingWidthF(value);
				d3Renderer.RadiusLineWidth = scaledWidth;
                d2Drawer.RadiusLineWidth = scaledWidth;
            }
        }
		public System.Drawing.Color RadiusLineColor
		{
			get { return d3Renderer.RadiusLineColor; }
			set
			{
				d3Renderer.RadiusLineColor = value;
				d2Drawer.RadiusLineColor = value;
			}
		}

        public int StepHighLineWidth
        {
            get { return stepHighLineWidth; }
            set
            {
                stepHighLineWidth = value;
				float scaledWidth = M3DApplicationScale.GetLineDrawingWidthF(value);
				d3Renderer.StepHighLineWidth = scaledWidth;
                d2Drawer.StepHighLineWidth = scaledWidth;
            }
        }
		public System.Drawing.Color StepHighLineColor
		{
			get { return d3Renderer.StepHighLineColor; }
			set
			{
				d3Renderer.StepHighLineColor = value;
				d2Drawer.StepHighLineColor = value;
			}
		}
		public System.Drawing.Color StepHighBaseColor
		{
			get { return d3Renderer.StepHighBaseColor; }
			set
			{
				d3Renderer.StepHighBaseColor = value;
				d2Drawer.StepHighBaseColor = value;
			}
		}
		public System.Drawing.Color StepHighMeasureColor
		{
			get { return d3Renderer.StepHighMeasureColor; }
			set
			{
				d3Renderer.StepHighMeasureColor = value;
				d2Drawer.StepHighMeasureColor = value;
			}
		}

        /// <summary>
        /// Read only when Add creates a D2ProfileLine, so changing it later does not alter lines
        /// already added.
        /// </summary>
        public bool ParallelLines
        {
            get;
            set;
        }


		public void Initialize()
		{
		}



        public void Uninitialize()
        {
        }

        /// <summary>
        /// Dispatches on the result's runtime type. Width and step-height results are tested before
        /// the general IProfileBasedResult branch, so they get their own models even if they also
        /// implement that interface.
        /// </summary>
        public void Add(MiraTo.D3Measurement.IMeasurementResult result)
        {
            ID3ProfileResultModel d3Model = null;
            ID2ProfileResultModel d2Model = null;

            if (result is MiraTo.D3Measurement.Profile.ProfileResult)
            {
                d3Model = new D3ProfileResultLine(
                    documentForm.D3ViewerControl.Renderer,
                    document.Data,
                    document.Results,
                    (MiraTo.D3Measurement.Profile.ProfileResult)result);
                       
                d2Model = new D2ProfileLine(
                    (MiraTo.D3Measurement.Profile.ProfileResult)result,
                    document.Results,
                    ParallelLines,
                    document.Data.ModelData.ImageSize,
                    profileLineCursors);
            }
            else if (result is MiraTo.D3Measurement.Width.WidthResult)
            {
                MiraTo.D3Measurement.Width.WidthResult wr = (MiraTo.D3Measurement.Width.WidthResult)result;
                MiraTo.D3Measurement.Profile.ProfileResult pr = wr.SourceProfile;

                // roi is the whole profile line; roi1 and roi2 are segments between pairs of
                // center-section sample indices.
                MiraTo.D2Model.Roi.LineRoi roi = pr.ProfileLine.Location.Line;
                // Width1Indices and Width2Indices each need at least two entries, or GetRoi's
                // indexing throws.
                MiraTo.D2Model.Roi.LineRoi roi1 = GetRoi(pr, wr.Width1Indices[0], wr.Width1Indices[1]);
                MiraTo.D2Model.Roi.LineRoi roi2 = GetRoi(pr, wr.Width2Indices[0], wr.Width2Indices[1]);

                d3Model = new MiraTo.M3DApp.Profile.Width.D3ProfileWidthResultModel(
                        document.Data,
                        documentForm.D3ViewerControl.Renderer,
                        roi,
                        roi1,
                        roi2);
                d2Model = new MiraTo.M3DApp.Profile.Width.D2ProfileWidthResultModel(roi, roi1, roi2);

            }
            else if (result is MiraTo.D3Measurement.StepHigh.StepHighResult)
            {
                var shr = (MiraTo.D3Measurement.StepHigh.StepHighResult)result;
                var prof = shr.SourceProfile;

                var profRoi = prof.ProfileLine.Location.Line;
                var baseRoi1 = GetRoi(prof, shr.BaseIndices[0], shr.BaseIndices[1]);
                // In OneArea mode the second base area is LineRoi.Empty and BaseIndices[2] and [3]
                // are never read; other modes need four base indices.
                var baseRoi2 = shr.Mode == MiraTo.D3Measurement.StepHigh.StepHighAreasMode.OneArea ? MiraTo.D2Model.Roi.LineRoi.Empty : GetRoi(prof, shr.BaseIndices[2], shr.BaseIndices[3]);
                var measRoi = GetRoi(prof, shr.MeasureIndices[0], shr.MeasureIndices[1]);

                d3Model = new MiraTo.M3DApp.Profile.StepHigh.D3ProfileStepHighResultModel(document.Data, documentForm.D3ViewerControl.Renderer, profRoi, baseRoi1, baseRoi2, measRoi);
                d2Model = new MiraTo.M3DApp.Profile.StepHigh.D2ProfileStepHighResultModel(profRoi, baseRoi1, baseRoi2, measRoi);

            }
            else if (result is MiraTo.D3Measurement.Profile.IProfileBasedResult)
            {
                // Angle and radius models draw only the source profile line. Other profile-based
                // result types leave both models null.
                MiraTo.D2Model.Roi.LineRoi roi = ((MiraTo.D3Measurement.Profile.IProfileBasedResult)result).SourceProfile.ProfileLine.Location.Line;

                if (result is MiraTo.D3Measurement.Angle.AngleResult)
                {
                    d3Model = new MiraTo.M3DApp.Profile.Angle.D3ProfileAngleResultModel(
                        document.Data,
                        documentForm.D3ViewerControl.Renderer,
                        roi);
                    d2Model = new MiraTo.M3DApp.Profile.Angle.D2ProfileAngleResultModel(
                        roi);
                }
                else if (result is MiraTo.D3Measurement.Radius.RadiusResult)
                {
                    d3Model = new MiraTo.M3DApp.Profile.Radius.D3ProfileRadiusResultModel(
                        document.Data,
                        documentForm.D3ViewerControl.Renderer,
                        roi);
                    d2Model = new MiraTo.M3DApp.Profile.Radius.D2ProfileRadiusResultModel(
                        roi);
                }
            }

            // Results with no matching type are ignored and nothing is stored.
            if (d3Model == null)
                return;

            // Dictionary.Add throws ArgumentException if this result was already added; this
            // happens before the renderer and drawer are touched, so they stay unchanged.
            d3Models.Add(result, d3Model);
            d2Models.Add(result, d2Model);


            d3Renderer.Add(d3Model);
            d2Drawer.Add(d2Model);
        }

        /// <summary>
        /// Builds a segment between two samples of the profile's center section. For example,
        /// indices 10 and 25 give a line from (XAxis[10], YAxis[10]) to (XAxis[25], YAxis[25]).
        /// </summary>
        private static MiraTo.D2Model.Roi.LineRoi GetRoi(MiraTo.D3Measurement.Profile.ProfileResult _profile, int _index1, int _index2)
        {
            return new MiraTo.D2Model.Roi.LineRoi(_profile.CenterSection.XAxis[_index1], _profile.CenterSection.YAxis[_index1],
                                                        _profile.CenterSection.XAxis[_index2], _profile.CenterSection.YAxis[_index2]);
        }

        /// <summary>
        /// A null or unknown result is a no-op. Each model is taken out of its renderer or drawer
        /// before it is disposed.
        /// </summary>
        public void Remove(MiraTo.D3Measurement.IMeasurementResult result)
        {
            ID3ProfileResultModel d3Model = GetD3Model(result);
            if (d3Model != null)
            {
                d3Renderer.Remove(d3Model);
                d3Models.Remove(result);

                d3Model.Dispose();
            }

            ID2ProfileResultModel d2Model = GetD2Model(result);
            if(d2Model != null)
            {
                d2Drawer.Remove(d2Model);
                d2Models.Remove(result);

                (d2Model as IDisposable)?.Dispose();
            }
        }

        public void Select(MiraTo.D3Measurement.IMeasurementResult result)
        {
            // Flags only the D2ProfileLine of the selected result and clears the rest. The cast
            // depends on Add always creating a D2ProfileLine for ProfileResult keys.
            foreach(var value in d2Models.Where(m => m.Key is MiraTo.D3Measurement.Profile.ProfileResult))
            {
                ((D2ProfileLine)value.Value).Select = (value.Key == result);
            }

            // For a null or unknown result, null is passed to both Select calls.
            d3Renderer.Select(GetD3Model(result));

            ID2ProfileResultModel d2Model = GetD2Model(result);
            // With no 2D model selected, the measuring profile line goes to the front; otherwise
            // it goes behind so the selected result's drawing stays visible.
            if (d2Model == null)
            {
                documentForm.D2ViewerControl.InnerControl.D2ModelManager.BringToFront(d2Drawer.MeasuringProfileLine);
            }
            else
            {
                documentForm.D2ViewerControl.InnerControl.D2ModelManager.SendToBack(d2Drawer.MeasuringProfileLine);
            }
            d2Drawer.Select(d2Model);
        }


		
		ID3ProfileResultModel GetD3Model(MiraTo.D3Measurement.IMeasurementResult result)
		{
			// The null check is needed because Dictionary.TryGetValue throws ArgumentNullException
			// on a null key.
			if(result == null) return null;

			ID3ProfileResultModel model = null;
			if(d3Models.TryGetValue(result, out model)) return model;

			return null;
		}

        ID2ProfileResultModel GetD2Model(MiraTo.D3Measurement.IMeasurementResult result)
        {
            if (result == null) return null;

            ID2ProfileResultModel model = null;
            if (d2Models.TryGetValue(result, out model)) return model;

            return null;
        }

        /// <summary>
        /// Reassigns each stored unscaled width to its own property, so the setters call
        /// GetLineDrawingWidthF again with the new scale. ProfileResultLineWidth is not rescaled
        /// here because it is never scaled.
        /// </summary>
        void AutoFontSize_Changed(object sender, EventArgs e)
        {
            //自動調整を行う場合は再設定
            WidthLineWidth = widthLineWidth;
            AngleLineWidth = angleLineWidth;
            RadiusLineWidth = radiusLineWidth;
            StepHighLineWidth = stepHighLineWidth;
        }
    }
}
