/*
 * Holds the image origin, X/Y calibration, unit, file path and top/bottom boundary values for one
 * binary log. The setters are internal, so only code in this assembly fills them in. Clone copies
 * every field into a new instance.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
	public class BinFormatLogData : IDisposable
	{
		private string m_xyCalibUnit;
		private string m_filePath;
		private ImageDataOrigin m_origin = ImageDataOrigin.BottomLeft;
		/// <summary>
		/// Both calibrations start at float.MinValue until a setter assigns them.
		/// </summary>
		private float m_xCalib = float.MinValue;
		private float m_yCalib = float.MinValue;
		/// <summary>
		/// Top starts at float.MinValue and bottom at float.MaxValue, which is the widest possible
		/// range until real bounds are set.
		/// </summary>
		private float m_boundaryTop = float.MinValue;
		private float m_boundaryBottom = float.MaxValue;

		public string FilePath {
			get { return m_filePath; }
			internal set { m_filePath = value; }
		}
		public ImageDataOrigin Origin {
			get { return m_origin; }
			internal set { m_origin = value; }
		}
		public float XCalibration {
			get { return m_xCalib; }
			internal set { m_xCalib = value; }
		}
		public float YCalibration {
			get { return m_yCalib; }
			internal set { m_yCalib = value; }
		}
		/// <summary>
		/// XYUnit is the only virtual property here, so a subclass can override it.
		/// </summary>
		public virtual string XYUnit{
			get { return m_xyCalibUnit; }
			internal set {
				m_xyCalibUnit = value;
			}
		}
		public float BoundaryTop {
			get { return m_boundaryTop; }
			internal set { m_boundaryTop = value; }
		}
		public float BoundaryBottom {
			get { return m_boundaryBottom; }
			internal set { m_boundaryBottom = value; }
		}

		/// <summary>
		/// Copies the fields directly rather than through the internal setters. The unit and path
		/// strings are shared by reference, which is harmless because strings are immutable.
		/// </summary>
		public BinFormatLogData Clone() {
			var d = new BinFormatLogData();
			d.m_origin = m_origin;
			d.m_xCalib = m_xCalib;
			d.m_yCalib = m_yCalib;
			d.m_xyCalibUnit = m_xyCalibUnit;
			d.m_boundaryTop = m_boundaryTop;
			d.m_boundaryBottom = m_boundaryBottom;
			d.m_filePath = m_filePath;
			return d;
		}
		protected virtual void Dispose( bool disposing ) {
			if( disposing ){
			}
		}

		public void Dispose() {
			Dispose( true );
			GC.SuppressFinalize( this );
		}
	}
}
