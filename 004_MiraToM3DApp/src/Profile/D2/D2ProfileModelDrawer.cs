/*
 * Draws the profile result models of a 2D view and, just before each model draws, copies the
 * drawer's shared style settings onto it according to its type. Callers add, remove and select
 * models. Draw paints the unselected models first with Unclip off, then the selected model last
 * with Unclip on. A nested model draws whichever measuring line is set at the moment and applies
 * the same profile line style to it, so the view registers it once while operations swap the line.
 */
using System.Collections.Generic;
using System.Drawing;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.Profile.D2
{
	/// <summary>
	/// 2Dビューにプロファイル結果のモデルをまとめて描画します。共通の表示設定は描画の直前に各モデルへ渡します。
	/// 計測中のプロファイル線は <see cref="MeasuringProfileLine"/> として別のモデルで描画します。
	/// </summary>
	public class D2ProfileModelDrawer : ID2Model
	{
		/// <summary>
		/// Drawn in list order; since Add inserts at index 0, the newest model is drawn first and
		/// older ones are painted over it.
		/// </summary>
		List<ID2ProfileResultModel> models = new List<ID2ProfileResultModel>();
		/// <summary>
		/// Select does not check membership, so a selected model that was never added is still
		/// drawn last by Draw; only Remove clears it.
		/// </summary>
		ID2ProfileResultModel selected = null;
		MeasuringLineModel measuringLine;

		public D2ProfileModelDrawer()
		{
			// Created once per drawer and keeps a back-reference so it reads the style properties
			// at draw time rather than copying them.
			measuringLine = new MeasuringLineModel(this);
		}

		#region profile result line properties

		public bool ProfileResultVisible { get; set; } = true;
		/// <summary>計測中の線上にプロファイル波形 (直接プロファイル) を描くかどうか</summary>
		public bool DirectProfileVisible { get; set; }
		public int ProfileResultLineWidth { get; set; }
		public Color SelectedProfileResultLineColor { get; set; }
		public Color ProfileResultLineColor { get; set; }
		public Color DirectProfileColor { get; set; }

		#endregion

		#region width properties

		public float WidthLineWidth { get; set; }
		public Color WidthLineColor { get; set; }
		public Color Width1Color { get; set; }
		public Color Width2Color { get; set; }

		#endregion

		#region angle properties

		public float AngleLineWidth { get; set; }
		public Color AngleLineColor { get; set; }

		#endregion

		#region radius properties

		public float RadiusLineWidth { get; set; }
		public Color RadiusLineColor { get; set; }

		#endregion

		#region step high properties

		public float StepHighLineWidth { get; set; }
		public Color StepHighLineColor { get; set; }
		public Color StepHighBaseColor { get; set; }
		public Color StepHighMeasureColor { get; set; }

		#endregion

		/// <summary>
		/// 計測中のプロファイル線を描画するモデル。ビューには一度だけ登録し、描く線は操作ごとに差し替えます。
		/// </summary>
		public ID2Model MeasuringProfileLine
		{
			get { return measuringLine; }
		}

		public bool Enabled { get; set; } = true;

		public void Add(ID2ProfileResultModel model)
		{
			// Adding the same model twice inserts it twice, so it is drawn twice per frame, and
			// one Remove call takes out only the first occurrence.
			model.Enabled = true;
			// New models go first, like the 3D renderer.
			models.Insert(0, model);
		}

		public void Remove(ID2ProfileResultModel model)
		{
			models.Remove(model);
			// Selection is cleared when the model matches, even if it was not in the list.
			if (model == selected)
			{
				selected = null;
			}
		}

		public void Select(ID2ProfileResultModel model)
		{
			selected = model;
		}

		/// <summary>
		/// 計測中のプロファイル線を設定します（操作の開始時）。
		/// </summary>
		public void SetMeasuringProfileLine(ID2MeasuringProfileLine line)
		{
			measuringLine.Line = line;
		}

		/// <summary>
		/// 計測中のプロファイル線を外します（操作の終了時）。別の操作の線が設定されていればそのままにします。
		/// </summary>
		public void ResetMeasuringProfileLine(ID2MeasuringProfileLine line)
		{
			// Compared by reference: if operation A sets its line, then B sets its own, A's later
			// reset leaves B's line in place.
			if (measuringLine.Line == line)
			{
				measuringLine.Line = null;
			}
		}

		/// <summary>
		/// The selected model is drawn last and alone with Unclip set, so it stays on top of the
		/// others in the 2D view; the loop skips it so it is not drawn twice.
		/// </summary>
		public void Draw(Graphics g, Rectangle clipRect)
		{
			// Either flag being false skips every result model, including the selected one; the
			// measuring line is a separate model and still draws.
			if (!Enabled || !ProfileResultVisible)
			{
				return;
			}

			foreach (var model in models)
			{
				if (model == selected)
				{
					continue;
				}
				UpdateModel(model);
				// Reset on every frame because a model that was selected earlier still has Unclip
				// set to true.
				model.Unclip = false;
				model.Draw(g, clipRect);
			}

			if (selected != null)
			{
				UpdateModel(selected);
				selected.Unclip = true;
				selected.Draw(g, clipRect);
			}
		}

		/// <summary>
		/// Types not listed here keep their own styling and are still drawn.
		/// </summary>
		private void UpdateModel(ID2ProfileResultModel model)
		{
			// Each cast picks the matching private overload at compile time; a model of any other
			// type draws with its own settings.
			if (model is D2ProfileLine)
			{
				UpdateModel((D2ProfileLine)model);
			}
			else if (model is Width.D2ProfileWidthResultModel)
			{
				UpdateModel((Width.D2ProfileWidthResultModel)model);
			}
			else if (model is Angle.D2ProfileAngleResultModel)
			{
				UpdateModel((Angle.D2ProfileAngleResultModel)model);
			}
			else if (model is Radius.D2ProfileRadiusResultModel)
			{
				UpdateModel((Radius.D2ProfileRadiusResultModel)model);
			}
			else if (model is StepHigh.D2ProfileStepHighResultModel)
			{
				UpdateModel((StepHigh.D2ProfileStepHighResultModel)model);
			}
		}

		private void UpdateModel(D2ProfileLine _line)
		{
			// The line picks its selected colour itself from its Select flag.
			_line.Color = ProfileResultLineColor;
			_line.SelectedColor = SelectedProfileResultLineColor;
			_line.DirectProfileColor = DirectProfileColor;
			// The profile width is an int, while the other line widths are floats.
			_line.LineWidth = ProfileResultLineWidth;
		}

		private void UpdateModel(Width.D2ProfileWidthResultModel _line)
		{
			_line.LineWidth = WidthLineWidth;
			_line.LineColor = WidthLineColor;
			_line.Width1Color = Width1Color;
			_line.Width2Color = Width2Color;
		}

		private void UpdateModel(Angle.D2ProfileAngleResultModel model)
		{
			model.LineWidth = AngleLineWidth;
			model.LineColor = AngleLineColor;
		}

		private void UpdateModel(Radius.D2ProfileRadiusResultModel model)
		{
			model.LineWidth = RadiusLineWidth;
			model.LineColor = RadiusLineColor;
		}

		private void UpdateModel(StepHigh.D2ProfileStepHighResultModel _line)
		{
			_line.LineWidth = StepHighLineWidth;
			_line.LineColor = StepHighLineColor;
			_line.MeasureColor = StepHighMeasureColor;
			_line.BaseColor = StepHighBaseColor;
		}

		/// <summary>
		/// Draws the measuring line that is set now, with the drawer's profile line style.
		/// </summary>
		private class MeasuringLineModel : ID2Model
		{
			private readonly D2ProfileModelDrawer owner;

			public MeasuringLineModel(D2ProfileModelDrawer _owner)
			{
				owner = _owner;
			}

			public ID2MeasuringProfileLine Line { get; set; }

			public bool Enabled { get; set; } = true;

			public void Draw(Graphics g, Rectangle clipRect)
			{
				// Read into a local once so that the null check and the drawing use the same line
				// even if it is swapped in between.
				ID2MeasuringProfileLine line = Line;
				if (!Enabled || line == null)
				{
					return;
				}
				line.Color = owner.ProfileResultLineColor;
				line.SelectedColor = owner.SelectedProfileResultLineColor;
				line.DirectProfileColor = owner.DirectProfileColor;
				line.LineWidth = owner.ProfileResultLineWidth;
				// Only the measuring line receives DirectProfileVisible; result profile lines are
				// not given this flag.
				line.VisibleProfile = owner.DirectProfileVisible;
				line.Draw(g, clipRect);
			}
		}
	}
}
