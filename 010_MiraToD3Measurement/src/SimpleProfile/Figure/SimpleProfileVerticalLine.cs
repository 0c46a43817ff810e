/*
 * A vertical line at any X that raises ValueChanged only when X actually changes, and that can
 * report the profile sample nearest to it.
 */
namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
	/// <summary>
	/// 縦線 (任意の X)
	/// </summary>
	public class SimpleProfileVerticalLine : SimpleProfileFigure, ISimpleProfileVerticalLine
	{
		private double x = double.NaN;

		public virtual double X
		{
			get { return x; }
			set
			{
				if (!x.Equals(value))
				{
					x = value;
					RaiseValueChanged("X");
				}
			}
		}

		/// <summary>X に最も近い断面の点 (断面データが無ければ NaN)</summary>
		public MiraTo.D2Model.PointD NearPoint
		{
			get
			{
				if (SectionData == null || SectionData.Count == 0 || double.IsNaN(x))
				{
					return MiraTo.D2Model.PointD.NaN;
				}
				int i = SectionData.GetNearXIndex(x);
				return new MiraTo.D2Model.PointD(SectionData.XArray[i], SectionData.YArray[i]);
			}
		}

		public override ISimpleProfileFigure Clone()
		{
			// Creates the runtime type, so a subclass such as the snapping line clones as itself;
			// that type needs a public parameterless constructor.
			var newObj = (SimpleProfileVerticalLine)System.Activator.CreateInstance(GetType());
			newObj.CopyValue(this);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as ISimpleProfileVerticalLine;
			if (p != null)
			{
				// Section data are set before X, so a snapping subclass snaps the copied X against
				// the copied data.
				SetSectionData(p.SectionData);
				X = p.X;
			}
		}
	}
}
