/*
 * Keeps a HeightData's DIB height image in a DibBitsPersister. For BinFormatHeightData it also
 * keeps the size, calibration and min/max values, so Import can rebuild the same kind of object.
 * Export must come before Import; otherwise Import throws InvalidOperationException.
 */
using System;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Common.DataPersister
{
	internal class HeightDataPersister
	{
		public void Dispose()
		{
			Clear();
		}

		public bool IsExported
		{
			get { return (dibPersister != null) ? dibPersister.IsExported : false; }
		}

		public string ExportFilePath
		{
			get { return (dibPersister != null) ? dibPersister.ExportFilePath : null; }
		}

		public void Export(HeightData data)
		{
			Clear();

			// The exact runtime type is recorded. Import restores the bin metadata only when that
			// type equals BinFormatHeightData, and otherwise returns a plain HeightData.
			dataType = data.GetType();
			if (data as BinFormatHeightData != null)
			{
                BinFormatHeightData _data = data as BinFormatHeightData;
				binDataSize = _data.DataSize;
				binDataMinValue = _data.DataMinValue;
				binDataMaxValue = _data.DataMaxValue;
                binDataCalibration = _data.DataCalibration;
			}

			dibPersister = new DibBitsPersister();
			dibPersister.Export(data.DibHeight);
		}

		public HeightData Import()
		{
			if (dibPersister == null)
				throw new InvalidOperationException();

            var height = dibPersister.Import();

            if (dataType == typeof(BinFormatHeightData))
                return new BinFormatHeightData(height, binDataSize, binDataCalibration, binDataMinValue, binDataMaxValue);
            else
                return new HeightData(height);
		}

		/// <summary>
		/// Called on each Export and on Dispose to release the previous DIB export.
		/// </summary>
		private void Clear()
		{
			if (dibPersister != null)
			{
				dibPersister.Dispose();
				dibPersister = null;
			}
		}

		DibBitsPersister dibPersister;

		Type dataType;
		System.Drawing.Size binDataSize;
		float binDataMinValue;
		float binDataMaxValue;
        float binDataCalibration;
	}
}
