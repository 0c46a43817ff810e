/*
 * Reads a version 3 or 4 TDV stream back into a new D3ViewerData. The stream holds a fixed header
 * of settings, then texture pixels, then 16-bit heights, and in version 4, when flagged, a
 * one-bit-per-pixel mask. Every field is read in file order, including those that are read and
 * dropped, so each read must stay in place for later fields to line up. ReadBytes reverses the row
 * order into the DIB.
 */
using System;
using System.Drawing;
using System.IO;

namespace MiraTo.D3Viewer.Core
{
	/// <summary>
	/// TDV の読み込み: SaveData の書き出しと同じ並び (バージョン 3 と 4) を読みます。
	/// </summary>
	abstract partial class BaseTdvFilePersister
	{
		/// <summary>SaveData が平滑化の点数の代わりに書く番号 (0～3) の点数です。</summary>
		private static readonly int[] SmoothingPoints = { 2, 4, 8, 12 };

		/// <summary>
		/// ヘッダ、設定、テクスチャ (24 ビットは面ごと、16 ビットは行ごと)、高さ (16 ビット、行ごと) と、
		/// バージョン 4 ではマスク (1 画素 1 ビット、行ごとにバイト単位) を読み、データを作ります。
		/// </summary>
		protected D3ViewerData LoadData(BinaryReader br, string strFileName, Size d2ImageSize, int d3TextureSize)
		{
			// The version is 6 bytes followed by a 2-byte field that is skipped. Any version other
			// than 3 or 4 throws before anything else is read.
			string strVersion = ByteToString(br.ReadBytes(6));
			br.ReadInt16();
			TdvFileVersion version = TdvFileVersionConverter.ConvertToVersion(strVersion);
			if (version != TdvFileVersion.Version3 && version != TdvFileVersion.Version4)
			{
				throw new UnsupportedFileException(null, strFileName, strVersion);
			}
			double sliceZPos = br.ReadDouble();
			double dispScaleZ = br.ReadDouble();
			bool dispZLock = br.ReadInt32() != 0;
			bool dispScaleLine = br.ReadInt32() != 0;
			bool ratioZLock = br.ReadInt32() != 0;
			double ratioZ = br.ReadDouble();
			bool ratioZOptionLock = br.ReadInt32() != 0;
			double ratioZOption = br.ReadDouble();
			bool angleLock = br.ReadInt32() != 0;
			double angleX = br.ReadDouble();
			double angleY = br.ReadDouble();
			double angleZ = br.ReadDouble();
			double zoom = br.ReadDouble();
			// These two doubles are not used but must be consumed to keep the later offsets right.
			br.ReadDouble();
			br.ReadDouble();
			bool smoothing = br.ReadInt32() != 0;
			SmoothingMethods smoothingMethod = (SmoothingMethods)br.ReadInt32();
			int smoothingIndex = br.ReadInt32();
			// The stored value is an index into SmoothingPoints, and anything outside 0 to 3 falls
			// back to index 0: 2 gives 8 points, 7 gives 2.
			int smoothingPoint = SmoothingPoints[(smoothingIndex >= 0 && smoothingIndex < SmoothingPoints.Length) ? smoothingIndex : 0];
			// The comment is a fixed 258-byte field, read whole whatever the text's length.
			string comment = ByteToString(br.ReadBytes(258));
			DisplayMethods dispMode = (DisplayMethods)br.ReadInt32();
			br.ReadByte();
			byte backR = br.ReadByte();
			byte backG = br.ReadByte();
			byte backB = br.ReadByte();
			PseudoColors pseudoColor = (PseudoColors)br.ReadInt32();
			int d3ViewWidth = br.ReadInt32();
			double realSizePerPixX = br.ReadDouble();
			double realSizePerPixY = br.ReadDouble();
			br.ReadDouble();
			bool graphRatioZOptionLock = br.ReadInt32() != 0;
			br.ReadDouble();
			bool[] analysisPosLockFlag = { br.ReadInt32() != 0, br.ReadInt32() != 0, br.ReadInt32() != 0 };
			int[] analysisPosLock = { br.ReadInt32(), br.ReadInt32(), br.ReadInt32() };
			for (int index = 0; index < 4; index++)
			{
				br.ReadDouble();
			}
			int profileRangeMode = br.ReadInt32();
			int analysisMultiLine = br.ReadInt32();
			int width = br.ReadInt32();
			int height = br.ReadInt32();
			int textureType = br.ReadInt32();
			br.ReadInt32();
			double calibration = br.ReadDouble();
			string calibrationUnit = ByteToString(br.ReadBytes(21));
			double gCalibration = br.ReadDouble();
			string gCalibrationUnit = ByteToString(br.ReadBytes(21));
			br.ReadInt32();
			double offset = br.ReadDouble();
			bool hasMask = false;
			// Only version 4 has the mask flag. Version 3 goes straight from the offset to the
			// pixels.
			if (version >= TdvFileVersion.Version4)
			{
				hasMask = br.ReadInt32() != 0;
			}

			Dib texture = null;
			// With texture type −1 no texture is built, but width × height × 3 bytes are still
			// skipped at that place: 100 × 50 skips 15000 bytes.
			if (textureType != -1)
			{
				texture = new Dib(width, height, (ImageTypes)textureType);
				ReadBytes(br, texture);
			}
			else
			{
				br.BaseStream.Seek((long)width * height * 3, SeekOrigin.Current);
			}
			Dib heightDib = new Dib(width, height, ImageTypes.Gray16);
			ReadBytes(br, heightDib);
			MaskData mask = null;
			if (hasMask)
			{
				mask = new MaskData(width, height, false);
				// Each mask row is padded to whole bytes, most significant bit first. Width 10
				// needs 2 bytes, and pixel x = 9 is bit 0x80 >> 1 = 0x40 of byte 1.
				int rowBytes = (width + 7) / 8;
				for (int y = 0; y < height; y++)
				{
					byte[] row = br.ReadBytes(rowBytes);
					for (int x = 0; x < width; x++)
					{
						mask.SetValue(x, y, (row[x >> 3] & (0x80 >> (x & 7))) != 0);
					}
				}
			}

			// The try/finally makes EndUpdate run even if one of the setters throws.
			D3ViewerData data = new D3ViewerData(new Size(width, height), texture, heightDib, null, d2ImageSize, d3TextureSize, true);
			try
			{
				data.FileName = strFileName;
				D3ViewerModelData model = data.ModelData;
				model.Comment = comment;
				model.RealSizePerPixX = realSizePerPixX;
				model.RealSizePerPixY = realSizePerPixY;
				model.Calibration = calibration;
				model.CalibrationUnitString = calibrationUnit;
				model.GCalibration = gCalibration;
				model.GCalibrationUnitString = gCalibrationUnit;
				model.Offset = offset;
				// Without a mask in the file, the model keeps whatever mask the constructor gave
				// it.
				if (mask != null)
				{
					model.MaskData = mask;
				}
				D3ViewerApplicationData app = data.ApplicationData;
				app.SliceZPos = sliceZPos;
				app.D3DispScaleZ = dispScaleZ;
				app.D3DispZLock = dispZLock;
				app.D3DispScaleLine = dispScaleLine;
				app.D3RatioZLock = ratioZLock;
				app.D3RatioZ = ratioZ;
				app.D3RatioZOptionLock = ratioZOptionLock;
				app.D3RatioZOption = ratioZOption;
				app.AngleLock = angleLock;
				app.AngleX = angleX;
				app.AngleY = angleY;
				app.AngleZ = angleZ;
				app.Zoom = zoom;
				app.Smoothing = smoothing;
				app.SmoothingMethod = smoothingMethod;
				app.SmoothingPoint = smoothingPoint;
				// A TDV file keeps a texture but no brightness image: a brightness mode saved with the
				// data is not restored.
				if (app.IsValidD3DispMode(dispMode))
				{
					app.D3DispMode = dispMode;
				}
				app.BackgroundColor = Color.FromArgb(backR, backG, backB);
				app.PseudoColor = pseudoColor;
				// Only the X resolution is stored; it is used for both directions.
				app.D3ViewResolution = new DefaultD3ViewResolution(d3ViewWidth, d3ViewWidth);
				app.GraphRatioZOptionLock = graphRatioZOptionLock;
				for (int index = 0; index < 3; index++)
				{
					app.AnalysisPosLockFlag[index] = analysisPosLockFlag[index];
					app.AnalysisPosLock[index] = analysisPosLock[index];
				}
				app.ProfileRangeMode = profileRangeMode;
				app.AnalysisMultiLine = analysisMultiLine;
			}
			finally
			{
				data.EndUpdate();
			}
			return data;
		}

		/// <summary>
		/// WriteBytes の逆: 24 ビットは面ごとに全行、16 ビットは行ごとに、下の行から並ぶ DIB に書き込みます。
		/// 他の形式はファイルに画素が無いので読みません。
		/// </summary>
		private void ReadBytes(BinaryReader br, Dib dib)
		{
			int width = dib.Width;
			int height = dib.Height;
			if (dib.BitCount == 24)
			{
				// 24-bit pixels come plane by plane, all rows of one plane before the next, width
				// bytes per row. File row y of a plane lands on DIB row height − y − 1 at byte x ×
				// planes + plane, so with height 4, file row 0 fills DIB row 3.
				int planes = dib.RBGPlane;
				int dibBytes = planes * width;
				for (int plane = 0; plane < planes; plane++)
				{
					for (int y = 0; y < height; y++)
					{
						byte[] bytes = br.ReadBytes(width);
						int rowOffset = (height - y - 1) * dibBytes;
						for (int x = 0; x < width; x++)
						{
							System.Runtime.InteropServices.Marshal.WriteByte(dib.DibBits, rowOffset + x * planes + plane, bytes[x]);
						}
					}
				}
				return;
			}
			if (dib.BitCount == 16)
			{
				// 16-bit rows are copied whole, width × 2 bytes each, with the row order reversed
				// the same way.
				int length = width * 2;
				for (int y = 0; y < height; y++)
				{
					byte[] bytes = br.ReadBytes(length);
					IntPtr row = new IntPtr(dib.DibBits.ToInt64() + (long)(height - y - 1) * length);
					System.Runtime.InteropServices.Marshal.Copy(bytes, 0, row, length);
				}
			}
		}
	}
}
