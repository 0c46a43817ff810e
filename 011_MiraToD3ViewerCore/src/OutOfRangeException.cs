/*
 * Exception that carries an offending integer with the allowed minimum and maximum. The
 * parameterless constructor leaves all three at zero, and neither constructor sets a message.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
	public class OutOfRangeException : Exception
	{
		private int m_iVal;

		private int m_iMin;

		private int m_iMax;

		public int Value
		{
			get
			{
				return this.m_iVal;
			}
		}

		public int Min
		{
			get
			{
				return this.m_iMin;
			}
		}

		public int Max
		{
			get
			{
				return this.m_iMax;
			}
		}

		public OutOfRangeException(int iVal, int iMin, int iMax)
		{
			this.m_iVal = iVal;
			this.m_iMin = iMin;
			this.m_iMax = iMax;
		}

		public OutOfRangeException()
		{
		}
	}
}
