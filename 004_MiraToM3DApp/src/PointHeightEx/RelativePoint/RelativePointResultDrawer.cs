/*
 * Holds the state shared by the 2D and 3D relative-point drawers: the visibility switches, the
 * standard and selected drawing settings, and the result collection they read from. Results
 * filters that collection down to relative-point results. SelectedResult passes on the
 * collection's selection only when it is a relative-point result.
 */
using System.Collections.Generic;
using MiraTo.M3DApp.Common.MeasurementResult;


namespace MiraTo.M3DApp.PointHeightEx.RelativePoint
{
	abstract class RelativePointResultDrawer : IPointHeightExResultDrawer
	{
		bool enabled;
		bool heightMeasurementPosVisible;
		bool figureVisible;

		ResultCollection results;

		/// <summary>
		/// Both drawing settings stay null until they are assigned.
		/// </summary>
		PointDrawingSetting relativePointDrawingSettings;
		PointDrawingSetting selectedRelativePointDrawingSetting;

		protected RelativePointResultDrawer(ResultCollection results)
		{
			// Drawing starts disabled while both visibility flags start on, so nothing appears
			// until Enabled is set.
			this.enabled = false;
			this.heightMeasurementPosVisible = true;
			this.figureVisible = true;
			this.results = results;
		}

		public System.Type MeasurementResultType
		{
			get { return typeof(D3Measurement.PointHeightEx.RelativePointResult); }
		}

		#region IMeasurementResultDrawer メンバ
		/// <summary>
		/// 
		/// </summary>
		public bool Enabled
		{
			get
			{
				return enabled;
			}
			set
			{
				enabled = value;
			}
		}
		/// <summary>
		/// HeightMeasurement先端
		/// </summary>
		public bool HeightMeasurementPosVisible
		{
			get { return heightMeasurementPosVisible; }
			set { heightMeasurementPosVisible = value; }
		}
		/// <summary>
		/// フィギアの描画設定
		/// </summary>
		public bool FigureVisible
		{
			get { return figureVisible; }
			set { figureVisible = value; }
		}

		/// <summary>
		/// 相対位置描画設定
		/// </summary>
		public PointDrawingSetting RelativePointDrawingSetting
		{
			get { return relativePointDrawingSettings; }
			set { relativePointDrawingSettings = value; }
		}
		/// <summary>
		/// 選択された相対位置描画設定
		/// </summary>
		public PointDrawingSetting SelectedRelativePointDrawingSetting
		{
			get { return selectedRelativePointDrawingSetting; }
			set { selectedRelativePointDrawingSetting = value; }
		}

		/// <summary>
		/// 選択された値
		/// </summary>
		protected D3Measurement.PointHeightEx.RelativePointResult SelectedResult
		{
			get
			{
				// Returns null when nothing is selected or when the selection is a different kind
				// of result.
				return results.SelectedResult as D3Measurement.PointHeightEx.RelativePointResult;
			}
		}
		/// <summary>
		/// 相対位置の結果の一覧を返す。
		/// </summary>
		protected D3Measurement.PointHeightEx.RelativePointResult[] Results
		{
			get
			{
				// A new array is built on every read, in collection order, so a caller should take
				// one copy per operation.
				List<D3Measurement.PointHeightEx.RelativePointResult> l = new List<D3Measurement.PointHeightEx.RelativePointResult>();
				foreach (D3Measurement.IMeasurementResult result in results)
				{
					if (result is D3Measurement.PointHeightEx.RelativePointResult)
					{
						l.Add(result as D3Measurement.PointHeightEx.RelativePointResult);
					}
				}
				return l.ToArray();
			}
		}
		#endregion
	}
}
