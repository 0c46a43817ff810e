/*
 * Holds one 3D-viewer data set: the texture, brightness, height and mask layers, plus the lateral
 * and height calibrations with their units, an offset and a comment. Most setters store a value
 * and then call FireChange, which raises the Change event with a code naming what changed, unless
 * BeginUpdate has suppressed events. The texture, brightness and height layers are subscribed to
 * when assigned, so their own Change events are relayed as model changes. Clone and
 * GetClippingData build a new instance through CopyOutline and then copy or clip each layer.
 */
namespace MiraTo.D3Viewer.Core
{
	using System;

	public class D3ViewerModelData : System.ICloneable
	{
		private D3ViewerModelDataChangedEventHandler m_changeHandler;

		/// <summary>
		/// Defaults are calibration 1.0 in the unit parsed from "um" for both axes, offset 0 and no
		/// mask. The FireChange calls here raise nothing, because no handler can be attached while
		/// the constructor runs.
		/// </summary>
		public D3ViewerModelData()
		{
			this.m_strComment = "";
			this.m_dCalibration = 1.0;
			this.FireChange(D3ViewerModelChangedData.Calibration);
			string input = "um";
			this.m_iCalibrationUnit = Module1.ParseCalibrationUnit(input);
			this.FireChange(D3ViewerModelChangedData.CalibrationUnit);
			this.m_dGCalibration = 1.0;
			this.FireChange(D3ViewerModelChangedData.GCalibration);
			input = "um";
			this.m_iGCalibrationUnit = Module1.ParseCalibrationUnit(input);
			this.FireChange(D3ViewerModelChangedData.GCalibrationUnit);
			this.m_offset = 0.0;
			this.m_maskData = null;
			this.m_updating = false;
		}

		public event D3ViewerModelDataChangedEventHandler Change
		{
			// Add and remove are synchronized on the instance, so concurrent subscribers cannot
			// lose each other's delegate when combining.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				this.m_changeHandler = (D3ViewerModelDataChangedEventHandler)(object)System.Delegate.Combine(this.m_changeHandler, value);
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
			{
				this.m_changeHandler = (D3ViewerModelDataChangedEventHandler)(object)System.Delegate.Remove(this.m_changeHandler, value);
			}
		}

		[System.Runtime.CompilerServices.SpecialName]
        protected void raise_Change(object value0, D3ViewerModelDataChangedEventArgs value1)
		{
			// The handler is copied to a local before the null check, so an unsubscribe on another
			// thread between the check and the call cannot cause a null invocation.
			D3ViewerModelDataChangedEventHandler d3ViewerModelDataChangedEventHandler = this.m_changeHandler;
			if (d3ViewerModelDataChangedEventHandler != null)
			{
				d3ViewerModelDataChangedEventHandler.Invoke(value0, value1);
			}
		}

		private string m_strComment;

		private double m_dRealSizePerPixX;

		private double m_dRealSizePerPixY;

		private int m_iImageWidth;

		private int m_iImageHeight;

		private double m_dCalibration;

		private D3ViewerCalibrationUnit m_iCalibrationUnit;

		private double m_dGCalibration;

		private D3ViewerCalibrationUnit m_iGCalibrationUnit;

		private double m_offset;

		private int m_lExistMax;

		private Dib m_dibTexture;

		private IBrightnessData m_dibBrightness;

		private HeightData m_heightData;

		/// <summary>
		/// Set by BeginUpdate and cleared by the EndUpdate variants. While true, FireChange drops
		/// every event. It is a single flag, not a counter, so nested Begin/End pairs end
		/// suppression at the first EndUpdate.
		/// </summary>
		private bool m_updating;

		private MaskData m_maskData;

		/// <summary>
		/// Optional formatter for unit text. When it is null, the Disp properties fall back to
		/// Module1.CalibrationUnitToString.
		/// </summary>
		private ICalibrationUnitDisplayString m_calibUnitDisplayString;

		public string Comment
		{
			get
			{
				return this.m_strComment;
			}
			set
			{
				this.m_strComment = value;
				this.FireChange(D3ViewerModelChangedData.Comment);
			}
		}

		[Obsolete]
		public double RealSizePerPixX
		{
			get
			{
				return this.m_dRealSizePerPixX;
			}
			set
			{
				this.m_dRealSizePerPixX = value;
				this.FireChange(D3ViewerModelChangedData.RealSizePerPixX);
			}
		}

		[Obsolete]
		public double RealSizePerPixY
		{
			get
			{
				return this.m_dRealSizePerPixY;
			}
			set
			{
				this.m_dRealSizePerPixY = value;
				this.FireChange(D3ViewerModelChangedData.RealSizePerPixY);
			}
		}

		public System.Drawing.Size ImageSize
		{
			get
			{
				System.Drawing.Size result = new System.Drawing.Size(this.m_iImageWidth, this.m_iImageHeight);
				return result;
			}
		}

		/// <summary>
		/// Width and height setters raise no change event. Callers that resize usually do so inside
		/// BeginUpdate/EndUpdate or alongside a layer change.
		/// </summary>
		public int ImageWidth
		{
			get
			{
				return this.m_iImageWidth;
			}
			set
			{
				this.m_iImageWidth = value;
			}
		}

		public int ImageHeight
		{
			get
			{
				return this.m_iImageHeight;
			}
			set
			{
				this.m_iImageHeight = value;
			}
		}

		public double Calibration
		{
			get
			{
				return this.m_dCalibration;
			}
			set
			{
				this.m_dCalibration = value;
				this.FireChange(D3ViewerModelChangedData.Calibration);
			}
		}

		public D3ViewerCalibrationUnit CalibrationUnit
		{
			get
			{
				return this.m_iCalibrationUnit;
			}
			set
			{
				this.m_iCalibrationUnit = value;
				this.FireChange(D3ViewerModelChangedData.CalibrationUnit);
			}
		}

		/// <summary>
		/// Uses the installed display-string provider if there is one, otherwise the default unit
		/// string. CalibrationUnitString below always uses the default, so the two can differ.
		/// </summary>
		public string CalibrationUnitDisp
		{
			get
			{
				ICalibrationUnitDisplayString calibUnitDisplayString;
				if ((calibUnitDisplayString = this.m_calibUnitDisplayString) != null)
				{
					return calibUnitDisplayString.GetDisplayString(this.m_iCalibrationUnit);
				}
				D3ViewerCalibrationUnit calibrationUnit = this.m_iCalibrationUnit;
				return Module1.CalibrationUnitToString(calibrationUnit);
			}
		}

		public string CalibrationUnitString
		{
			get
			{
				D3ViewerCalibrationUnit calibrationUnit = this.m_iCalibrationUnit;
				return Module1.CalibrationUnitToString(calibrationUnit);
			}
			set
			{
				// Parses the text into the enum, so the unit is stored only as
				// D3ViewerCalibrationUnit. The original string is not kept.
				this.m_iCalibrationUnit = Module1.ParseCalibrationUnit(value);
				this.FireChange(D3ViewerModelChangedData.CalibrationUnit);
			}
		}

		public double GCalibration
		{
			get
			{
				return this.m_dGCalibration;
			}
			set
			{
				this.m_dGCalibration = value;
				this.FireChange(D3ViewerModelChangedData.GCalibration);
			}
		}

		public D3ViewerCalibrationUnit GCalibrationUnit
		{
			get
			{
				return this.m_iGCalibrationUnit;
			}
			set
			{
				this.m_iGCalibrationUnit = value;
				this.FireChange(D3ViewerModelChangedData.GCalibrationUnit);
			}
		}

		public string GCalibrationUnitDisp
		{
			get
			{
				ICalibrationUnitDisplayString calibUnitDisplayString;
				D3ViewerCalibrationUnit calibrationUnit;
				if ((calibUnitDisplayString = this.m_calibUnitDisplayString) != null)
				{
					D3ViewerCalibrationUnit calibrationUnit2 = this.m_iGCalibrationUnit;
					return calibUnitDisplayString.GetDisplayString(calibrationUnit2);
				}
				calibrationUnit = this.m_iGCalibrationUnit;
				return Module1.CalibrationUnitToString(calibrationUnit);
			}
		}

		public string GCalibrationUnitString
		{
			get
			{
				D3ViewerCalibrationUnit calibrationUnit = this.m_iGCalibrationUnit;
				return Module1.CalibrationUnitToString(calibrationUnit);
			}
			set
			{
				this.m_iGCalibrationUnit = Module1.ParseCalibrationUnit(value);
				this.FireChange(D3ViewerModelChangedData.GCalibrationUnit);
			}
		}

		public ICalibrationUnitDisplayString CalibrationUnitDisplayString
		{
			get
			{
				return this.m_calibUnitDisplayString;
			}
			set
			{
				this.m_calibUnitDisplayString = value;
				// A formatter swap changes how every unit is shown, so a general Update is raised
				// rather than a unit-specific code.
				this.FireChange(D3ViewerModelChangedData.Update);
			}
		}

		public double Offset
		{
			get
			{
				return this.m_offset;
			}
			set
			{
				this.m_offset = value;
				this.FireChange(D3ViewerModelChangedData.Offset);
			}
		}

		[Obsolete]
		public int ExistMax
		{
			get
			{
				return this.m_lExistMax;
			}
			set
			{
				this.m_lExistMax = value;
				this.FireChange(D3ViewerModelChangedData.ExistMax);
			}
		}

		public Dib DibTexture
		{
			get
			{
				return this.m_dibTexture;
			}
			// Unhooks the previous texture before hooking the new one. Without that, a replaced
			// texture would keep raising DibTexture changes on this model. Assigning the same
			// object again unhooks and rehooks it, so it stays subscribed once.
			set
			{
				if (this.m_dibTexture != null)
				{
					this.m_dibTexture.Change -= new System.EventHandler(this.DibTexture_Change);
				}
				this.m_dibTexture = value;
				if (value != null)
				{
					this.m_dibTexture.Change += new System.EventHandler(this.DibTexture_Change);
				}
				this.FireChange(D3ViewerModelChangedData.DibTexture);
			}
		}

		public IBrightnessData DibBrightness
		{
			get
			{
				return this.m_dibBrightness;
			}
			set
			{
				if (this.m_dibBrightness != null)
				{
					this.m_dibBrightness.Change -= new System.EventHandler(this.DibBrightness_Change);
				}
				this.m_dibBrightness = value;
				if (value != null)
				{
					this.m_dibBrightness.Change += new System.EventHandler(this.DibBrightness_Change);
				}
				this.FireChange(D3ViewerModelChangedData.DibBrightness);
			}
		}

		public HeightData HeightData
		{
			get
			{
				return this.m_heightData;
			}
			set
			{
				if (this.m_heightData != null)
				{
					this.m_heightData.Change -= new System.EventHandler(this.HeightData_Change);
				}
				this.m_heightData = value;
				if (value != null)
				{
					this.m_heightData.Change += new System.EventHandler(this.HeightData_Change);
				}
				this.FireChange(D3ViewerModelChangedData.HeightData);
			}
		}

		public MaskData MaskData
		{
			get
			{
				return this.m_maskData;
			}
			set
			{
				// When both the old and the new value are null, nothing is stored and no event
				// fires. Unlike the other layers, the mask's own changes are not subscribed to.
				if (value != null || this.m_maskData != null)
				{
					this.m_maskData = value;
					this.FireChange(D3ViewerModelChangedData.MaskData);
				}
			}
		}

		/// <summary>
		/// Extent from the first to the last pixel, so it uses width - 1 steps. For example, width
		/// 512 and calibration 0.5 give 511 * 0.5 = 255.5 in the calibration unit. YSize uses the
		/// same calibration, so pixels are treated as square.
		/// </summary>
		public double XSize
		{
			get
			{
				return (double)(this.m_iImageWidth - 1) * this.m_dCalibration;
			}
		}

		public double YSize
		{
			get
			{
				return (double)(this.m_iImageHeight - 1) * this.m_dCalibration;
			}
		}

		public double ZSize
		{
			get
			{
				// GCalibration scaled by 65535, in the GCalibration unit. This value does not
				// depend on the height data.
				return this.m_dGCalibration * 65535.0;
			}
		}

		/// <summary>
		/// Converts XSize to nanometres by the lateral calibration unit. pixel is treated like um.
		/// For example, 255.5 um gives 255500 nm, and 10 uinch gives 254 nm. An unlisted unit
		/// returns the value unchanged.
		/// </summary>
		public double XSizeNM
		{
			get
			{
				double num;
				double xSize = this.XSize;
				switch (this.m_iCalibrationUnit)
				{
				case D3ViewerCalibrationUnit.pixel:
				case D3ViewerCalibrationUnit.um:
					num = xSize * 1000.0;
					break;
				case D3ViewerCalibrationUnit.nm:
					num = xSize;
					break;
				case D3ViewerCalibrationUnit.uinch:
					num = xSize * 25.4;
					break;
				case D3ViewerCalibrationUnit.mil:
					num = xSize * 25400.0;
					break;
				case D3ViewerCalibrationUnit.mm:
					num = xSize * 1000000.0;
					break;
				case D3ViewerCalibrationUnit.cm:
					num = xSize * 10000000.0;
					break;
				case D3ViewerCalibrationUnit.inch:
					num = xSize * 25400000.0;
					break;
				default:
					num = xSize;
					break;
				}
				return num;
			}
		}

		public double YSizeNM
		{
			get
			{
				double num;
				double ySize = this.YSize;
				switch (this.m_iCalibrationUnit)
				{
				case D3ViewerCalibrationUnit.pixel:
				case D3ViewerCalibrationUnit.um:
					num = ySize * 1000.0;
					break;
				case D3ViewerCalibrationUnit.nm:
					num = ySize;
					break;
				case D3ViewerCalibrationUnit.uinch:
					num = ySize * 25.4;
					break;
				case D3ViewerCalibrationUnit.mil:
					num = ySize * 25400.0;
					break;
				case D3ViewerCalibrationUnit.mm:
					num = ySize * 1000000.0;
					break;
				case D3ViewerCalibrationUnit.cm:
					num = ySize * 10000000.0;
					break;
				case D3ViewerCalibrationUnit.inch:
					num = ySize * 25400000.0;
					break;
				default:
					num = ySize;
					break;
				}
				return num;
			}
		}

		public double ZSizeNM
		{
			get
			{
				double num;
				// Recomputes the Z extent directly instead of reading ZSize, and converts by the
				// height unit m_iGCalibrationUnit rather than the lateral one.
				double zSize = this.m_dGCalibration * 65535.0;
				switch (this.m_iGCalibrationUnit)
				{
				case D3ViewerCalibrationUnit.pixel:
				case D3ViewerCalibrationUnit.um:
					num = zSize * 1000.0;
					break;
				case D3ViewerCalibrationUnit.nm:
					num = zSize;
					break;
				case D3ViewerCalibrationUnit.uinch:
					num = zSize * 25.4;
					break;
				case D3ViewerCalibrationUnit.mil:
					num = zSize * 25400.0;
					break;
				case D3ViewerCalibrationUnit.mm:
					num = zSize * 1000000.0;
					break;
				case D3ViewerCalibrationUnit.cm:
					num = zSize * 10000000.0;
					break;
				case D3ViewerCalibrationUnit.inch:
					num = zSize * 25400000.0;
					break;
				default:
					num = zSize;
					break;
				}
				return num;
			}
		}

		/// <summary>
		/// Deep copy: every layer is duplicated through ObjectUtil.Clone and written straight to
		/// the fields, so the new object raises no events while it is built. The Change subscribers
		/// of this instance are not carried over.
		/// </summary>
		public virtual object Clone()
		{
			D3ViewerModelData d3ViewerModelData;
			IBrightnessData brightnessData;
			HeightData heightData;
			MaskData maskData;
			Dib dib = null;
			brightnessData = null;
			heightData = null;
			maskData = null;
			object result;
			try
			{
				d3ViewerModelData = new D3ViewerModelData();
				D3ViewerModelData.CopyOutline(this, d3ViewerModelData);
				dib = (Dib)MiraTo.D3Viewer.Core.Utility.ObjectUtil.Clone(this.m_dibTexture);
				d3ViewerModelData.m_dibTexture = dib;
				brightnessData = (IBrightnessData)MiraTo.D3Viewer.Core.Utility.ObjectUtil.Clone(this.m_dibBrightness);
				d3ViewerModelData.m_dibBrightness = brightnessData;
				heightData = (HeightData)MiraTo.D3Viewer.Core.Utility.ObjectUtil.Clone(this.m_heightData);
				d3ViewerModelData.m_heightData = heightData;
				maskData = (MaskData)MiraTo.D3Viewer.Core.Utility.ObjectUtil.Clone(this.m_maskData);
				d3ViewerModelData.m_maskData = maskData;
				ICalibrationUnitDisplayString calibUnitDisplayString;
				if ((calibUnitDisplayString = this.m_calibUnitDisplayString) != null)
				{
					d3ViewerModelData.m_calibUnitDisplayString = (ICalibrationUnitDisplayString)calibUnitDisplayString.Clone();
				}
				result = d3ViewerModelData;
			}
			catch (System.Exception)
			{
				if (dib != null)
				{
					dib.Dispose();
				}
				if (brightnessData != null)
				{
					brightnessData.Dispose();
				}
				if (heightData != null)
				{
					heightData.Dispose();
				}
				if (maskData != null)
				{
					maskData.Dispose();
				}
				throw;
			}
			return result;
		}

		/// <summary>
		/// Returns a new model covering rect. Scalars come from CopyOutline, and the image size
		/// becomes the rectangle's size. Each layer present is clipped by its own GetClippingData.
		/// Layers are assigned through the setters so the new model subscribes to them. Events
		/// fired here reach no one, because the result has no handlers yet.
		/// </summary>
		public D3ViewerModelData GetClippingData(System.Drawing.Rectangle rect)
		{
			D3ViewerModelData d3ViewerModelData = new D3ViewerModelData();
			D3ViewerModelData.CopyOutline(this, d3ViewerModelData);
			d3ViewerModelData.m_iImageWidth = rect.Width;
			d3ViewerModelData.m_iImageHeight = rect.Height;
			Dib dibTexture = this.m_dibTexture;
			if (dibTexture != null)
			{
				d3ViewerModelData.DibTexture = dibTexture.GetClippingData(rect);
			}
			IBrightnessData dibBrightness = this.m_dibBrightness;
			if (dibBrightness != null)
			{
				d3ViewerModelData.DibBrightness = dibBrightness.GetClippingData(rect);
			}
			HeightData heightData = this.m_heightData;
			if (heightData != null)
			{
				d3ViewerModelData.HeightData = heightData.GetClippingData(rect);
			}
			MaskData maskData;
			if ((maskData = this.m_maskData) != null)
			{
				MaskData clippingData = maskData.GetClippingData(rect);
				// Repeats the MaskData setter's rule without calling it: a null clip over a null
				// mask stores nothing.
				if (clippingData != null || d3ViewerModelData.m_maskData != null)
				{
					d3ViewerModelData.m_maskData = clippingData;
					d3ViewerModelData.FireChange(D3ViewerModelChangedData.MaskData);
				}
			}
			ICalibrationUnitDisplayString calibUnitDisplayString;
			if ((calibUnitDisplayString = this.m_calibUnitDisplayString) != null)
			{
				ICalibrationUnitDisplayString calibUnitDisplayString2 = (ICalibrationUnitDisplayString)calibUnitDisplayString.Clone();
				d3ViewerModelData.m_calibUnitDisplayString = calibUnitDisplayString2;
				d3ViewerModelData.FireChange(D3ViewerModelChangedData.Update);
			}
			return d3ViewerModelData;
		}

		/// <summary>
		/// Truncates toward zero. For example, 10.3 / 0.5 = 20.6 becomes 20. Negative inputs
		/// truncate upward, so -0.6 / 0.5 becomes -1. A zero calibration makes the division
		/// infinite or NaN before the cast.
		/// </summary>
		public int RealToPixelX(double real)
		{
			return (int)(real / this.m_dCalibration);
		}

		public int RealToPixelY(double real)
		{
			return (int)(real / this.m_dCalibration);
		}

		/// <summary>
		/// Converts a real height to raw height steps with the height calibration. The result is
		/// truncated in the same way.
		/// </summary>
		public int RealToHeigt(double real)
		{
			return (int)(real / this.m_dGCalibration);
		}

		/// <summary>
		/// Estimates the base level from the border: it sums the top and bottom rows, then the left
		/// and right columns without their corner pixels. The sum is divided by (height + width) *
		/// 2 - 2 using integer division. HeightData must already be set.
		/// </summary>
		public int DetectBasePlaneHeight()
		{
			int num = 0;
			int x = 0;
			while (x < this.m_iImageWidth)
			{
				num += this.m_heightData.GetHeight(x, 0);
				num += this.m_heightData.GetHeight(x, this.m_iImageHeight - 1);
				x++;
			}
			int y = 1;
			while (y < this.m_iImageHeight - 1)
			{
				num += this.m_heightData.GetHeight(0, y);
				num += this.m_heightData.GetHeight(this.m_iImageWidth - 1, y);
				y++;
			}
			return num / ((this.m_iImageHeight + this.m_iImageWidth) * 2 - 2);
		}

		/// <summary>
		/// Suppresses change events until one of the EndUpdate methods is called, so a batch of
		/// property writes can be reported once.
		/// </summary>
		public void BeginUpdate()
		{
			this.m_updating = true;
		}

		/// <summary>
		/// Ends suppression and raises a single event carrying the caller's chosen code, for
		/// example HeightData after replacing only that layer.
		/// </summary>
		public void EndUpdate(D3ViewerModelChangedData changedData)
		{
			this.m_updating = false;
			this.FireChange(changedData);
		}

		public void EndUpdate()
		{
			this.m_updating = false;
			this.FireChange(D3ViewerModelChangedData.Update);
		}

		/// <summary>
		/// Ends suppression without any event, for batches whose changes listeners must not react
		/// to.
		/// </summary>
		public void EndUpdateNoEvent()
		{
			this.m_updating = false;
		}

		/// <summary>
		/// Writes the five values straight to the fields and raises one Update event instead of the
		/// separate Calibration, unit, GCalibration and Offset events. Note the parameter order:
		/// the height unit comes last, after the offset.
		/// </summary>
		public void SetAllCalibration(double dCalibration, D3ViewerCalibrationUnit calibrationUnit, double dGCalibration, double dOffSet, D3ViewerCalibrationUnit gCalibrationUnit)
		{
			this.m_dCalibration = dCalibration;
			this.m_iCalibrationUnit = calibrationUnit;
			this.m_dGCalibration = dGCalibration;
			this.m_iGCalibrationUnit = gCalibrationUnit;
			this.m_offset = dOffSet;
			this.FireChange(D3ViewerModelChangedData.Update);
		}

		/// <summary>
		/// Relay handlers: a change inside an attached layer is reported as a model change of that
		/// layer's kind. The sender is always this model, not the layer.
		/// </summary>
		private void DibTexture_Change(object sender, System.EventArgs e)
		{
			this.FireChange(D3ViewerModelChangedData.DibTexture);
		}

		private void DibBrightness_Change(object sender, System.EventArgs e)
		{
			this.FireChange(D3ViewerModelChangedData.DibBrightness);
		}

		private void HeightData_Change(object sender, System.EventArgs e)
		{
			this.FireChange(D3ViewerModelChangedData.HeightData);
		}

		/// <summary>
		/// The single exit point for model events. A new args object is created for each call, and
		/// the handler is read once into a local before it is invoked.
		/// </summary>
		private void FireChange(D3ViewerModelChangedData changedData)
		{
			if (!this.m_updating)
			{
				D3ViewerModelDataChangedEventHandler d3ViewerModelDataChangedEventHandler;
				D3ViewerModelDataChangedEventArgs value = new D3ViewerModelDataChangedEventArgs(changedData);
				if ((d3ViewerModelDataChangedEventHandler = this.m_changeHandler) != null)
				{
					d3ViewerModelDataChangedEventHandler.Invoke(this, value);
				}
			}
		}

		/// <summary>
		/// Copies only the scalar header fields, including the obsolete ones. It does not copy
		/// layers, the mask, the display-string provider or event subscribers; callers handle those
		/// separately.
		/// </summary>
		private static void CopyOutline(D3ViewerModelData pSrc, D3ViewerModelData pDest)
		{
			pDest.m_strComment = (string)MiraTo.D3Viewer.Core.Utility.ObjectUtil.Clone(pSrc.m_strComment);
			pDest.m_dRealSizePerPixX = pSrc.m_dRealSizePerPixX;
			pDest.m_dRealSizePerPixY = pSrc.m_dRealSizePerPixY;
			pDest.m_iImageWidth = pSrc.m_iImageWidth;
			pDest.m_iImageHeight = pSrc.m_iImageHeight;
			pDest.m_dCalibration = pSrc.m_dCalibration;
			pDest.m_iCalibrationUnit = pSrc.m_iCalibrationUnit;
			pDest.m_dGCalibration = pSrc.m_dGCalibration;
			pDest.m_iGCalibrationUnit = pSrc.m_iGCalibrationUnit;
			pDest.m_lExistMax = pSrc.m_lExistMax;
			pDest.m_offset = pSrc.m_offset;
		}
	}
}
