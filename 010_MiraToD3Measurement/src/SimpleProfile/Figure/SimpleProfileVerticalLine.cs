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

		public override ISimpleProfileFigure Clone()
		{
			var newObj = (SimpleProfileVerticalLine)System.Activator.CreateInstance(GetType());
			newObj.CopyValue(this);
			return newObj;
		}

		public override void CopyValue(ISimpleProfileFigure src)
		{
			var p = src as ISimpleProfileVerticalLine;
			if (p != null)
			{
				SetSectionData(p.SectionData);
				X = p.X;
			}
		}
	}
}
