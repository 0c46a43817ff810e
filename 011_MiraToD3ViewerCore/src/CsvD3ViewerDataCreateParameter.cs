/*
 * Holds the settings for building viewer data from CSV input: the height-data parameters, XY
 * calibration, the XY and Z unit strings, and the Y and Z inversion flags. The constructor sets
 * the defaults; the properties read and write them directly.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
	public class CsvD3ViewerDataCreateParameter : D3ViewerDataCreateParameter
	{
		public CsvD3ViewerDataCreateParameter()
		{
			m_heightDataCreateParam = new HeightDataCreateParameter();
			m_invertY = false;
			m_invertZ = false;
			// NaN stays in place until a caller assigns a calibration, so a consumer can test for
			// it with Double.IsNaN.
			m_xyCalib = Double.NaN;
			m_xyUnit = "um";
			m_zUnit = "um";
		}
		/// <summary>
		/// 高さデータの生成パラメータ
		/// </summary>
		public HeightDataCreateParameter HeightDataCreateParam
		{
			// Read-only reference created once in the constructor, so callers change its contents
			// rather than replace it.
			get { return m_heightDataCreateParam; }
		}
		/// <summary>
		/// XY カリブレーション
		/// </summary>
		public double XYCalibration
		{
			get { return m_xyCalib; }
			set { m_xyCalib = value; }
		}
		/// <summary>
		/// XY カリブレーション単位
		/// </summary>
		public string XYUnit
		{
			get { return m_xyUnit; }
			set { m_xyUnit = value; }
		}
		/// <summary>
		/// Z カリブレーション単位
		/// </summary>
		public string ZUnit
		{
			get { return m_zUnit; }
			set { m_zUnit = value; }
		}
		/// <summary>
		/// Y方向を反転
		/// </summary>
		public bool InvertY
		{
			get { return m_invertY; }
			set { m_invertY = value; }
		}
		/// <summary>
		/// Z方向を反転
		/// </summary>
		public bool InvertZ
		{
			get { return m_invertZ; }
			set { m_invertZ = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// There is nothing of its own to release; the finally still makes sure base
				// cleanup runs.
				try
				{
				}
				finally
				{
					base.Dispose(disposing);
				}
			}
			else
			{
				base.Dispose(disposing);
			}
		}

		HeightDataCreateParameter m_heightDataCreateParam;
		bool m_invertY;
		bool m_invertZ;
		double m_xyCalib;
		string m_xyUnit;
		string m_zUnit;
	}
}
