/*
 * Holds the 3D models of profile results and draws them with shared styling. Before each model is
 * drawn, the style properties for its concrete type are copied onto it, so changing a property
 * here takes effect on the next Render. Models of other types keep their own style. The selected
 * model is drawn first with Unclip set, then every other model with Unclip cleared.
 */
using System;
using System.Collections.Generic;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.D3Viewer.Core;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.D3{
internal class D3ProfileResultModelRenderer : ID3Model, IDisposable
{
	List<ID3ProfileResultModel> models = new List<ID3ProfileResultModel>();
	ID3ProfileResultModel selected = null;

	#region IDisposable ÉÅÉďÉo

	public void Dispose()
	{
	}

	#endregion


	#region profile result line properties

	public int ProfileResultLineWidth { get; set; }
	public Color SelectedProfileResultLineColor { get; set; }
	public Color ProfileResultLineColor { get; set; }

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
	/// When this is false, Render draws nothing.
	/// </summary>
	public bool Enabled { get; set; } = true;

	/// <summary>
	/// Newest models go to the front of the list, so they are drawn before older ones.
	/// </summary>
	public void Add(ID3ProfileResultModel model)
	{
		model.Enabled = true;
		models.Insert(0, model);
	}

	/// <summary>
	/// Clears the selection when its model is removed, so the model is not still drawn on its own
	/// afterwards.
	/// </summary>
	public void Remove(ID3ProfileResultModel model)
	{
		models.Remove(model);
		if (model == selected)
		{
			selected = null;
		}
	}

	public void Select(ID3ProfileResultModel model)
	{
		selected = model;
	}

	public void Render()
	{
		if (!Enabled)
		{
			return;
		}
		// The selected model is drawn outside the list loop, and the loop skips it so it is not
		// drawn twice.
		if (selected != null)
		{
			UpdateModel(selected);
			selected.Unclip = true;
			selected.Render();
		}

		foreach (var model in models)
		{
			if (model == selected)
			{
				continue;
			}
			UpdateModel(model);
			model.Unclip = false;
			model.Render();
		}
	}


	/// <summary>
	/// Dispatches on the concrete type with is-checks in order; a model matching none of them is
	/// left as it is.
	/// </summary>
	private void UpdateModel(ID3ProfileResultModel model)
	{
		if (model is D3ProfileResultLine)
		{
			UpdateModel((D3ProfileResultLine)model);
		}
		else if (model is Width.D3ProfileWidthResultModel)
		{
			UpdateModel((Width.D3ProfileWidthResultModel)model);
		}
		else if (model is Angle.D3ProfileAngleResultModel)
		{
			UpdateModel((Angle.D3ProfileAngleResultModel)model);
		}
		else if (model is Radius.D3ProfileRadiusResultModel)
		{
			UpdateModel((Radius.D3ProfileRadiusResultModel)model);
		}
		else if (model is StepHigh.D3ProfileStepHighResultModel)
		{
			UpdateModel((StepHigh.D3ProfileStepHighResultModel)model);
		}
	}

	private void UpdateModel(D3ProfileResultLine _line)
	{
		// Only result lines change colour on selection; the other types get the same style whether
		// selected or not.
		_line.Color = _line == selected ? SelectedProfileResultLineColor : ProfileResultLineColor;
		_line.Width = ProfileResultLineWidth;
	}

	private void UpdateModel(Width.D3ProfileWidthResultModel _line)
	{
		_line.LineWidth = WidthLineWidth;
		_line.LineColor = WidthLineColor;
		_line.Width1Color = Width1Color;
		_line.Width2Color = Width2Color;
	}

	private void UpdateModel(Angle.D3ProfileAngleResultModel model)
	{
		model.LineWidth = AngleLineWidth;
		model.LineColor = AngleLineColor;
	}

	private void UpdateModel(Radius.D3ProfileRadiusResultModel model)
	{
		model.LineWidth = RadiusLineWidth;
		model.LineColor = RadiusLineColor;
	}

	private void UpdateModel(StepHigh.D3ProfileStepHighResultModel _line)
	{
		_line.LineWidth = StepHighLineWidth;
		_line.LineColor = StepHighLineColor;
		_line.MeasureColor = StepHighMeasureColor;
		_line.BaseColor = StepHighBaseColor;
	}

}

}
