/*
 * Holds the display settings shared by a 3D height-map viewer and its 2D view: axes, scales,
 * angles, smoothing, colors and palettes, mesh, perspective, color guide and font. Nearly every
 * setter stores its value and then raises Change with a D3ViewerApplicationChangedData kind, so
 * listeners can react to the specific setting that changed. Light, clipping, wireframe,
 * mix-shading and brightness-clipping settings live in owned sub-objects whose own events are
 * forwarded through the same Change event. BeginUpdate and EndUpdate suppress the per-setting
 * events and replace them with one Update event. ModelData must be assigned before using members
 * that read the model (mesh counts, ViewBounds, display-mode checks, smoothing), and Clone builds
 * an independent copy with fresh subscriptions.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// Implements ICloneable through Clone and IDisposable through an empty Dispose(bool) hook that
	/// derived classes may override.
	/// </summary>
	public class D3ViewerApplicationData : ICloneable, IDisposable
	{
		/// <summary>
		/// Number of decimal places used by ValueFormat when heights are shown; the constructor
		/// sets 3 and the DecimalDigits setter rejects negatives.
		/// </summary>
		private int m_decimalDigits;
		private double m_dSliceZPos;
		private double m_dD3DispScaleZ;
		private bool m_bD3DispZLock;
		private bool m_bD3DispScaleLine;
		private bool m_bD3DispAxes;
		private bool m_bD3DispArrow;
		private bool m_bD3AxesHideText;
		private bool m_axesNumberAutoMove;
		private int m_graduationXDivide;
		private int m_graduationYDivide;
		private int m_graduationZDivide;
		private ImageDataOrigin m_xyAxesOrigin;
		private double m_xAxisOffset;
		private double m_yAxisOffset;
		private bool m_bD3RatioZLock;
		private double m_dD3RatioZ;
		private bool m_bD3RatioZOptionLock;
		private double m_dD3RatioZOption;
		private bool m_bAngleLock;
		private double m_dAngleX;
		private double m_dAngleY;
		private double m_dAngleZ;
		private double m_dZoom;
		private bool m_bSmoothing;
		private SmoothingMethods m_enmSmoothingMethod;
		private SmoothingDimensionals m_enmSmoothingDimensional;
		private int m_iSmoothingPoint;
		private DisplayMethods m_enmD3DispMode;
		private DisplayMethods m_enmD2DispMode;
		private Color m_clrBackgroundColor;
		private Color m_clrD2BackgroundColor;
		private bool m_d2Visible;
		private double m_dGraphRatioZ;
		private bool m_bGraphRatioZOptionLock;
		private double m_dGraphRatioZOption;
		private Color m_scaleColor;
		private float m_scaleLineWidth;
		/// <summary>
		/// The constructor creates both analysis-lock arrays with length 3, but their setters
		/// accept arrays of any length, and Clone copies whatever length the source has.
		/// </summary>
		private bool[] m_bAnalysisPosLockFlag;
		private int[] m_iAnalysisPosLock;
		private int m_iProfileRangeMode;
		private int m_iAnalysisMultiLine;
		private PseudoColors m_pseudoColor;
		/// <summary>
		/// Null until a palette is given. Whenever m_pseudoColor is User, the PseudoColor setter,
		/// the PseudoPalette setter and SetPseudoPalette together keep this non-null.
		/// </summary>
		private Color[] m_pseudoPalette;
		private Color m_puseudoInvalidValueColor;
		private PseudoColors m_d2PseudoColor;
		private Color[] m_d2PseudoPalette;
		private Color m_d2PseudoInvalidValueColor;
		/// <summary>
		/// The setter refuses null, and Clone calls Clone on this value without a null check,
		/// relying on that rule.
		/// </summary>
		private ID3ViewResolution m_d3ViewResolution;
		private bool m_invertZ;
		private bool m_enablePerspective;
		private bool m_meshEnable;
		private int m_meshDivideCountX;
		private int m_meshDivideCountY;
		private Color m_meshColor;
		private LineRoi m_sectionProfileRoi;
		private bool m_showSectionProfile;
		private Color m_sectionProfileColor;
		/// <summary>
		/// Each owned sub-object is subscribed to a handler here in the constructor and again in
		/// Clone, so changes made inside it reach this object's Change event.
		/// </summary>
		private D3ViewerLightData m_lightData;
		private D3ViewerClippingData m_clippingData;
		private D3ViewerWireframeData m_wireframeData;
		private D3ViewerMixShadingData m_mixShadingData;
		private D3ViewerBrightnessClippingData m_brightnessClippingData;
		private ColorGuideStyle m_colorGuideStyle;
		private bool m_d2ColorGuideAutoSize;
		private bool m_d2ColorGuideAutoLocation;
		private Point m_d2ColorGuideBarLocation;
		private Size m_d2ColorGuideBarSize;
		private Size m_d2ColorGuideBarViewingSize;
		private int m_d2ColorGuideGraduationCount;
		private float m_d2ColorGuideMagnification;
		private Font m_font;
		private double m_perspectiveAngle;
		private bool m_expandHeightRange;
		private SurfaceDrawingMethods m_surfaceDrawingMethod;
		private double m_textureSurfaceBlendRatio;
		/// <summary>
		/// Set only through the internal ModelData setter. The mesh divide setters, ViewBounds,
		/// both display-mode checks and Smooth all dereference it, so it must be assigned before
		/// any of them is used.
		/// </summary>
		private D3ViewerModelData m_modelData;
		/// <summary>
		/// While true, FireChange returns immediately, so no Change event is raised until EndUpdate
		/// or EndUpdateNoEvent clears it.
		/// </summary>
		private bool m_updating;

		/// <summary>
		/// When these FireChange calls run, no handler can be subscribed yet, so Change is null and
		/// only the debug timing line executes. The stored defaults therefore come from the
		/// assignments alone. Fields that are not assigned keep the language defaults, for example
		/// zero angles and zoom.
		/// </summary>
		public D3ViewerApplicationData()
		{
			this.m_decimalDigits = 3;
			this.m_enmD3DispMode = DisplayMethods.Surface;
			this.m_enmD2DispMode = DisplayMethods.Surface;
			Color clrD2BackgroundColor = this.m_clrD2BackgroundColor = Color.Black;
			this.FireChange(D3ViewerApplicationChangedData.D2BackgroundColor);
			this.m_d2Visible = true;
			this.FireChange(D3ViewerApplicationChangedData.D2Visible);
			this.m_dD3RatioZ = 1.0;
			this.FireChange(D3ViewerApplicationChangedData.D3RatioZ);
			this.m_dD3RatioZOption = 1.0;
			this.FireChange(D3ViewerApplicationChangedData.D3RatioZOption);
			this.m_dD3DispScaleZ = 1.0;
			this.FireChange(D3ViewerApplicationChangedData.D3DispScaleZ);
			this.m_bD3DispScaleLine = true;
			this.FireChange(D3ViewerApplicationChangedData.D3DispScaleLine);
			this.m_bD3DispAxes = true;
			this.FireChange(D3ViewerApplicationChangedData.D3DispScaleLine);
			this.m_bD3DispScaleLine = true;
			this.m_bD3DispArrow = true;
			this.m_bD3AxesHideText = true;
			this.m_axesNumberAutoMove = true;
			this.m_graduationXDivide = 0;
			this.m_graduationYDivide = 0;
			this.m_graduationZDivide = 0;
			this.m_xyAxesOrigin = ImageDataOrigin.BottomLeft;
			this.m_xAxisOffset = 0.0;
			this.m_yAxisOffset = 0.0;
			this.m_bAnalysisPosLockFlag = new bool[3];
			this.m_iAnalysisPosLock = new int[3];
			this.m_pseudoColor = D3ViewerConstants.DefaultPseudoColor;
			this.m_d2PseudoColor = D3ViewerConstants.DefaultPseudoColor;
			// The default view resolution is 100 by 100; the D3ViewResolution setter replaces it
			// and reports the change as DivideCount.
			this.m_d3ViewResolution = new DefaultD3ViewResolution(100, 100);
			this.m_enablePerspective = true;
			this.m_meshEnable = false;
			this.m_meshDivideCountX = 10;
			this.m_meshDivideCountY = 10;
			Color meshColor = Color.White;
			this.m_meshColor = meshColor;
			Color scaleColor = Color.White;
			this.m_scaleColor = scaleColor;
			this.m_scaleLineWidth = 1f;
			LineRoi sectionProfileRoi = LineRoi.Empty;
			this.m_sectionProfileRoi = sectionProfileRoi;
			Color sectionProfileColor = Color.Red;
			this.m_sectionProfileColor = sectionProfileColor;
			// Light, wireframe, mix-shading and brightness-clipping data share FieldChanged, which
			// tells them apart by sender. Clipping data instead has separate XY and Z events, each
			// with its own handler.
			this.m_lightData = new D3ViewerLightData();
			this.m_lightData.Change += this.FieldChanged;
			this.m_clippingData = new D3ViewerClippingData();
			this.m_clippingData.XYChange += this.XYClippingChanged;
			this.m_clippingData.ZChange += this.ZClippingChanged;
			this.m_wireframeData = new D3ViewerWireframeData();
			this.m_wireframeData.Change += this.FieldChanged;
			this.m_mixShadingData = new D3ViewerMixShadingData();
			this.m_mixShadingData.Change += this.FieldChanged;
			this.m_brightnessClippingData = new D3ViewerBrightnessClippingData();
			this.m_brightnessClippingData.Change += this.FieldChanged;
			this.m_colorGuideStyle = ColorGuideStyle.D3;
			this.m_d2ColorGuideAutoSize = true;
			this.m_d2ColorGuideAutoLocation = true;
			this.m_d2ColorGuideGraduationCount = 6;
			this.m_d2ColorGuideMagnification = 1f;
			this.m_perspectiveAngle = D3ViewerConstants.DefaultPerspectiveAngle;
			this.m_surfaceDrawingMethod = SurfaceDrawingMethods.VertexColor;
			this.m_updating = false;
			this.m_textureSurfaceBlendRatio = 0.5;
		}

		/// <summary>
		/// Raised synchronously from FireChange with this instance as sender and args that carry
		/// the kind of setting that changed. It is not raised while IsUpdating is true.
		/// </summary>
		public event D3ViewerApplicationDataChangedEventHandler Change;

		/// <summary>
		/// 描画状態を示す値です。
		/// </summary>
		public bool IsUpdating
		{
			get
			{
				return this.m_updating;
			}
		}

		/// <summary>
		/// Marked obsolete, but its setter still stores the value and raises Change with the
		/// SliceZPos kind.
		/// </summary>
		[Obsolete]
		public double SliceZPos
		{
			get
			{
				return this.m_dSliceZPos;
			}
			set
			{
				this.m_dSliceZPos = value;
				this.FireChange(D3ViewerApplicationChangedData.SliceZPos);
			}
		}

		/// <summary>
		/// 高さを表示する際の小数点の桁数を設定、または取得します
		/// </summary>
		public int DecimalDigits
		{
			get
			{
				return this.m_decimalDigits;
			}
			// This setter raises Change only when the value actually differs, while most other
			// setters here raise it on every assignment. Zero is accepted and makes ValueFormat
			// return "F0".
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException();
				}
				if (this.m_decimalDigits != value)
				{
					this.m_decimalDigits = value;
					this.FireChange(D3ViewerApplicationChangedData.DecimalDigits);
				}
			}
		}

		public double D3DispScaleZ
		{
			get
			{
				return this.m_dD3DispScaleZ;
			}
			set
			{
				this.m_dD3DispScaleZ = value;
				this.FireChange(D3ViewerApplicationChangedData.D3DispScaleZ);
			}
		}

		public bool D3DispZLock
		{
			get
			{
				return this.m_bD3DispZLock;
			}
			set
			{
				this.m_bD3DispZLock = value;
				this.FireChange(D3ViewerApplicationChangedData.D3DispZLock);
			}
		}

		public bool D3DispAxes
		{
			get
			{
				return this.m_bD3DispAxes;
			}
			// Reports the change under the D3DispScaleLine kind, the same kind the D3DispScaleLine
			// setter uses, so listeners filtering on kinds receive both under one value.
			set
			{
				this.m_bD3DispAxes = value;
				this.FireChange(D3ViewerApplicationChangedData.D3DispScaleLine);
			}
		}

		public bool D3DispScaleLine
		{
			get
			{
				return this.m_bD3DispScaleLine;
			}
			set
			{
				this.m_bD3DispScaleLine = value;
				this.FireChange(D3ViewerApplicationChangedData.D3DispScaleLine);
			}
		}

		public bool D3DispArrow
		{
			get
			{
				return this.m_bD3DispArrow;
			}
			set
			{
				this.m_bD3DispArrow = value;
				this.FireChange(D3ViewerApplicationChangedData.D3DispArrow);
			}
		}

		public bool D3AxesHideText
		{
			get
			{
				return this.m_bD3AxesHideText;
			}
			set
			{
				this.m_bD3AxesHideText = value;
				this.FireChange(D3ViewerApplicationChangedData.D3AxesHideText);
			}
		}

		public bool AxesNumberAutoMove
		{
			get
			{
				return this.m_axesNumberAutoMove;
			}
			set
			{
				this.m_axesNumberAutoMove = value;
				this.FireChange(D3ViewerApplicationChangedData.AxesNumberAutoMove);
			}
		}

		/// <summary>
		/// Defaults to 0. None of the three graduation setters checks the range; each one stores
		/// the value and fires its own kind.
		/// </summary>
		public int GraduationXDivide
		{
			get
			{
				return this.m_graduationXDivide;
			}
			set
			{
				this.m_graduationXDivide = value;
				this.FireChange(D3ViewerApplicationChangedData.GraduationXDivide);
			}
		}

		public int GraduationYDivide
		{
			get
			{
				return this.m_graduationYDivide;
			}
			set
			{
				this.m_graduationYDivide = value;
				this.FireChange(D3ViewerApplicationChangedData.GraduationYDivide);
			}
		}

		public int GraduationZDivide
		{
			get
			{
				return this.m_graduationZDivide;
			}
			set
			{
				this.m_graduationZDivide = value;
				this.FireChange(D3ViewerApplicationChangedData.GraduationZDivide);
			}
		}

		public ImageDataOrigin XYAxesOrigin
		{
			get
			{
				return this.m_xyAxesOrigin;
			}
			set
			{
				this.m_xyAxesOrigin = value;
				this.FireChange(D3ViewerApplicationChangedData.XYAxesOrigin);
			}
		}

		public double XAxisOffset
		{
			get
			{
				return this.m_xAxisOffset;
			}
			set
			{
				this.m_xAxisOffset = value;
				this.FireChange(D3ViewerApplicationChangedData.XAxisOffset);
			}
		}

		public double YAxisOffset
		{
			get
			{
				return this.m_yAxisOffset;
			}
			set
			{
				this.m_yAxisOffset = value;
				this.FireChange(D3ViewerApplicationChangedData.YAxisOffset);
			}
		}

		[Obsolete]
		public bool D3RatioZLock
		{
			get
			{
				return this.m_bD3RatioZLock;
			}
			set
			{
				this.m_bD3RatioZLock = value;
				this.FireChange(D3ViewerApplicationChangedData.D3RatioZLock);
			}
		}

		public double D3RatioZ
		{
			get
			{
				return this.m_dD3RatioZ;
			}
			set
			{
				this.m_dD3RatioZ = value;
				this.FireChange(D3ViewerApplicationChangedData.D3RatioZ);
			}
		}

		[Obsolete]
		public bool D3RatioZOptionLock
		{
			get
			{
				return this.m_bD3RatioZOptionLock;
			}
			set
			{
				this.m_bD3RatioZOptionLock = value;
				this.FireChange(D3ViewerApplicationChangedData.D3RatioZOptionLock);
			}
		}

		[Obsolete]
		public double D3RatioZOption
		{
			get
			{
				return this.m_dD3RatioZOption;
			}
			set
			{
				this.m_dD3RatioZOption = value;
				this.FireChange(D3ViewerApplicationChangedData.D3RatioZOption);
			}
		}

		public bool AngleLock
		{
			get
			{
				return this.m_bAngleLock;
			}
			set
			{
				this.m_bAngleLock = value;
				this.FireChange(D3ViewerApplicationChangedData.AngleLock);
			}
		}

		public double AngleX
		{
			get
			{
				return this.m_dAngleX;
			}
			set
			{
				this.m_dAngleX = value;
				this.FireChange(D3ViewerApplicationChangedData.AngleX);
			}
		}

		public double AngleY
		{
			get
			{
				return this.m_dAngleY;
			}
			set
			{
				this.m_dAngleY = value;
				this.FireChange(D3ViewerApplicationChangedData.AngleY);
			}
		}

		public double AngleZ
		{
			get
			{
				return this.m_dAngleZ;
			}
			set
			{
				this.m_dAngleZ = value;
				this.FireChange(D3ViewerApplicationChangedData.AngleZ);
			}
		}

		public double Zoom
		{
			get
			{
				return this.m_dZoom;
			}
			set
			{
				this.m_dZoom = value;
				this.FireChange(D3ViewerApplicationChangedData.Zoom);
			}
		}

		public bool Smoothing
		{
			get
			{
				return this.m_bSmoothing;
			}
			// SmoothChange runs before FireChange so that the smoothed height data is rebuilt
			// before listeners hear about it. When set to true, the flag is set first, Smooth sees
			// it already set and does not fire its own event, and then exactly one Smoothing event
			// follows.
			set
			{
				this.m_bSmoothing = value;
				this.SmoothChange();
				this.FireChange(D3ViewerApplicationChangedData.Smoothing);
			}
		}

		public SmoothingMethods SmoothingMethod
		{
			get
			{
				return this.m_enmSmoothingMethod;
			}
			// When smoothing is on, this setter and the dimensional and point setters recompute
			// smoothed data synchronously through SmoothChange, with no progress callback. The
			// assignment therefore takes as long as the smoothing pass does.
			set
			{
				this.m_enmSmoothingMethod = value;
				this.SmoothChange();
				this.FireChange(D3ViewerApplicationChangedData.SmoothingMethod);
			}
		}

		public SmoothingDimensionals SmoothingDimensional
		{
			get
			{
				return this.m_enmSmoothingDimensional;
			}
			set
			{
				this.m_enmSmoothingDimensional = value;
				this.SmoothChange();
				this.FireChange(D3ViewerApplicationChangedData.SmoothingDimensional);
			}
		}

		public int SmoothingPoint
		{
			get
			{
				return this.m_iSmoothingPoint;
			}
			set
			{
				this.m_iSmoothingPoint = value;
				this.SmoothChange();
				this.FireChange(D3ViewerApplicationChangedData.SmoothingPoint);
			}
		}

		public DisplayMethods D3DispMode
		{
			get
			{
				return this.m_enmD3DispMode;
			}
			// The check reads the model's texture and brightness images, so ModelData must be set
			// first. If the mode is rejected, InvalidOperationException is thrown and the current
			// mode stays unchanged.
			set
			{
				if (!this.IsValidD3DispMode(value))
				{
					throw new InvalidOperationException();
				}
				this.m_enmD3DispMode = value;
				this.FireChange(D3ViewerApplicationChangedData.D3DispMode);
			}
		}

		public DisplayMethods D2DispMode
		{
			get
			{
				return this.m_enmD2DispMode;
			}
			// Uses the 2D check, which also rejects WireFrame in every case, unlike the 3D check.
			set
			{
				if (!this.IsValidD2DispMode(value))
				{
					throw new InvalidOperationException();
				}
				this.m_enmD2DispMode = value;
				this.FireChange(D3ViewerApplicationChangedData.D2DispMode);
			}
		}

		public Color BackgroundColor
		{
			get
			{
				return this.m_clrBackgroundColor;
			}
			set
			{
				this.m_clrBackgroundColor = value;
				this.FireChange(D3ViewerApplicationChangedData.BackgroundColor);
			}
		}

		/// <summary>
		/// Each RGB channel is subtracted from 255, and FromArgb with three components gives full
		/// alpha; for example, a background of (30, 200, 255) yields (225, 55, 0).
		/// </summary>
		public Color InvertedBackgroundColor
		{
			get
			{
				Color clrBackgroundColor = this.m_clrBackgroundColor;
				Color clrBackgroundColor2 = this.m_clrBackgroundColor;
				Color clrBackgroundColor3 = this.m_clrBackgroundColor;
				return Color.FromArgb(255 - clrBackgroundColor3.R, 255 - clrBackgroundColor2.G, 255 - clrBackgroundColor.B);
			}
		}

		public Color D2BackgroundColor
		{
			get
			{
				return this.m_clrD2BackgroundColor;
			}
			set
			{
				this.m_clrD2BackgroundColor = value;
				this.FireChange(D3ViewerApplicationChangedData.D2BackgroundColor);
			}
		}

		[Obsolete]
		public bool D2Visible
		{
			get
			{
				return this.m_d2Visible;
			}
			set
			{
				this.m_d2Visible = value;
				this.FireChange(D3ViewerApplicationChangedData.D2Visible);
			}
		}

		[Obsolete]
		public double GraphRatioZ
		{
			get
			{
				return this.m_dGraphRatioZ;
			}
			set
			{
				this.m_dGraphRatioZ = value;
				this.FireChange(D3ViewerApplicationChangedData.GraphRatioZ);
			}
		}

		[Obsolete]
		public bool GraphRatioZOptionLock
		{
			get
			{
				return this.m_bGraphRatioZOptionLock;
			}
			set
			{
				this.m_bGraphRatioZOptionLock = value;
				this.FireChange(D3ViewerApplicationChangedData.GraphRatioZOptionLock);
			}
		}

		[Obsolete]
		public double GraphRatioZOption
		{
			get
			{
				return this.m_dGraphRatioZOption;
			}
			set
			{
				this.m_dGraphRatioZOption = value;
				this.FireChange(D3ViewerApplicationChangedData.GraphRatioZOption);
			}
		}

		public Color ScaleColor
		{
			get
			{
				return this.m_scaleColor;
			}
			set
			{
				this.m_scaleColor = value;
				this.FireChange(D3ViewerApplicationChangedData.ScaleColor);
			}
		}

		public float ScaleLineWidth
		{
			get
			{
				return this.m_scaleLineWidth;
			}
			set
			{
				this.m_scaleLineWidth = value;
				this.FireChange(D3ViewerApplicationChangedData.ScaleLineWidth);
			}
		}

		[Obsolete]
		public bool[] AnalysisPosLockFlag
		{
			get
			{
				return this.m_bAnalysisPosLockFlag;
			}
			set
			{
				this.m_bAnalysisPosLockFlag = value;
				this.FireChange(D3ViewerApplicationChangedData.AnalysisPosLockFlag);
			}
		}

		[Obsolete]
		public int[] AnalysisPosLock
		{
			get
			{
				return this.m_iAnalysisPosLock;
			}
			set
			{
				this.m_iAnalysisPosLock = value;
				this.FireChange(D3ViewerApplicationChangedData.AnalysisPosLock);
			}
		}

		[Obsolete]
		public int ProfileRangeMode
		{
			get
			{
				return this.m_iProfileRangeMode;
			}
			set
			{
				this.m_iProfileRangeMode = value;
				this.FireChange(D3ViewerApplicationChangedData.ProfileRangeMode);
			}
		}

		[Obsolete]
		public int AnalysisMultiLine
		{
			get
			{
				return this.m_iAnalysisMultiLine;
			}
			set
			{
				this.m_iAnalysisMultiLine = value;
				this.FireChange(D3ViewerApplicationChangedData.AnalysisMultiLine);
			}
		}

		public PseudoColors PseudoColor
		{
			get
			{
				return this.m_pseudoColor;
			}
			// Choosing User requires a palette to be present already. Use SetPseudoPalette to
			// supply the palette and switch to User in one step.
			set
			{
				if (value == PseudoColors.User && this.m_pseudoPalette == null)
				{
					throw new InvalidOperationException();
				}
				this.m_pseudoColor = value;
				this.FireChange(D3ViewerApplicationChangedData.PseudoColor);
			}
		}

		public Color[] PseudoPalette
		{
			get
			{
				return this.m_pseudoPalette;
			}
			// An empty array always throws. Null is accepted only while the mode is not User, so
			// clearing the palette in User mode needs the mode changed first. The array is kept by
			// reference rather than copied.
			set
			{
				if (value != null && value.Length == 0)
				{
					throw new InvalidOperationException();
				}
				PseudoColors pseudoColor = this.m_pseudoColor;
				if (pseudoColor == PseudoColors.User && value == null)
				{
					throw new InvalidOperationException();
				}
				this.m_pseudoPalette = value;
				this.FireChange(D3ViewerApplicationChangedData.PseudoPalette);
			}
		}

		public Color PseudoInvalidValueColor
		{
			get
			{
				return this.m_puseudoInvalidValueColor;
			}
			// Reports the change under the PseudoPalette kind, not a kind of its own.
			set
			{
				this.m_puseudoInvalidValueColor = value;
				this.FireChange(D3ViewerApplicationChangedData.PseudoPalette);
			}
		}

		public PseudoColors D2PseudoColor
		{
			get
			{
				return this.m_d2PseudoColor;
			}
			// Same rule as PseudoColor, checked against the 2D palette.
			set
			{
				if (value == PseudoColors.User && this.m_d2PseudoPalette == null)
				{
					throw new InvalidOperationException();
				}
				this.m_d2PseudoColor = value;
				this.FireChange(D3ViewerApplicationChangedData.D2PseudoColor);
			}
		}

		public Color[] D2PseudoPalette
		{
			get
			{
				return this.m_d2PseudoPalette;
			}
			// Same checks as PseudoPalette, applied to the 2D mode and palette.
			set
			{
				if (value != null && value.Length == 0)
				{
					throw new InvalidOperationException();
				}
				PseudoColors pseudoColor = this.m_d2PseudoColor;
				if (pseudoColor == PseudoColors.User && value == null)
				{
					throw new InvalidOperationException();
				}
				this.m_d2PseudoPalette = value;
				this.FireChange(D3ViewerApplicationChangedData.D2PseudoPalette);
			}
		}

		public Color D2PseudoInvalidValueColor
		{
			get
			{
				return this.m_d2PseudoInvalidValueColor;
			}
			// Reports the change under the D2PseudoPalette kind.
			set
			{
				this.m_d2PseudoInvalidValueColor = value;
				this.FireChange(D3ViewerApplicationChangedData.D2PseudoPalette);
			}
		}

		public ID3ViewResolution D3ViewResolution
		{
			get
			{
				return this.m_d3ViewResolution;
			}
			// Null throws ArgumentException. A new resolution is announced as DivideCount, which
			// listeners use to tell that the grid division changed.
			set
			{
				if (value == null)
				{
					throw new ArgumentException();
				}
				this.m_d3ViewResolution = value;
				this.FireChange(D3ViewerApplicationChangedData.DivideCount);
			}
		}

		public bool InvertZ
		{
			get
			{
				return this.m_invertZ;
			}
			set
			{
				this.m_invertZ = value;
				this.FireChange(D3ViewerApplicationChangedData.InvertZ);
			}
		}

		public bool EnablePerspective
		{
			get
			{
				return this.m_enablePerspective;
			}
			set
			{
				this.m_enablePerspective = value;
				this.FireChange(D3ViewerApplicationChangedData.EnablePerspective);
			}
		}

		public bool MeshEnable
		{
			get
			{
				return this.m_meshEnable;
			}
			set
			{
				this.m_meshEnable = value;
				this.FireChange(D3ViewerApplicationChangedData.MeshEnable);
			}
		}

		public Color MeshColor
		{
			get
			{
				return this.m_meshColor;
			}
			set
			{
				this.m_meshColor = value;
				this.FireChange(D3ViewerApplicationChangedData.MeshColor);
			}
		}

		public int MeshDivideCountX
		{
			get
			{
				return this.m_meshDivideCountX;
			}
			// A value below 1 throws, and larger values are clamped to the model's image width;
			// for example, with an image 200 wide, 500 is stored as 200 and 0 throws. The model
			// must be set, since both paths read it.
			set
			{
				if (value < 1)
				{
					throw new OutOfRangeException(value, 1, this.m_modelData.ImageWidth);
				}
				this.m_meshDivideCountX = Math.Min(value, this.m_modelData.ImageWidth);
				this.FireChange(D3ViewerApplicationChangedData.MeshDivideCount);
			}
		}

		public int MeshDivideCountY
		{
			get
			{
				return this.m_meshDivideCountY;
			}
			// Same rule as MeshDivideCountX, using the image height as the upper clamp.
			set
			{
				if (value < 1)
				{
					throw new OutOfRangeException(value, 1, this.m_modelData.ImageHeight);
				}
				this.m_meshDivideCountY = Math.Min(value, this.m_modelData.ImageHeight);
				this.FireChange(D3ViewerApplicationChangedData.MeshDivideCount);
			}
		}

		[Obsolete]
		public LineRoi SectionProfileRoi
		{
			get
			{
				return this.m_sectionProfileRoi;
			}
			set
			{
				this.m_sectionProfileRoi = value;
				this.FireChange(D3ViewerApplicationChangedData.SectionProfileRoi);
			}
		}

		[Obsolete]
		public bool ShowSectionProfile
		{
			get
			{
				return this.m_showSectionProfile;
			}
			set
			{
				this.m_showSectionProfile = value;
				this.FireChange(D3ViewerApplicationChangedData.ShowSectionProfile);
			}
		}

		[Obsolete]
		public Color SectionProfileColor
		{
			get
			{
				return this.m_sectionProfileColor;
			}
			set
			{
				this.m_sectionProfileColor = value;
				this.FireChange(D3ViewerApplicationChangedData.SectionProfileColor);
			}
		}

		public D3ViewerLightData LightData
		{
			get
			{
				return this.m_lightData;
			}
		}

		public D3ViewerClippingData ClippingData
		{
			get
			{
				return this.m_clippingData;
			}
		}

		/// <summary>
		/// Width and height are max minus min, not pixel counts. For a 100 by 80 image with no
		/// clipping, the result is (0, 0, 99, 79). With ClipX on, MinX 10 and MaxX 50, X becomes 10
		/// and Width becomes 40.
		/// </summary>
		public Rectangle ViewBounds
		{
			get
			{
				int y = 0;
				int x = 0;
				int height = this.m_modelData.ImageHeight - 1;
				int num = this.m_modelData.ImageWidth - 1;
				// Each axis falls back to the full image extent unless its clipping flag is on, so
				// X and Y clipping apply independently.
				if (this.m_clippingData.ClipX)
				{
					x = this.m_clippingData.MinX;
					num = this.m_clippingData.MaxX;
				}
				if (this.m_clippingData.ClipY)
				{
					y = this.m_clippingData.MinY;
					height = this.m_clippingData.MaxY;
				}
				return new Rectangle(x, y, num - x, height - y);
			}
		}

		public D3ViewerWireframeData WireframeData
		{
			get
			{
				return this.m_wireframeData;
			}
		}

		public D3ViewerMixShadingData MixShadingData
		{
			get
			{
				return this.m_mixShadingData;
			}
		}

		public D3ViewerBrightnessClippingData BrightnessClippingData
		{
			get
			{
				return this.m_brightnessClippingData;
			}
		}

		public ColorGuideStyle ColorGuideStyle
		{
			get
			{
				return this.m_colorGuideStyle;
			}
			set
			{
				this.m_colorGuideStyle = value;
				this.FireChange(D3ViewerApplicationChangedData.ColorGuideStyle);
			}
		}

		public bool D2ColorGuideAutoLocation
		{
			get
			{
				return this.m_d2ColorGuideAutoLocation;
			}
			set
			{
				this.m_d2ColorGuideAutoLocation = value;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideAutoLocation);
			}
		}

		public bool D2ColorGuideAutoSize
		{
			get
			{
				return this.m_d2ColorGuideAutoSize;
			}
			set
			{
				this.m_d2ColorGuideAutoSize = value;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideAutoSize);
			}
		}

		public Point D2ColorGuideBarLocation
		{
			get
			{
				return this.m_d2ColorGuideBarLocation;
			}
			set
			{
				this.m_d2ColorGuideBarLocation = value;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideBounds);
			}
		}

		public Size D2ColorGuideBarSize
		{
			get
			{
				return this.m_d2ColorGuideBarSize;
			}
			set
			{
				this.m_d2ColorGuideBarSize = value;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideBounds);
			}
		}

		/// <summary>
		/// Combines the stored location and size. Setting it updates both and fires one
		/// D2ColorGuideBounds event, whereas setting Location and Size separately fires that kind
		/// twice.
		/// </summary>
		public Rectangle D2ColorGuideBarBounds
		{
			get
			{
				return new Rectangle(this.m_d2ColorGuideBarLocation, this.m_d2ColorGuideBarSize);
			}
			set
			{
				this.m_d2ColorGuideBarLocation = value.Location;
				this.m_d2ColorGuideBarSize = value.Size;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideBounds);
			}
		}

		public Size D2ColorGuideBarViewingSize
		{
			get
			{
				return this.m_d2ColorGuideBarViewingSize;
			}
			// The only public setter here that raises no Change event.
			set
			{
				this.m_d2ColorGuideBarViewingSize = value;
			}
		}

		public int D2ColorGuideGraduationCount
		{
			get
			{
				return this.m_d2ColorGuideGraduationCount;
			}
			// Values of 1 or less throw, so at least two graduations are always kept; the
			// constructor sets 6.
			set
			{
				if (value <= 1)
				{
					throw new ArgumentOutOfRangeException();
				}
				this.m_d2ColorGuideGraduationCount = value;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideGraduationCount);
			}
		}

		public float D2ColorGuideMagnification
		{
			get
			{
				return this.m_d2ColorGuideMagnification;
			}
			set
			{
				this.m_d2ColorGuideMagnification = value;
				this.FireChange(D3ViewerApplicationChangedData.D2ColorGuideMagnification);
			}
		}

		public Font Font
		{
			get
			{
				return this.m_font;
			}
			set
			{
				this.m_font = value;
				this.FireChange(D3ViewerApplicationChangedData.Font);
			}
		}

		public double PerspectiveAngle
		{
			get
			{
				return this.m_perspectiveAngle;
			}
			// Accepts values in the half-open range (0, π]. Zero, negatives and anything above π
			// throw ArgumentException, and π itself is allowed.
			set
			{
				if (value <= 0.0 || value > 3.141592653589793)
				{
					throw new ArgumentException();
				}
				this.m_perspectiveAngle = value;
				this.FireChange(D3ViewerApplicationChangedData.PerspectiveAngle);
			}
		}

		public bool ExpandHeightRange
		{
			get
			{
				return this.m_expandHeightRange;
			}
			set
			{
				this.m_expandHeightRange = value;
				this.FireChange(D3ViewerApplicationChangedData.ExpandHeightRange);
			}
		}

		public SurfaceDrawingMethods SurfaceDrawingMethod
		{
			get
			{
				return this.m_surfaceDrawingMethod;
			}
			set
			{
				this.m_surfaceDrawingMethod = value;
				this.FireChange(D3ViewerApplicationChangedData.SurfaceDrawingMethod);
			}
		}

		public double TextureSurfaceBlendRatio
		{
			get
			{
				return this.m_textureSurfaceBlendRatio;
			}
			// Must lie in [0, 1], with both ends allowed; the constructor sets 0.5.
			set
			{
				if (value < 0.0 || value > 1.0)
				{
					throw new System.ArgumentOutOfRangeException();
				}
				this.m_textureSurfaceBlendRatio = value;
				this.FireChange(D3ViewerApplicationChangedData.TextureSurfaceBlendRatio);
			}
		}

		/// <summary>
		/// Write-only, and internal to the assembly. Clone does not copy it, so a clone needs it
		/// assigned again before model-dependent members are used.
		/// </summary>
		internal D3ViewerModelData ModelData
		{
			set
			{
				this.m_modelData = value;
			}
		}

		/// <summary>
		/// Builds a standard numeric format string from the digit count; for example, 3 gives "F3",
		/// which formats 1.5 as "1.500".
		/// </summary>
		internal string ValueFormat
		{
			get
			{
				int decimalDigits = this.m_decimalDigits;
				return string.Format("F{0}", decimalDigits.ToString());
			}
		}

		/// <summary>
		/// The copied instance gets its own arrays, palettes, resolution, font and sub-object
		/// clones, so changes to the copy do not reach this instance's mutable members.
		/// </summary>
		public virtual object Clone()
		{
			// The new instance's constructor already subscribes to its own default sub-objects.
			// Those are replaced below, and handlers are attached to the replacements.
			D3ViewerApplicationData data = new D3ViewerApplicationData();
			data.m_decimalDigits = this.m_decimalDigits;
			data.m_dSliceZPos = this.m_dSliceZPos;
			data.m_dD3DispScaleZ = this.m_dD3DispScaleZ;
			data.m_bD3DispZLock = this.m_bD3DispZLock;
			data.m_bD3DispScaleLine = this.m_bD3DispScaleLine;
			data.m_bD3DispAxes = this.m_bD3DispAxes;
			data.m_bD3DispArrow = this.m_bD3DispArrow;
			data.m_bD3AxesHideText = this.m_bD3AxesHideText;
			data.m_axesNumberAutoMove = this.m_axesNumberAutoMove;
			data.m_graduationXDivide = this.m_graduationXDivide;
			data.m_graduationYDivide = this.m_graduationYDivide;
			data.m_graduationZDivide = this.m_graduationZDivide;
			data.m_xyAxesOrigin = this.m_xyAxesOrigin;
			data.m_xAxisOffset = this.m_xAxisOffset;
			data.m_yAxisOffset = this.m_yAxisOffset;
			data.m_bD3RatioZLock = this.m_bD3RatioZLock;
			data.m_dD3RatioZ = this.m_dD3RatioZ;
			data.m_bD3RatioZOptionLock = this.m_bD3RatioZOptionLock;
			data.m_dD3RatioZOption = this.m_dD3RatioZOption;
			data.m_bAngleLock = this.m_bAngleLock;
			data.m_dAngleX = this.m_dAngleX;
			data.m_dAngleY = this.m_dAngleY;
			data.m_dAngleZ = this.m_dAngleZ;
			data.m_dZoom = this.m_dZoom;
			data.m_bSmoothing = this.m_bSmoothing;
			data.m_enmSmoothingMethod = this.m_enmSmoothingMethod;
			data.m_enmSmoothingDimensional = this.m_enmSmoothingDimensional;
			data.m_iSmoothingPoint = this.m_iSmoothingPoint;
			data.m_enmD3DispMode = this.m_enmD3DispMode;
			data.m_enmD2DispMode = this.m_enmD2DispMode;
			data.m_clrBackgroundColor = this.m_clrBackgroundColor;
			data.m_clrD2BackgroundColor = this.m_clrD2BackgroundColor;
			data.m_d2Visible = this.m_d2Visible;
			data.m_dGraphRatioZ = this.m_dGraphRatioZ;
			data.m_bGraphRatioZOptionLock = this.m_bGraphRatioZOptionLock;
			data.m_dGraphRatioZOption = this.m_dGraphRatioZOption;
			data.m_scaleColor = this.m_scaleColor;
			data.m_scaleLineWidth = this.m_scaleLineWidth;
			// New arrays are sized from the source, and elements are copied one by one, so the
			// copy does not share the array with this instance.
			data.m_bAnalysisPosLockFlag = new bool[this.m_bAnalysisPosLockFlag.Length];
			for (int i = 0; i < data.m_bAnalysisPosLockFlag.Length; i++)
			{
				data.m_bAnalysisPosLockFlag[i] = this.m_bAnalysisPosLockFlag[i];
			}
			data.m_iAnalysisPosLock = new int[this.m_iAnalysisPosLock.Length];
			for (int j = 0; j < data.m_iAnalysisPosLock.Length; j++)
			{
				data.m_iAnalysisPosLock[j] = this.m_iAnalysisPosLock[j];
			}
			data.m_iProfileRangeMode = this.m_iProfileRangeMode;
			data.m_iAnalysisMultiLine = this.m_iAnalysisMultiLine;
			data.m_pseudoColor = this.m_pseudoColor;
			// When this palette is null, the copy keeps its constructor value of null instead.
			Color[] pseudoPalette = this.m_pseudoPalette;
			if (pseudoPalette != null)
			{
				data.m_pseudoPalette = (Color[])pseudoPalette.Clone();
			}
			Color[] d2PseudoPalette = this.m_d2PseudoPalette;
			if (d2PseudoPalette != null)
			{
				data.m_d2PseudoPalette = (Color[])d2PseudoPalette.Clone();
			}
			// Safe to call without a null check only because the constructor and the setter never
			// leave the resolution null.
			data.m_d3ViewResolution = this.m_d3ViewResolution.Clone();
			data.m_invertZ = this.m_invertZ;
			data.m_enablePerspective = this.m_enablePerspective;
			data.m_meshEnable = this.m_meshEnable;
			data.m_meshDivideCountX = this.m_meshDivideCountX;
			data.m_meshDivideCountY = this.m_meshDivideCountY;
			data.m_meshColor = this.m_meshColor;
			// Each cloned sub-object is wired to the copy's handlers, so its changes raise the
			// copy's Change and not this instance's.
			data.m_lightData = (D3ViewerLightData)this.m_lightData.Clone();
			data.m_lightData.Change += data.FieldChanged;
			data.m_clippingData = (D3ViewerClippingData)this.m_clippingData.Clone();
			data.m_clippingData.XYChange += data.XYClippingChanged;
			data.m_clippingData.ZChange += data.ZClippingChanged;
			data.m_wireframeData = (D3ViewerWireframeData)this.m_wireframeData.Clone();
			data.m_wireframeData.Change += data.FieldChanged;
			data.m_mixShadingData = (D3ViewerMixShadingData)this.m_mixShadingData.Clone();
			data.m_mixShadingData.Change += data.FieldChanged;
			data.m_brightnessClippingData = (D3ViewerBrightnessClippingData)this.m_brightnessClippingData.Clone();
			data.m_brightnessClippingData.Change += data.FieldChanged;
			data.m_colorGuideStyle = this.m_colorGuideStyle;
			data.m_d2ColorGuideAutoSize = this.m_d2ColorGuideAutoSize;
			data.m_d2ColorGuideAutoLocation = this.m_d2ColorGuideAutoLocation;
			data.m_d2ColorGuideBarLocation = this.m_d2ColorGuideBarLocation;
			data.m_d2ColorGuideBarSize = this.m_d2ColorGuideBarSize;
			data.m_d2ColorGuideGraduationCount = this.m_d2ColorGuideGraduationCount;
			data.m_d2ColorGuideMagnification = this.m_d2ColorGuideMagnification;
			// The font is copied only when present; otherwise the copy keeps null.
			Font font = this.m_font;
			if (font != null)
			{
				data.m_font = (Font)font.Clone();
			}
			data.m_perspectiveAngle = this.m_perspectiveAngle;
			data.m_expandHeightRange = this.m_expandHeightRange;
			data.m_surfaceDrawingMethod = this.m_surfaceDrawingMethod;
			data.m_textureSurfaceBlendRatio = this.m_textureSurfaceBlendRatio;
			// Fields not assigned above keep the copy's constructor values. These include the
			// invalid-value colors, the section-profile fields, the viewing size, the model data
			// and the updating flag.
			return data;
		}

		/// <summary>
		/// Surface, WireFrame and unlisted modes are always allowed. Texture and
		/// TextureSurfaceBlend need a texture image in the model, and Brightness needs a brightness
		/// image. The D3DispMode setter relies on this check.
		/// </summary>
		public bool IsValidD3DispMode(DisplayMethods dispMode)
		{
			switch (dispMode)
			{
			case DisplayMethods.Surface:
				return true;
			case DisplayMethods.Texture:
			case DisplayMethods.TextureSurfaceBlend:
				return this.m_modelData.DibTexture != null;
			case DisplayMethods.WireFrame:
				return true;
			case DisplayMethods.Brightness:
				return this.m_modelData.DibBrightness != null;
			default:
				return true;
			}
		}

		/// <summary>
		/// Matches the 3D check except that WireFrame is always refused; the D2DispMode setter
		/// relies on it.
		/// </summary>
		public bool IsValidD2DispMode(DisplayMethods dispMode)
		{
			switch (dispMode)
			{
			case DisplayMethods.Surface:
				return true;
			case DisplayMethods.Texture:
			case DisplayMethods.TextureSurfaceBlend:
				return this.m_modelData.DibTexture != null;
			case DisplayMethods.WireFrame:
				return false;
			case DisplayMethods.Brightness:
				return this.m_modelData.DibBrightness != null;
			default:
				return true;
			}
		}

		/// <summary>
		/// Null throws NullReferenceException, and an empty array throws ArgumentException. Palette
		/// and mode are set together without passing through the property checks, and only the
		/// PseudoPalette kind is raised, not PseudoColor.
		/// </summary>
		public void SetPseudoPalette(Color[] palette)
		{
			if (palette == null)
			{
				throw new NullReferenceException();
			}
			if (palette.Length == 0)
			{
				throw new ArgumentException();
			}
			this.m_pseudoPalette = palette;
			this.m_pseudoColor = PseudoColors.User;
			this.FireChange(D3ViewerApplicationChangedData.PseudoPalette);
		}

		/// <summary>
		/// The 2D counterpart of SetPseudoPalette, with the same checks, raising only the
		/// D2PseudoPalette kind.
		/// </summary>
		public void SetD2PseudoPalette(Color[] palette)
		{
			if (palette == null)
			{
				throw new NullReferenceException();
			}
			if (palette.Length == 0)
			{
				throw new ArgumentException();
			}
			this.m_d2PseudoPalette = palette;
			this.m_d2PseudoColor = PseudoColors.User;
			this.FireChange(D3ViewerApplicationChangedData.D2PseudoPalette);
		}

		/// <summary>
		/// A plain flag, not a counter. With nested calls, the first EndUpdate or EndUpdateNoEvent
		/// turns events back on.
		/// </summary>
		public void BeginUpdate()
		{
			this.m_updating = true;
		}

		/// <summary>
		/// Clears the flag before firing; otherwise FireChange would drop the event. Changes made
		/// during the update are not reported one by one, only as this single Update kind.
		/// </summary>
		public void EndUpdate()
		{
			this.m_updating = false;
			this.FireChange(D3ViewerApplicationChangedData.Update);
		}

		/// <summary>
		/// Clears the flag without any event, so changes made during the update are never
		/// announced.
		/// </summary>
		public void EndUpdateNoEvent()
		{
			this.m_updating = false;
		}

		/// <summary>
		/// Runs the model's smoothing with the current method, dimensional and point settings, and
		/// returns the model's result. This method does not inspect that result.
		/// </summary>
		public bool Smooth(Action<int> progress, CancelRequest cancelRequest)
		{
			int iSmoothingPoint = this.m_iSmoothingPoint;
			SmoothingDimensionals smoothingDimensional = this.m_enmSmoothingDimensional;
			SmoothingMethods smoothingMethod = this.m_enmSmoothingMethod;
			bool result = this.m_modelData.HeightData.MakeSmoothedData(smoothingMethod, smoothingDimensional, iSmoothingPoint, progress, cancelRequest);
			// A successful or failed run still switches smoothing on, and Smoothing fires only
			// when the flag changes here.
			if (!this.m_bSmoothing)
			{
				this.m_bSmoothing = true;
				this.FireChange(D3ViewerApplicationChangedData.Smoothing);
			}
			return result;
		}

		/// <summary>
		/// Called from the smoothing setters. It recomputes only while smoothing is on, passes no
		/// progress callback and a new CancelRequest, and ignores Smooth's result.
		/// </summary>
		private void SmoothChange()
		{
			if (this.m_bSmoothing)
			{
				CancelRequest cancelRequest = new CancelRequest();
				this.Smooth(null, cancelRequest);
			}
		}

		/// <summary>
		/// Maps the sending sub-object to its change kind. A sender that matches none of the four
		/// owned objects raises nothing.
		/// </summary>
		private void FieldChanged(object sender, EventArgs e)
		{
			if (sender == this.m_lightData)
			{
				this.FireChange(D3ViewerApplicationChangedData.LightData);
				return;
			}
			if (sender == this.m_wireframeData)
			{
				this.FireChange(D3ViewerApplicationChangedData.WireframeData);
				return;
			}
			if (sender == this.m_mixShadingData)
			{
				this.FireChange(D3ViewerApplicationChangedData.MixShadingData);
				return;
			}
			if (sender == this.m_brightnessClippingData)
			{
				this.FireChange(D3ViewerApplicationChangedData.BrightnessClippingData);
			}
		}

		/// <summary>
		/// XY and Z clipping changes are reported as separate kinds, so listeners can tell them
		/// apart.
		/// </summary>
		private void XYClippingChanged(object sender, EventArgs e)
		{
			this.FireChange(D3ViewerApplicationChangedData.XYClippingData);
		}

		private void ZClippingChanged(object sender, EventArgs e)
		{
			this.FireChange(D3ViewerApplicationChangedData.ZClippingData);
		}

		/// <summary>
		/// Central event path for every setter and forwarded sub-object change; it does nothing
		/// while IsUpdating is true.
		/// </summary>
		private void FireChange(D3ViewerApplicationChangedData changedData)
		{
			if (this.m_updating)
			{
				return;
			}
			// Measures how long the handlers take and writes it with Debug.WriteLine, which only
			// produces output in builds with DEBUG defined.
			int tickCount = Environment.TickCount;
			D3ViewerApplicationDataChangedEventArgs args = new D3ViewerApplicationDataChangedEventArgs(changedData);
			// Copying the delegate to a local before the null check keeps the invocation valid
			// even if a handler is removed meanwhile.
			D3ViewerApplicationDataChangedEventHandler change = this.Change;
			if (change != null)
			{
				change(this, args);
			}
			int num = Environment.TickCount - tickCount;
			Debug.WriteLine(string.Format("D3ViewerApplicationData.Changeイベント 種別[{0}] : {1}ms", changedData.ToString(), num.ToString()));
		}

		/// <summary>
		/// Empty override point for derived classes. No resources held here are released in this
		/// method.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
		}

		/// <summary>
		/// Standard dispose pattern: runs Dispose(true), then suppresses finalization for this
		/// instance.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
