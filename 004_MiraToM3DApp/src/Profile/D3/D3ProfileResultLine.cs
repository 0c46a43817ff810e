/*
 * Draws one profile measurement result as lines in the 3D view. A single profile is one line,
 * while a multi-line profile is drawn as the four-sided outline of its band. The first result of
 * its group also gets two dotted base lines. Every change to the region or line count tears down
 * and rebuilds all line models through UpdateModel, unless BeginUpdate has suspended this;
 * EndUpdate then rebuilds once. Drawing widths follow the application scale and are refreshed on
 * its Changed event, which is unsubscribed in Dispose.
 */
using System;
using System.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.Profile.D3 {
internal class D3ProfileResultLine : D3ModelBase, ID3ProfileResultModel
{
    private IRenderer renderer;
    private D3ViewerData data;

	private readonly ResultCollection results;
	private readonly ProfileResult result;

	private D3ProfileLineModel singleProfileLine;
	private D3ProfileLineModel[] multiProfilieLine;
	private D3ProfileLineModel[] baseLine;

	private ProfileLineRoi lineRoi;
	private Color color;

    /// <summary>
    /// While this is false, Roi, LineCount, Color and Width only store their values, and EndUpdate
    /// applies them.
    /// </summary>
    private bool bUpdate = true;
    private int iLineWidthSrc = 1;
    private int iLineCount = 1;

    private D3ProfileResultLine()
    {
        SetFigureLineWidth();
        M3DApplicationScale.Changed += AutoFontSize_Changed;
    }

    /// <summary>
    /// Setting Roi rebuilds with the default count of 1; LineCount then rebuilds again only if the
    /// section count differs from 1.
    /// </summary>
    public D3ProfileResultLine(IRenderer _renderer, D3ViewerData _data, ResultCollection _results, ProfileResult _result) : this()
    {
		renderer = _renderer;
        data = _data;
		results = _results;
		result = _result;

        Roi = result.ProfileLine.Location;
        LineCount = result.SectionDatas.Length;
    }

    protected override void Dispose(bool p)
    {
    M3DApplicationScale.Changed -= AutoFontSize_Changed;
        renderer = null;
        data = null;

        if (singleProfileLine != null)
        {
            singleProfileLine.Dispose();
            singleProfileLine = null;
        }
        Dispose(ref multiProfilieLine);
        Dispose(ref baseLine);

        base.Dispose(p);
    }

    public ProfileLineRoi Roi
	{
        set
        {
            lineRoi = value;
            ChangedProperty();
        }
    }

	public Color Color
	{
		get { return color; }
		set
		{
			// Lines are recoloured in place rather than rebuilt. During BeginUpdate the colour is
			// only stored, and the next rebuild picks it up.
			if (color != value)
			{
				color = value;
				if (bUpdate)
				{
					if (singleProfileLine != null)
					{
						singleProfileLine.Color = color;
					}
					if (multiProfilieLine != null)
					{
						foreach (var r in multiProfilieLine)
						{
							r.Color = color;
						}
					}
					if (baseLine != null)
					{
						foreach (var r in baseLine)
						{
							r.Color = value;
						}
					}
				}
			}
		}
	}

    public int Width
    {
        set
        {
            iLineWidthSrc = value;
            SetFigureLineWidth();
        }
    }

    public int LineCount
    {
        set
        {
            if (iLineCount != value)
            {
                iLineCount = value;
                ChangedProperty();
            }
        }
    }

    public virtual bool Unclip
    {
        get; set;
    }

    public override void Render()
    {
        if (singleProfileLine != null)
        {
            singleProfileLine.Unclip = Unclip;
            singleProfileLine.Render();
        }
        Render(multiProfilieLine);
        Render(baseLine);
    }

    public void BeginUpdate()
	{
		bUpdate = false;
	}

	public void EndUpdate()
	{
		bUpdate = true;
		UpdateModel();
	}

	private void Render(D3ProfileLineModel[] lines)
	{
		if (lines != null)
		{
			foreach (var line in lines)
			{
				line.Unclip = Unclip;
				line.Render();
			}
		}
	}

    private void ChangedProperty()
    {
        if (bUpdate)
        {
            UpdateModel();
        }
    }

    /// <summary>
    /// All existing lines are disposed first, so at most one of singleProfileLine and
    /// multiProfilieLine is non-null, and baseLine stays null unless it is rebuilt below.
    /// </summary>
    private void UpdateModel()
    {

        if (singleProfileLine != null)
        {
            singleProfileLine.Dispose();
            singleProfileLine = null;
        }
        Dispose(ref multiProfilieLine);
        Dispose(ref baseLine);

        if (iLineCount == 1)
        {
            singleProfileLine = new D3ProfileLineModel(renderer, data);
            singleProfileLine.Roi = lineRoi;
            singleProfileLine.Color = color;
        }
        else
        {
            // Only the outer two lines from GetMultiLineRoi (indices 0 and iLineCount - 1) are
            // drawn, not all iLineCount lines. They are joined at their starts and at their ends
            // to outline the band.
            multiProfilieLine = new D3ProfileLineModel[4];
            for (int i = 0; i < multiProfilieLine.Length; i++)
            {
                var line = new D3ProfileLineModel(renderer, data);
                line.Color = color;
                multiProfilieLine[i] = line;
            }
            var line1 = ProfileUtility.GetMultiLineRoi(iLineCount, lineRoi, 0);
            var line2 = ProfileUtility.GetMultiLineRoi(iLineCount, lineRoi, iLineCount - 1);

            int k = 0;
            multiProfilieLine[k++].Roi = line1;
            multiProfilieLine[k++].Roi = line2;
            multiProfilieLine[k++].Roi = new ProfileLineRoi(line1.Start, line2.Start, line1.FixedDirection);
            multiProfilieLine[k++].Roi = new ProfileLineRoi(line1.End, line2.End, line1.FixedDirection);
        }

        // Applies the scaled width to the freshly created lines, which were created here without a
        // width.
        SetFigureLineWidth();

		//‰ę–Ę‚É•\Ž¦‚ł‚ę‚éķŒ`‚đ“ü—Í‚łC³‚ŤPositionChange‚Ć‚Ç‚Á‚˝‚ç¶‚Ę‚É‚Č‚Á‚Ä‚¤‚˝F¤
		//“ü—Í‚ł‚ę‚˝ç¶‚ž‚Ć‚ń‚Éı‚ç‚ź‚¸Cď‚Ž‚¨‚ň‚Æ‚šˆĘ’u‚É•\Ž¦‚·‚é
		{
			// Base lines are built only when this result is the first entry of its group, so each
			// group shows one pair.
			var groupResults = results.GetSameGroup(result);
			bool exist = false;
			if (groupResults != null && groupResults.Length > 0)
			{
				exist = (groupResults[0] == result);
			}
			if (exist)
			{
				var vec = result.AveHeightList;
				int iHeight = data.ModelData.ImageHeight;

				// Works in a frame where x counts profile samples and the line start sits at (0,
				// iHeight); the two vertical lines mark the first and last sample. This local name
				// hides the field, hence this.lineRoi below.
				LineRoiF[] lineRoi = new LineRoiF[]
				{
					new LineRoiF(0, 0, 0, iHeight),
					new LineRoiF(vec.Length, 0, vec.Length, iHeight),
				};

				var pl = this.lineRoi;
				ProfileUtility.AdjustStartEnd(ref pl);
				var ptStart = pl.Start;
				var ptEnd = pl.End;

				// When start and end differ in Y, x is scaled from samples to pixels and the pair
				// is rotated about (0, iHeight) by the line's angle. For example, start (100,200),
				// end (400,600) and 250 samples give a length of 500 and dRatio 2, so the far line
				// sits at x 500; theta is atan2(400, 300), about 0.93 rad.
				if (ptStart.Y != ptEnd.Y)
				{
					double dRatio = Math.Sqrt(Math.Pow(ptEnd.X - ptStart.X, 2) + Math.Pow(ptEnd.Y - ptStart.Y, 2)) / vec.Length;
					double dTheta = Math.Atan2(ptEnd.Y - ptStart.Y, ptEnd.X - ptStart.X);

					var ptRot = new PointF(0, iHeight);

					lineRoi[0] = Adjust(lineRoi[0], dRatio);
					lineRoi[1] = Adjust(lineRoi[1], dRatio);
					lineRoi[0].Rotate(ptRot, dTheta);
					lineRoi[1].Rotate(ptRot, dTheta);

				}

				// Moves the pivot (0, iHeight) onto the line start, then stretches both lines to
				// the image edges.
				var dX = ptStart.X;
				var dY = ptStart.Y - iHeight;
				lineRoi[0].Translate(dX, dY);
				lineRoi[1].Translate(dX, dY);
				var ptEdgeSize = data.ModelData.ImageSize;
				lineRoi[0] = ProfileUtility.ExtendToEdge(lineRoi[0], ptEdgeSize);
				lineRoi[1] = ProfileUtility.ExtendToEdge(lineRoi[1], ptEdgeSize);

				baseLine = new D3ProfileLineModel[lineRoi.Length];
				for (int i = 0; i < baseLine.Length; i++)
				{
					baseLine[i] = new D3ProfileLineModel(renderer, data);
					baseLine[i].Color = Color;
					baseLine[i].Dotted = true;
					baseLine[i].Roi = new ProfileLineRoi(Point.Round(lineRoi[i].Start), Point.Round(lineRoi[i].End), pl.FixedDirection);
				}

				// Base lines use the scaled width of 1, whatever Width is set to.
				SetFixedFigureLineWidth();
			}
		}
	}

	/// <summary>
	/// Disposes each element and, through ref, also nulls the caller's field.
	/// </summary>
	private void Dispose(ref D3ProfileLineModel[] lines)
	{
		if (lines != null)
		{
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i] != null)
				{
					lines[i].Dispose();
					lines[i] = null;
				}
			}
			lines = null;
		}
	}

    private LineRoi GetMultiRoi(bool bXDirection, Point ptStart, Point ptEnd, int i)
    {
        int a = i - ((iLineCount - 1) / 2);
        LineRoi ret;
        if (!bXDirection)
        {
            ret = new LineRoi(ptStart.X - a, ptStart.Y, ptEnd.X - a, ptEnd.Y);
        }
        else
        {
            ret = new LineRoi(ptStart.X, ptStart.Y - a, ptEnd.X, ptEnd.Y - a);
        }
        return ret;
    }

	private LineRoiF Adjust(LineRoiF roi, double dRatio)
	{
		roi.Start = new PointF((float)(roi.Start.X * dRatio), roi.Start.Y);
		roi.End = new PointF((float)(roi.End.X * dRatio), roi.End.Y);
		return roi;
	}


    /// <summary>
    /// Converts the requested width through the application scale and applies it to the profile
    /// lines only, skipping this while updates are suspended. Base lines keep their own fixed
    /// width.
    /// </summary>
    private void SetFigureLineWidth()
    {
        float dw = M3DApplicationScale.GetLineDrawingWidthF(iLineWidthSrc);
        if (bUpdate)
        {
            if (singleProfileLine != null && singleProfileLine.Width != dw)
            {
                singleProfileLine.Width = dw;
            }
            if (multiProfilieLine != null)
            {
                foreach (var line in multiProfilieLine)
                {
                    if (line.Width != dw)
                    {
                        line.Width = dw;
                    }
                }
            }
        }
    }

    private void SetFixedFigureLineWidth()
    {
        if (baseLine != null)
        {
            var w = M3DApplicationScale.GetLineDrawingWidthF(1f);
            foreach (var r in baseLine)
            {
                r.Width = w;
            }
        }
    }
    private void AutoFontSize_Changed(object sender, EventArgs e)
    {
        SetFigureLineWidth();
        SetFixedFigureLineWidth();
    }
}

}
