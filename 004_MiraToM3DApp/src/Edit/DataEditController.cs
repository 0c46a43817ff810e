/*
 * Saves and restores the 3D view state around height edits: zoom, Z ratio and Z clipping, with the
 * clip ends kept in nanometres. StoreD3ViewStatus keeps a snapshot from GetD3ViewStatus. UndoEdit
 * restores the height data, then reapplies that snapshot if the view no longer matches it.
 * Adjust3DViewAfterEditHeight takes a snapshot and fits the clipping and Z ratio to the edited
 * heights, scaling the ratio by how much the clipped span changed.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Edit
{
	public class DataEditController
	{
		readonly D3ViewConfig d3ViewConfig;
		readonly D3MeasurementDocument document;
		readonly IDocumentForm docForm;
		/// <summary>
		/// Null until StoreD3ViewStatus runs. MemoryD3ViewStatus throws InvalidOperationException
		/// while it is null.
		/// </summary>
		D3ViewStatus? memoryD3ViewStatus;

		public DataEditController(D3ViewConfig d3ViewConfig, D3MeasurementDocument document, IDocumentForm docForm)
		{
			this.d3ViewConfig = d3ViewConfig;
			this.document = document;
			this.docForm = docForm;
		}

		public D3MeasurementDocument Document { get { return this.document; } }
		public IDocumentForm DocForm { get { return this.docForm; } }
		public D3ViewStatus MemoryD3ViewStatus { get { return this.memoryD3ViewStatus.Value; } }

		/// <summary>
		/// The snapshot is reapplied in the finally block, so clipping, ratio and zoom go back to
		/// it and rendering resumes even if RestoreHeightData throws.
		/// </summary>
		public void UndoEdit(bool clearBackupData, bool updateView)
		{
			var bkupCursor = Cursor.Current;

			try
			{
				Cursor.Current = Cursors.WaitCursor;

				if (updateView)
					this.docForm.D3ViewerControl.SuspendRender();

				this.document.RestoreHeightData(clearBackupData, updateView);
			}
			finally
			{
				if (this.memoryD3ViewStatus.HasValue)
				{
					var cur1 = this.memoryD3ViewStatus.Value;
					var cur2 = GetD3ViewStatus();

					// Struct Equals compares every field, including exact doubles. The clip ends
					// are ordered low to high and converted from nm to the calibration unit before
					// ClipZAxisRange.
					if (!cur1.Equals(cur2))
					{
						var gCalibration = document.GCalibration;
						var z = Math.Min(cur1.ZClipping1NM, cur1.ZClipping2NM);
						var z2 = Math.Max(cur1.ZClipping1NM, cur1.ZClipping2NM);
						z = D3Measurement.Calibration.Convert(z, D3Measurement.CalibrationUnit.NM, gCalibration.Unit);
						z2 = D3Measurement.Calibration.Convert(z2, D3Measurement.CalibrationUnit.NM, gCalibration.Unit);
						document.ClipZAxisRange((decimal)z, (decimal)z2);
						document.Data.ApplicationData.D3RatioZ = cur1.ZRatio;
						D3ViewController.Zoom(this.docForm.D3ViewerControl, cur1.Zoom);
					}
				}

				if (updateView) 
					this.docForm.D3ViewerControl.ResumeRender();

				Cursor.Current = bkupCursor;
			}
		}

		/// <summary>
		/// Calls document.BackupHeightData only when the document already reports backup height
		/// data.
		/// </summary>
		public void BackupHeightData()
		{
			if (this.document.HasBackupHeightData)
			{
				this.document.BackupHeightData();
			}
		}

		public void StoreD3ViewStatus() 
		{
			this.memoryD3ViewStatus = GetD3ViewStatus();
		}

		/// <summary>
		/// Returns true when the clipping or the Z ratio changed.
		/// </summary>
		public bool Adjust3DViewAfterEditHeight(D3ViewStatus d3ViewStatus)
		{
			bool execClipZAxisRange = false;

			if (d3ViewStatus.ZClipping)
			{
				int z1, z2;
				Common.Utility.D3ViewerUtility.GetExistHeight(document.Data, out z1, out z2);
				D3Measurement.Calibration calib = document.GCalibration;

				double dz1 = calib.GetCalibValue(z1);
				double dz2 = calib.GetCalibValue(z2);
				double calibMinZ = Math.Min(d3ViewStatus.ZClipping1NM, d3ViewStatus.ZClipping2NM);
				double calibMaxZ = Math.Max(d3ViewStatus.ZClipping1NM, d3ViewStatus.ZClipping2NM);
				calibMinZ = D3Measurement.Calibration.Convert(calibMinZ, D3Measurement.CalibrationUnit.NM, calib.Unit);
				calibMaxZ = D3Measurement.Calibration.Convert(calibMaxZ, D3Measurement.CalibrationUnit.NM, calib.Unit);

				// If Z clipping was on and all existing heights, in calibrated units, still fall
				// inside the stored clip range, that range is kept and nothing else is adjusted.
				if (dz1 >= calibMinZ && dz2 <= calibMaxZ)
				{
					execClipZAxisRange = this.document.ClipZAxisRange((decimal)calibMinZ, (decimal)calibMaxZ);
					return execClipZAxisRange;
				}
			}

			execClipZAxisRange = document.ClipZAxisRange();

			int minZ = document.Data.ApplicationData.ClippingData.Z1;
			int maxZ = document.Data.ApplicationData.ClippingData.Z2;

			D3Measurement.Calibration c = this.document.GCalibration;
			c.Convert(D3Measurement.CalibrationUnit.NM);
			var minZNM = c.GetCalibValue(minZ);
			var maxZNM = c.GetCalibValue(maxZ);

			// Otherwise the stored ratio is divided by new span over stored span. For example, a
			// stored span of 1000 nm with ratio 2 and a new span of 4000 nm give extend 4 and
			// ratio 0.5, which is then rounded to RatioZDecimalPlaces. A zero new span falls back
			// to CalcRatioZ.
			double ratioZ;
			if (minZNM == maxZNM)
			{
				ratioZ = D3ViewController.CalcRatioZ(document.Data, this.d3ViewConfig.RatioZFactor);
			}
			else
			{
				var relHeightNM = Math.Abs(minZNM - maxZNM);
				var relValueNM = Math.Abs(d3ViewStatus.ZClipping1NM - d3ViewStatus.ZClipping2NM);
				var extend = (double)relHeightNM / relValueNM;
				ratioZ = d3ViewStatus.ZRatio / extend;
				ratioZ = MathUtility.HalfAdjust(ratioZ, this.d3ViewConfig.RatioZDecimalPlaces);
			}

			if (document.Data.ApplicationData.D3RatioZ != ratioZ)
			{
				this.document.Data.ApplicationData.D3RatioZ = ratioZ;
				execClipZAxisRange = true;
			} 

			D3ViewController.Zoom(this.docForm.D3ViewerControl, d3ViewStatus.Zoom);

			return execClipZAxisRange;
		}
	
		/// <summary>
		/// Without Z clipping, the full raw range from HeightData.MinValue to 65535 is recorded.
		/// The calibration is converted to nm before GetCalibValue so both ends come out in
		/// nanometres.
		/// </summary>
		public D3ViewStatus GetD3ViewStatus()
		{
			D3ViewStatus cur = new D3ViewStatus();

			cur.Zoom = D3ViewUtility.GetZoom(this.docForm, d3ViewConfig);

			var clip = document.Data.ApplicationData.ClippingData;
			cur.ZClipping = clip.ClipZ;
			int z1 = HeightData.MinValue, z2 = 65535;
			if (clip.ClipZ)
			{
				z1 = clip.Z1;
				z2 = clip.Z2;
			}

			D3Measurement.Calibration calib = document.GCalibration;
			calib.Convert(D3Measurement.CalibrationUnit.NM);
			cur.ZClipping1NM = calib.GetCalibValue(z1);
			cur.ZClipping2NM = calib.GetCalibValue(z2);

			cur.ZRatio = document.Data.ApplicationData.D3RatioZ;
		
			return cur;
		}

		public struct D3ViewStatus
		{
			public double Zoom;
			public double ZRatio;
			public bool ZClipping;
			public double ZClipping1NM;
			public double ZClipping2NM;
		}
	}
}
