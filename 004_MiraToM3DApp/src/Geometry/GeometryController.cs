/*
 * Drives the geometry measurement mode. Initialize sets up the cutting position commands, adds the
 * object and selected-region overlays to the 2D view and hooks every command, and Uninitialize
 * undoes each of these steps. A change of cutting height or shape type goes through
 * SetCuttingHeight or UpdateObjects, which rebuild objectMask and clear the selection. A click
 * goes to Select, which flood-fills the clicked region, measures it and refreshes the palette, 3D
 * texture and document menu. Results reach the document's list through Add or MeasureAll, limited
 * by ResultCountManager.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Geometry;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.Geometry;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Geometry
{
	/// <summary>
	/// 形状解析モードのコントローラーです。
	/// </summary>
	/// <remarks>
	/// The data is cut at a height (the cutting position): with the convex shape the pixels at or
	/// above it are the objects, with the concave shape those at or below it. Clicking an object
	/// in the 2D view selects its 4-connected region and measures its center, area, volume
	/// (between the surface and the cutting height) and surface area in the XY calibration unit;
	/// Add puts the result in the result list, MeasureAll adds one result per object.
	/// </remarks>
	public class GeometryController : IController
	{
		private readonly D3MeasurementDocument document;
		private readonly IDocumentForm documentForm;
		private readonly GeometryCommandSet commands;
		private readonly ResultListCommandSet resultListCommands;
		private readonly IMeasurementResultListController resultController;
		private readonly ResultCountManager resultCountManager;
		private readonly IGeometryControl palette;
		private readonly ApplicationSetting appSetting;
		private readonly DocumentManager documentManager;
		private readonly GeometryDocumentMenuCommandSet documentMenuCommands;
		private readonly D2ViewerControlRenderer d2Renderer;
		private readonly D2GeometryOperation d2Operation;
		private readonly GeometryTexturePlugin texturePlugin = new GeometryTexturePlugin();
		/// <summary>
		/// Overlay of every object pixel of the current cut. It is created in Initialize and
		/// disposed in Uninitialize, so it is null outside that span.
		/// </summary>
		private D2PointsRegion objectRegion;
		/// <summary>
		/// Overlay of the clicked region; texturePlugin also draws it on the 3D view's texture.
		/// </summary>
		private D2PointsRegion selectedRegion;
		/// <summary>
		/// Non-null only while the 3D view is shown; Uninitialize uses this to decide whether to
		/// detach the texture plugin.
		/// </summary>
		private ID3ViewOperation d3Operation;

		/// <summary>
		/// Objects of the current cut: true for a pixel on the object side.
		/// </summary>
		private bool[,] objectMask;
		/// <summary>
		/// The same instance is what Add puts in the result list, so the Contains check there keeps
		/// it from being added twice.
		/// </summary>
		private GeometryResult activeResult;
		/// <summary>
		/// Pixels of the selected region, or null when nothing is selected. A non-null value
		/// enables the document menu commands and feeds SelectedBounds and SelectedCenterOfGravity.
		/// </summary>
		private List<Point> selectedPoints;
		/// <summary>
		/// Lets Uninitialize, which Dispose also calls, do its work once per Initialize.
		/// </summary>
		private bool initialized;

		/// <summary>
		/// Set while the two cutting position commands are brought in step, so their Execute
		/// events do not cut again.
		/// </summary>
		private bool settingCuttingHeight;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public GeometryController(D3MeasurementDocument _document, ICommandSet _commands, IDocumentForm _documentForm,
			IMeasurementResultListController _resultController, ResultCountManager _resultCountManager, IGeometryControl _palette,
			ApplicationSetting _appSetting, MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet,
			DocumentManager _documentManager)
		{
			this.document = _document;
			this.documentForm = _documentForm;
			this.commands = _commands.GeometryCommands;
			this.resultListCommands = _commands.ResultListCommands;
			this.resultController = _resultController;
			this.resultCountManager = _resultCountManager;
			this.palette = _palette;
			this.appSetting = _appSetting;
			this.documentManager = _documentManager;
			this.documentMenuCommands = this.commands.DocumentMenuCommands;

			// The renderer and the 2D operation live as long as the controller; Dispose, not
			// Uninitialize, disposes the operation.
			this.d2Renderer = new D2ViewerControlRenderer(_documentForm.D2ViewerControl);
			this.d2Operation = new D2GeometryOperation(_documentForm.D2ViewerControl, this.d2Renderer, _document.Results, _d2ResultTextSet.Operation);
		}

		/// <summary>
		/// 切断位置 (高さの生値)
		/// </summary>
		public int CuttingHeight
		{
			// The track bar holds the raw height; the spin box holds the same position as a
			// calibrated height.
			get { return (int)this.commands.CuttingTrackCommand.Value; }
		}

		/// <summary>
		/// 選択中の領域の計測結果 (選択がなければ null)
		/// </summary>
		public GeometryResult ActiveResult
		{
			get { return this.activeResult; }
		}

		#region IController

		/// <summary>
		/// Order matters: the regions must exist before ApplySetting colours them and before
		/// SetCuttingHeight fills objectRegion; initialized is set only at the end.
		/// </summary>
		public void Initialize(IControllerInitializeParameter param)
		{
			this.resultController.Initilize(D3MeasurementMode.Geometry);

			Size size = this.document.Data.ModelData.ImageSize;
			this.objectRegion = new D2PointsRegion(size);
			this.selectedRegion = new D2PointsRegion(size);
			this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(this.objectRegion);
			this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add(this.selectedRegion);
			this.ApplySetting();

			// The cutting position is edited as a raw height on the track bar and as a calibrated
			// height in the spin box; both start at the middle of the data's heights.
			Calibration zCalib = this.document.GCalibration;
			// Min and Max below keep the spin box range ordered whichever way the calibration maps
			// the raw extremes.
			decimal low = (decimal)zCalib.GetCalibValue(HeightData.MinValue);
			decimal high = (decimal)zCalib.GetCalibValue(HeightData.MaxValue);
			this.commands.CuttingTrackCommand.Minimum = HeightData.MinValue;
			this.commands.CuttingTrackCommand.Maximum = HeightData.MaxValue;
			this.commands.CuttingSpinCommand.Minimum = Math.Min(low, high);
			this.commands.CuttingSpinCommand.Maximum = Math.Max(low, high);
			this.commands.CuttingSpinCommand.DecimalPlaces = this.appSetting.Preferences.NumberOfDecimalDigits;
			this.palette.SetUnitText(zCalib.UnitString);
			// Anything other than Concave is forced to Convex; UpdateObjects likewise treats every
			// value but Concave as convex.
			if (this.commands.MeasureTypeCommand.SelectedValue != GeometryShapeIndex.Concave)
			{
				this.commands.MeasureTypeCommand.SelectedValue = GeometryShapeIndex.Convex;
			}
			// This first cut also builds objectMask and the object overlay, since SetCuttingHeight
			// ends in UpdateObjects.
			this.SetCuttingHeight(this.GetDataMiddleHeight());

			// The checkboxes start from the overlays' own Enabled state rather than from a stored
			// setting.
			this.commands.DisplayObjectAreaCommand.Checked = this.objectRegion.Enabled;
			this.commands.DisplaySelectedAreaCommand.Checked = this.selectedRegion.Enabled;
			this.commands.LabelVisibleCommand.Checked = this.appSetting.Geometry.MeasurementResultLabelVisible;
			// An empty value text leaves the palette blank until a region is selected.
			this.palette.ShowResult(new GeometryValueText());

			this.d2Operation.DoSelection += this.D2Operation_DoSelection;
			// DoSelection is hooked in every case, but the operation that raises it is attached
			// only when the 2D view is shown.
			if (this.documentForm.Mode.IsShowD2())
			{
				this.documentForm.D2ViewerControl.SetOperation(this.d2Operation);
			}
			if (this.documentForm.Mode.IsShowD3())
			{
				// The 3D view keeps turning and zooming; the selected region is shown on its texture.
				this.d3Operation = M3DFactory.Instance.CreateD3ViewOperation(this.documentForm.D3ViewerControl);
				this.documentForm.D3ViewerControl.SetOperation(this.d3Operation);
				this.documentForm.D3ViewerControl.Renderer.SetTexturePlugin(this.texturePlugin);
			}

			// Each handler added here has a matching removal in Uninitialize; a new command needs
			// both.
			this.commands.CuttingSpinCommand.Execute += this.CuttingSpinCommand_Execute;
			this.commands.CuttingTrackCommand.Execute += this.CuttingTrackCommand_Execute;
			this.commands.MeasureTypeCommand.Execute += this.MeasureTypeCommand_Execute;
			this.commands.DisplayObjectAreaCommand.Execute += this.DisplayAreaCommand_Execute;
			this.commands.DisplaySelectedAreaCommand.Execute += this.DisplayAreaCommand_Execute;
			this.commands.MoveTo0Command.Execute += this.MoveTo0Command_Execute;
			this.commands.SettingCommand.Execute += this.SettingCommand_Execute;
			this.commands.LabelVisibleCommand.Execute += this.LabelVisibleCommand_Execute;
			this.commands.MeasureAllCommand.Execute += this.MeasureAllCommand_Execute;
			this.resultListCommands.AddCommand.Execute += this.AddCommand_Execute;
			this.documentMenuCommands.HProfileOnCenterCommand.Execute += this.HProfileOnCenterCommand_Execute;
			this.documentMenuCommands.VProfileOnCenterCommand.Execute += this.VProfileOnCenterCommand_Execute;
			this.documentMenuCommands.XYOriginOnCenterCommand.Execute += this.XYOriginOnCenterCommand_Execute;
			this.documentMenuCommands.HProfileOnCenterOfGravityCommand.Execute += this.HProfileOnCenterOfGravityCommand_Execute;
			this.documentMenuCommands.VProfileOnCenterOfGravityCommand.Execute += this.VProfileOnCenterOfGravityCommand_Execute;
			this.documentMenuCommands.ProfileOnMinorAxisCommand.Execute += this.ProfileOnMinorAxisCommand_Execute;
			this.documentMenuCommands.ProfileOnMajorAxisCommand.Execute += this.ProfileOnMajorAxisCommand_Execute;
			// No region is selected at this point, so this leaves the document menu commands
			// disabled.
			this.UpdateDocumentMenuCommands();
			this.initialized = true;
		}

		/// <summary>
		/// The early return makes a second call, or Dispose after Uninitialize, do nothing.
		/// </summary>
		public void Uninitialize()
		{
			if (!this.initialized)
			{
				return;
			}
			this.initialized = false;

			this.commands.CuttingSpinCommand.Execute -= this.CuttingSpinCommand_Execute;
			this.commands.CuttingTrackCommand.Execute -= this.CuttingTrackCommand_Execute;
			this.commands.MeasureTypeCommand.Execute -= this.MeasureTypeCommand_Execute;
			this.commands.DisplayObjectAreaCommand.Execute -= this.DisplayAreaCommand_Execute;
			this.commands.DisplaySelectedAreaCommand.Execute -= this.DisplayAreaCommand_Execute;
			this.commands.MoveTo0Command.Execute -= this.MoveTo0Command_Execute;
			this.commands.SettingCommand.Execute -= this.SettingCommand_Execute;
			this.commands.LabelVisibleCommand.Execute -= this.LabelVisibleCommand_Execute;
			this.commands.MeasureAllCommand.Execute -= this.MeasureAllCommand_Execute;
			this.resultListCommands.AddCommand.Execute -= this.AddCommand_Execute;
			this.documentMenuCommands.HProfileOnCenterCommand.Execute -= this.HProfileOnCenterCommand_Execute;
			this.documentMenuCommands.VProfileOnCenterCommand.Execute -= this.VProfileOnCenterCommand_Execute;
			this.documentMenuCommands.XYOriginOnCenterCommand.Execute -= this.XYOriginOnCenterCommand_Execute;
			this.documentMenuCommands.HProfileOnCenterOfGravityCommand.Execute -= this.HProfileOnCenterOfGravityCommand_Execute;
			this.documentMenuCommands.VProfileOnCenterOfGravityCommand.Execute -= this.VProfileOnCenterOfGravityCommand_Execute;
			this.documentMenuCommands.ProfileOnMinorAxisCommand.Execute -= this.ProfileOnMinorAxisCommand_Execute;
			this.documentMenuCommands.ProfileOnMajorAxisCommand.Execute -= this.ProfileOnMajorAxisCommand_Execute;
			this.d2Operation.DoSelection -= this.D2Operation_DoSelection;

			// The plugin and operation are detached from the 3D view before the operation is
			// disposed.
			if (this.d3Operation != null)
			{
				this.documentForm.D3ViewerControl.Renderer.SetTexturePlugin(null);
				this.documentForm.D3ViewerControl.SetOperation(null);
				this.d3Operation.Dispose();
				this.d3Operation = null;
			}
			if (this.documentForm.Mode.IsShowD2())
			{
				this.documentForm.D2ViewerControl.SetOperation(null);
			}
			// The overlays are taken out of the model manager before they are disposed, and the
			// closing Render redraws the 2D view without them.
			this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(this.objectRegion);
			this.documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove(this.selectedRegion);
			this.objectRegion.Dispose();
			this.selectedRegion.Dispose();
			this.objectRegion = null;
			this.selectedRegion = null;
			this.objectMask = null;
			this.activeResult = null;
			this.selectedPoints = null;
			this.resultController.Uninitialize();
			this.d2Renderer.Render();
		}

		public void Dispose()
		{
			this.Uninitialize();
			this.d2Operation.Dispose();
		}

		#endregion

		#region 計測

		/// <summary>
		/// 切断位置を設定し、対象の領域を作り直します。
		/// </summary>
		public void SetCuttingHeight(int _rawHeight)
		{
			// A nested call made while the two commands are being set returns at once, so the
			// outer call runs UpdateObjects exactly once.
			if (this.settingCuttingHeight)
			{
				return;
			}
			this.settingCuttingHeight = true;
			try
			{
				this.commands.CuttingTrackCommand.Value = _rawHeight;
				decimal calibrated = (decimal)this.document.GCalibration.GetCalibValue(_rawHeight);
				// The calibrated value is clamped to the spin box range; for example, a calibrated
				// 12.5 with a maximum of 12.0 shows 12.0 while the track keeps the raw height.
				this.commands.CuttingSpinCommand.Value = Math.Max(this.commands.CuttingSpinCommand.Minimum, Math.Min(this.commands.CuttingSpinCommand.Maximum, calibrated));
			}
			finally
			{
				this.settingCuttingHeight = false;
			}
			// Runs after the flag is cleared and only on the outer call.
			this.UpdateObjects();
		}

		/// <summary>
		/// Builds the object mask of the current cut and shows it; the selection is cleared.
		/// </summary>
		private void UpdateObjects()
		{
			// A pixel is an object pixel when its height is at or above the cut (convex) or at or
			// below it (concave), so a pixel exactly at the cut counts in both modes. The mask is
			// indexed [x, y], and points are gathered row by row, the order SelectRegion copies.
			HeightData heightData = this.document.Data.ModelData.HeightData;
			int width = heightData.ImageWidth;
			int height = heightData.ImageHeight;
			int cut = this.CuttingHeight;
			bool convex = this.commands.MeasureTypeCommand.SelectedValue != GeometryShapeIndex.Concave;
			this.objectMask = new bool[width, height];
			List<PointS> points = new List<PointS>();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					int h = heightData.GetHeight(x, y);
					if (convex ? h >= cut : h <= cut)
					{
						this.objectMask[x, y] = true;
						points.Add(new PointS((short)x, (short)y));
					}
				}
			}
			this.objectRegion.CreateRegion(points.ToArray());
			// The old selection may no longer lie on the new mask, so it is cleared.
			this.SelectRegion(null);
		}

		/// <summary>
		/// 指定の点を含む対象の領域 (4連結) を返します。点が対象の外なら null。
		/// </summary>
		public List<Point> GetRegion(Point _point)
		{
			return GetRegion(this.objectMask, _point, null);
		}

		/// <summary>
		/// Iterative flood fill with an explicit stack over 4-connected neighbours, so diagonal
		/// pixels do not join. For example, mask pixels (0,0) and (1,1) alone form two regions. A
		/// pixel is marked visited when pushed, so it enters the stack once. When MeasureAll passes
		/// its shared visited array, each object pixel ends up in exactly one region. Returns null
		/// for a point outside the image or off the mask; otherwise the region holds at least that
		/// point, in stack order.
		/// </summary>
		private static List<Point> GetRegion(bool[,] _mask, Point _point, bool[,] _visited)
		{
			int width = _mask.GetLength(0);
			int height = _mask.GetLength(1);
			if (_point.X < 0 || _point.Y < 0 || _point.X >= width || _point.Y >= height || !_mask[_point.X, _point.Y])
			{
				return null;
			}
			bool[,] visited = _visited ?? new bool[width, height];
			List<Point> region = new List<Point>();
			Stack<Point> stack = new Stack<Point>();
			visited[_point.X, _point.Y] = true;
			stack.Push(_point);
			while (stack.Count > 0)
			{
				Point p = stack.Pop();
				region.Add(p);
				foreach (Point n in new[] { new Point(p.X - 1, p.Y), new Point(p.X + 1, p.Y), new Point(p.X, p.Y - 1), new Point(p.X, p.Y + 1) })
				{
					if (n.X >= 0 && n.Y >= 0 && n.X < width && n.Y < height && _mask[n.X, n.Y] && !visited[n.X, n.Y])
					{
						visited[n.X, n.Y] = true;
						stack.Push(n);
					}
				}
			}
			return region;
		}

		/// <summary>
		/// 領域を計測します。
		/// </summary>
		/// <remarks>
		/// Lengths are in the XY calibration unit, the heights converted to it: area is the pixel
		/// count times the pixel area, volume the sum of each pixel's distance to the cutting
		/// height times the pixel area, surface area the sum of each pixel's facet
		/// sqrt(1 + dz/dx² + dz/dy²) times the pixel area, and the center is the mean pixel in
		/// the document's XY coordinate.
		/// </remarks>
		public GeometryResult Measure(List<Point> _region)
		{
			// z turns a raw height into the Z calibration value and then into the XY unit, so
			// heights combine with pitch. Pitch is used for both X and Y.
			HeightData heightData = this.document.Data.ModelData.HeightData;
			Calibration xyCalib = this.document.Calibration;
			Calibration zCalib = this.document.GCalibration;
			double pitch = xyCalib.Slope;
			double pixelArea = pitch * pitch;
			Func<int, double> z = raw => Calibration.Convert(zCalib.GetCalibValue(raw), zCalib.Unit, xyCalib.Unit);
			double cut = z(this.CuttingHeight);
			int width = heightData.ImageWidth;
			int height = heightData.ImageHeight;

			double volume = 0.0;
			double surfaceArea = 0.0;
			double sumX = 0.0;
			double sumY = 0.0;
			foreach (Point p in _region)
			{
				double h = z(heightData.GetHeight(p.X, p.Y));
				// The absolute distance makes a concave region's volume positive. For example,
				// with pitch 0.5 the pixel area is 0.25, and a pixel 2.0 from the cut adds 0.5.
				volume += Math.Abs(h - cut) * pixelArea;
				// Forward differences to the right and lower neighbours, whether or not they
				// belong to the region; at the last column or row the slope is 0. For example, a
				// rise of 0.5 over pitch 0.5 gives dx = 1, and the facet adds sqrt(2) times the
				// pixel area.
				double dx = p.X + 1 < width ? (z(heightData.GetHeight(p.X + 1, p.Y)) - h) / pitch : 0.0;
				double dy = p.Y + 1 < height ? (z(heightData.GetHeight(p.X, p.Y + 1)) - h) / pitch : 0.0;
				surfaceArea += Math.Sqrt(1.0 + dx * dx + dy * dy) * pixelArea;
				sumX += p.X;
				sumY += p.Y;
			}
			ImageCoordinateData coordinate = this.document.XYCoordinate;
			// Callers here pass regions from GetRegion, which hold at least one pixel, so Count is
			// never zero. For example, pixels at x 10 and 12 with origin x 1 give 11 − 1 = 10,
			// which is 5 at pitch 0.5.
			double centerX = sumX / _region.Count - coordinate.OriginLocation.X;
			double centerY = sumY / _region.Count - coordinate.OriginLocation.Y;
			// Y grows upward from the origin unless the origin is top left.
			if (coordinate.Origin != ImageOrigin.TopLeft)
			{
				centerY = -centerY;
			}
			return new GeometryResult(_region.Count * pixelArea, surfaceArea, volume, centerX * pitch, centerY * pitch);
		}

		/// <summary>
		/// 対象の領域をすべて計測して結果に追加します。
		/// </summary>
		public void MeasureAll()
		{
			// Returns when there is no mask, before Initialize or after Uninitialize.
			if (this.objectMask == null)
			{
				return;
			}
			int width = this.objectMask.GetLength(0);
			int height = this.objectMask.GetLength(1);
			// The shared visited array makes each region measured once, in the order of its first
			// pixel in a row scan.
			bool[,] visited = new bool[width, height];
			List<IMeasurementResult> results = new List<IMeasurementResult>();
			for (int y = 0; y < height; y++)
			{
				for (int x = 0; x < width; x++)
				{
					if (this.objectMask[x, y] && !visited[x, y])
					{
						results.Add(this.Measure(GetRegion(this.objectMask, new Point(x, y), visited)));
					}
				}
			}
			// Every region is measured first; results are then added until the count limit is
			// reached, at which point the message is shown once and the rest are dropped. The
			// selection and palette are left as they are.
			foreach (IMeasurementResult result in results)
			{
				if (!this.resultCountManager.CanAddGeometryResult)
				{
					M3DMessageBox.Show(ResultCountManager.MaximumGeometryDataReachedMessage, MessageResource.MessageTitle);
					break;
				}
				this.document.Results.Add(result);
			}
		}

		/// <summary>
		/// 指定の点を含む対象の領域を選択して計測します (点が対象の外なら選択を外します)。
		/// </summary>
		public void Select(Point _point)
		{
			this.SelectRegion(this.GetRegion(_point));
		}

		/// <summary>
		/// activeResult is cleared first, so a null region leaves no stale result, and an empty
		/// value text blanks the palette.
		/// </summary>
		private void SelectRegion(List<Point> _region)
		{
			this.activeResult = null;
			this.selectedPoints = _region;
			GeometryValueText text = new GeometryValueText();
			if (_region != null)
			{
				List<PointS> points = _region.ConvertAll(p => new PointS((short)p.X, (short)p.Y));
				// In rows, as UpdateObjects gives the object's: the region draws runs of points next
				// to each other in a row, and the fill's order runs down the columns.
				points.Sort((a, b) => a.Y != b.Y ? a.Y - b.Y : a.X - b.X);
				this.selectedRegion.CreateRegion(points.ToArray());
				this.activeResult = this.Measure(_region);
				text.CoordinateX = MeasurementValueStringMaker.GetMeasurementValueString(this.activeResult.CenterX.Value);
				text.CoordinateY = MeasurementValueStringMaker.GetMeasurementValueString(this.activeResult.CenterY.Value);
				text.Area = MeasurementValueStringMaker.GetMeasurementValueString(this.activeResult.Area.Value);
				text.Volume = MeasurementValueStringMaker.GetMeasurementValueString(this.activeResult.Volume.Value);
				text.SurfaceArea = MeasurementValueStringMaker.GetMeasurementValueString(this.activeResult.SurfaceArea.Value);
			}
			else
			{
				this.selectedRegion.CreateRegion(new PointS[0]);
			}
			this.palette.ShowResult(text);
			this.texturePlugin.Update(this.selectedRegion);
			this.d2Renderer.Render();
			this.UpdateDocumentMenuCommands();
		}

		/// <summary>
		/// The document menu's profile and origin commands work on the selected region.
		/// </summary>
		private void UpdateDocumentMenuCommands()
		{
			// Every document menu command is enabled exactly when a region is selected.
			foreach (CommandComponent command in this.documentMenuCommands.All)
			{
				command.Enabled = this.selectedPoints != null;
			}
		}

		/// <summary>
		/// Profile lines through the selected region: horizontal and vertical ones through the
		/// centre of its bounds or its centre of gravity, and along its major and minor axes (from
		/// the second moments of its pixels) across the whole image. The profile mode is entered
		/// first, then the line set.
		/// </summary>
		private void ShowProfileLine(Point _start, Point _end, bool _fixedDirection)
		{
			// The mode is switched first, and the profile controller is then taken from
			// CurrentControllers. The flag is true for the horizontal and vertical lines and false
			// for the axis lines.
			this.documentManager.SetCurrentMode(D3MeasurementMode.Profile, null);
			this.documentManager.CurrentControllers.ProfileController.SetProfileLinePosition(_start, _end, _fixedDirection);
		}

		/// <summary>
		/// Relies on selectedPoints being non-null, which holds while the commands that read it are
		/// enabled. FromLTRB with +1 makes right and bottom exclusive: rows 4 to 9 give Top 4 and
		/// Height 6, so the centre row is 4 + 3 = 7.
		/// </summary>
		private Rectangle SelectedBounds
		{
			get
			{
				int left = int.MaxValue, top = int.MaxValue, right = int.MinValue, bottom = int.MinValue;
				foreach (Point p in this.selectedPoints)
				{
					left = Math.Min(left, p.X);
					top = Math.Min(top, p.Y);
					right = Math.Max(right, p.X);
					bottom = Math.Max(bottom, p.Y);
				}
				return Rectangle.FromLTRB(left, top, right + 1, bottom + 1);
			}
		}

		/// <summary>
		/// Unweighted mean pixel, the same centre Measure computes before the origin offset and
		/// pitch scaling.
		/// </summary>
		private PointF SelectedCenterOfGravity
		{
			get
			{
				double sumX = 0.0, sumY = 0.0;
				foreach (Point p in this.selectedPoints)
				{
					sumX += p.X;
					sumY += p.Y;
				}
				return new PointF((float)(sumX / this.selectedPoints.Count), (float)(sumY / this.selectedPoints.Count));
			}
		}

		/// <summary>
		/// The central second moments give the major axis orientation as 0.5·atan2(2sxy, sxx −
		/// syy), and the minor axis adds 90°. For example, a single horizontal row has sxy = syy =
		/// 0, so the angle is 0.
		/// </summary>
		private void ShowAxisProfileLine(bool _major)
		{
			PointF c = this.SelectedCenterOfGravity;
			double sxx = 0.0, syy = 0.0, sxy = 0.0;
			foreach (Point p in this.selectedPoints)
			{
				sxx += (p.X - c.X) * (p.X - c.X);
				syy += (p.Y - c.Y) * (p.Y - c.Y);
				sxy += (p.X - c.X) * (p.Y - c.Y);
			}
			double angle = 0.5 * Math.Atan2(2.0 * sxy, sxx - syy) + (_major ? 0.0 : Math.PI / 2.0);
			double dx = Math.Cos(angle);
			double dy = Math.Sin(angle);
			// The line runs from edge to edge of the image through the centre of gravity.
			int width = this.document.Data.ModelData.ImageWidth;
			int height = this.document.Data.ModelData.ImageHeight;
			// Clips the line c + t(dx, dy) to the image: each axis with a non-zero direction
			// limits t to the span between its two edges, and the spans are intersected. An axis
			// whose direction is near zero is skipped, since the line stays at c along it. For
			// example, c = (10, 20), angle 0 and width 100 give t from −10 to 89, a line from (0,
			// 20) to (99, 20).
			double tMin = double.MinValue, tMax = double.MaxValue;
			foreach (double[] limits in new[] { new[] { c.X, dx, width - 1.0 }, new[] { c.Y, dy, height - 1.0 } })
			{
				if (Math.Abs(limits[1]) < 1e-12)
				{
					continue;
				}
				double t1 = (0.0 - limits[0]) / limits[1];
				double t2 = (limits[2] - limits[0]) / limits[1];
				tMin = Math.Max(tMin, Math.Min(t1, t2));
				tMax = Math.Min(tMax, Math.Max(t1, t2));
			}
			this.ShowProfileLine(
				new Point((int)Math.Round(c.X + tMin * dx), (int)Math.Round(c.Y + tMin * dy)),
				new Point((int)Math.Round(c.X + tMax * dx), (int)Math.Round(c.Y + tMax * dy)), false);
		}

		/// <summary>
		/// Scans every pixel for the extremes and takes their integer midpoint; for example, 100
		/// and 301 give 200. With no pixels min stays above max, and half the maximum raw height is
		/// used instead.
		/// </summary>
		private int GetDataMiddleHeight()
		{
			HeightData heightData = this.document.Data.ModelData.HeightData;
			int min = int.MaxValue;
			int max = int.MinValue;
			for (int y = 0; y < heightData.ImageHeight; y++)
			{
				for (int x = 0; x < heightData.ImageWidth; x++)
				{
					int h = heightData.GetHeight(x, y);
					min = Math.Min(min, h);
					max = Math.Max(max, h);
				}
			}
			return min <= max ? (min + max) / 2 : HeightData.MaxValue / 2;
		}

		/// <summary>
		/// 設定の色と透過度を表示に反映します。
		/// </summary>
		private void ApplySetting()
		{
			// Used at Initialize and after the settings dialog applies; the palette labels also
			// show the 3D cutter colour.
			GeometrySetting setting = this.appSetting.Geometry;
			this.objectRegion.Color = setting.AreaColor;
			this.objectRegion.Transparency = setting.RegionTransparency;
			this.selectedRegion.Color = setting.SelectedAreaColor;
			this.selectedRegion.Transparency = setting.SelectedRegionTransparency;
			this.palette.SetColorLabel(setting.AreaColor, setting.SelectedAreaColor, setting.D3CutterColor);
		}

		#endregion

		#region イベント

		private void D2Operation_DoSelection(object sender, EventArgs e)
		{
			this.Select(this.d2Operation.SelectPoint);
		}

		private void CuttingTrackCommand_Execute(object sender, EventArgs e)
		{
			this.SetCuttingHeight((int)this.commands.CuttingTrackCommand.Value);
		}

		private void CuttingSpinCommand_Execute(object sender, EventArgs e)
		{
			// The calibrated spin value is turned back into a raw height and clamped to the raw
			// range before the cut is made; SetCuttingHeight then writes the rounded position back
			// to both commands.
			int raw = this.document.GCalibration.CalcOriginalValue((double)this.commands.CuttingSpinCommand.Value);
			this.SetCuttingHeight(Math.Max(HeightData.MinValue, Math.Min(HeightData.MaxValue, raw)));
		}

		private void MeasureTypeCommand_Execute(object sender, EventArgs e)
		{
			// Recuts at the same height with the other shape type.
			this.UpdateObjects();
		}

		private void DisplayAreaCommand_Execute(object sender, EventArgs e)
		{
			// Both overlays are read from their checkboxes whichever one fired, and the texture is
			// refreshed because the 3D view shows the selected region.
			this.objectRegion.Enabled = this.commands.DisplayObjectAreaCommand.Checked;
			this.selectedRegion.Enabled = this.commands.DisplaySelectedAreaCommand.Checked;
			this.texturePlugin.Update(this.selectedRegion);
			this.d2Renderer.Render();
		}

		/// <summary>
		/// 切断位置を高さ 0 へ移動します。
		/// </summary>
		private void MoveTo0Command_Execute(object sender, EventArgs e)
		{
			// The raw height whose calibrated value is 0, clamped to the raw range.
			int raw = this.document.GCalibration.CalcOriginalValue(0.0);
			this.SetCuttingHeight(Math.Max(HeightData.MinValue, Math.Min(HeightData.MaxValue, raw)));
		}

		private void SettingCommand_Execute(object sender, EventArgs e)
		{
			// Each time the dialog opens, a new setting controller is created; its SettingApplied
			// handler re-applies colours, refreshes the texture and redraws.
			GeometrySettingCtrler ctrler = new GeometrySettingCtrler();
			ctrler.SettingApplied += (s, args) =>
			{
				this.ApplySetting();
				this.texturePlugin.Update(this.selectedRegion);
				this.d2Renderer.Render();
			};
			ctrler.DoSetup(this.appSetting.Geometry, this.appSetting.MeasurementResultLabel);
		}

		private void LabelVisibleCommand_Execute(object sender, EventArgs e)
		{
			// Only the setting is stored; nothing is redrawn here.
			this.appSetting.Geometry.MeasurementResultLabelVisible = this.commands.LabelVisibleCommand.Checked;
		}

		private void MeasureAllCommand_Execute(object sender, EventArgs e)
		{
			this.MeasureAll();
		}

		private void HProfileOnCenterCommand_Execute(object sender, EventArgs e)
		{
			Rectangle bounds = this.SelectedBounds;
			// A horizontal line across the full width through the centre row of the selection's
			// bounds.
			int y = bounds.Top + bounds.Height / 2;
			this.ShowProfileLine(new Point(0, y), new Point(this.document.Data.ModelData.ImageWidth - 1, y), true);
		}

		private void VProfileOnCenterCommand_Execute(object sender, EventArgs e)
		{
			Rectangle bounds = this.SelectedBounds;
			int x = bounds.Left + bounds.Width / 2;
			this.ShowProfileLine(new Point(x, 0), new Point(x, this.document.Data.ModelData.ImageHeight - 1), true);
		}

		private void HProfileOnCenterOfGravityCommand_Execute(object sender, EventArgs e)
		{
			// The centre of gravity is rounded to the nearest row (or column below), because the
			// line takes whole pixels.
			int y = (int)Math.Round(this.SelectedCenterOfGravity.Y);
			this.ShowProfileLine(new Point(0, y), new Point(this.document.Data.ModelData.ImageWidth - 1, y), true);
		}

		private void VProfileOnCenterOfGravityCommand_Execute(object sender, EventArgs e)
		{
			int x = (int)Math.Round(this.SelectedCenterOfGravity.X);
			this.ShowProfileLine(new Point(x, 0), new Point(x, this.document.Data.ModelData.ImageHeight - 1), true);
		}

		private void ProfileOnMajorAxisCommand_Execute(object sender, EventArgs e)
		{
			this.ShowAxisProfileLine(true);
		}

		private void ProfileOnMinorAxisCommand_Execute(object sender, EventArgs e)
		{
			this.ShowAxisProfileLine(false);
		}

		/// <summary>
		/// XY の原点を選択した領域の中心へ移します (原点の向きはそのまま)。
		/// </summary>
		private void XYOriginOnCenterCommand_Execute(object sender, EventArgs e)
		{
			Rectangle bounds = this.SelectedBounds;
			// Measure reads XYCoordinate when it runs, so only later measurements use the new
			// origin.
			this.document.XYCoordinate = new ImageCoordinateData(this.document.XYCoordinate.Origin,
				new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2));
		}

		private void AddCommand_Execute(object sender, EventArgs e)
		{
			// Nothing happens when no region is selected or when this same result is already in
			// the list.
			if (this.activeResult == null || this.document.Results.Contains(this.activeResult))
			{
				return;
			}
			if (this.resultCountManager.CanAddGeometryResult)
			{
				this.document.Results.Add(this.activeResult);
			}
			// The limit is checked again after the add, so the message appears when there was no
			// room and also when this add used the last place.
			if (!this.resultCountManager.CanAddGeometryResult)
			{
				M3DMessageBox.Show(ResultCountManager.MaximumGeometryDataReachedMessage, MessageResource.MessageTitle);
			}
		}

		#endregion
	}
}
