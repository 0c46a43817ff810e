using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement
{
	/// <summary>
	/// 簡易プロファイル計測結果の基本クラス. Values are held in nm on the line's section data,
	/// so they do not change with the display calibration or the XY coordinate.
	/// </summary>
	public abstract class SimpleProfileResult : ISimpleProfileResult
	{
		protected SimpleProfileResult(SimpleProfileLine profileLine)
		{
			ProfileLine = profileLine;
		}

		public SimpleProfileLine ProfileLine { get; }

		public abstract MeasurementItem[] Items { get; }

		public abstract ISimpleProfileFigure[] Figures { get; }

		public abstract ISimpleProfileFigure[] MeasurementFigures { get; }

		public abstract ISimpleProfileFigure[] Tool { get; }

		public abstract ISimpleProfileFigure[] AdditionalFigures { get; }

		public abstract PointD GetOrigin(MeasurementItem measurementItem);

		public abstract ISimpleProfileResult CopyMeasure(SimpleProfileLine profileLine);

		public abstract void Dispose();

		/// <summary>値は nm で持つのでキャリブレーションに依らない</summary>
		public void SetCalibration(Calibration newXYCalib, Calibration newZCalib)
		{
		}

		/// <summary>値は断面上の位置なので XY 座標系に依らない</summary>
		public void SetXYCoordinate(ImageCoordinateData newXYCoordinate)
		{
		}
	}
}
