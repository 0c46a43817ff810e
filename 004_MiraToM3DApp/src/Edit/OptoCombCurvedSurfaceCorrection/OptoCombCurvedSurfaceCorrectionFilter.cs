/*
 * Builds an int mask of the height image from the ROIs, then passes the raw height buffer, the
 * mask, the pixel pitches and the fit order to the native surface-fitting routine, which changes
 * the heights in place. If the raw buffer is absent it is restored first and released again
 * afterwards, and the mask memory is freed in every case.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Logging;
using MiraTo.M3DUI.Resources;
using MiraTo.M3DApp.Common.Forms;

namespace MiraTo.M3DApp.Edit.OptoCombCurvedSurfaceCorrection
{
	/// <summary>
	/// 曲面補正のフィルタ
	/// </summary>
	internal class OptoCombCurvedSurfaceCorrectionFilter
	{
		[DllImport("OptoImaging.dll")]
		private static extern int OptoImaging_SurfaceFitting(IntPtr h, IntPtr roi, int xsize, int ysize, float dx, float dy, int order);

		/// <summary>
		/// 曲面補正実行
		/// </summary>
		/// <param name="heightData">高さデータ</param>
		/// <param name="dependentData">依存データ</param>
		/// <param name="rois">対象領域</param>
		/// <param name="dimensionNumber">近似曲面の次元数</param>
		/// <returns>成功?</returns>
		public bool Do(BinFormatHeightData heightData, BinFormatDependentData dependentData,
			IList<IRoi> rois, int dimensionNumber)
		{
			// Set only when this call restored the buffer, so a buffer the caller had loaded stays
			// loaded.
			bool isNeedReleaseRawData = false;
			try
			{
				if (heightData.RawData == IntPtr.Zero)
				{
					heightData.RestoreRawData();
					isNeedReleaseRawData = true;
				}

				float dx = dependentData.XCalibration;
				float dy = dependentData.YCalibration;
				int xsize = heightData.DataSize.Width;
				int ysize = heightData.DataSize.Height;
				// Bytes per mask row, at one 32-bit value per pixel; a 640-pixel row gives 2560
				// bytes, and the buffer holds ysize rows.
				int stride = heightData.DataSize.Width * 4;

				IntPtr roiptr = IntPtr.Zero;
				int result = -1;
				try
				{
					roiptr = Marshal.AllocHGlobal(ysize * stride);

					// With no ROIs every pixel is set to 1, so the fit uses the whole image.
					if (rois.Count <= 0)
					{
						// ROI指定なしの場合は、画像の全領域
						int[] line = new int[xsize];
						for(int i = 0; i < line.Length; i++)
						{
							line[i] = 1;
						}
						for (int y = 0; y < ysize; y++)
						{
							Marshal.Copy(line, 0, IntPtr.Add(roiptr, stride * y), line.Length);
						}
					}
					else
					{
						// ■■■ ROI領域指定を図形で行ってみるバージョン ■■■
						using (Bitmap image = new Bitmap(xsize, ysize, stride, PixelFormat.Format32bppArgb, roiptr))
						{
							using (Graphics gra = Graphics.FromImage(image))
							{
								// Cleared to 0, so pixels outside every ROI stay excluded; the
								// opaque white pen and brush make pixels inside a ROI nonzero.
								gra.Clear(Color.FromArgb(0));
								Color white = Color.FromArgb(255, 255, 255, 255);
								using (Pen edgePen = new Pen(white))
								using (Brush drawBrush = new SolidBrush(white))
								{
									foreach (IRoi roi in rois)
									{
										roi.DrawMask(gra, edgePen, drawBrush);
									}
								}
							}
							// Mono's GDI+ keeps the drawing in its own surface until the bits are locked,
							// so the lock brings it into roiptr.
							image.UnlockBits(image.LockBits(new Rectangle(0, 0, xsize, ysize), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb));
							// Bitmap画素値→マスク値変換
							unsafe
							{
								int* p = (int*)roiptr.ToPointer();
								for (int i = 0; i < ysize * xsize; i++)
								{
									// Opaque white read as an int is -1, so it becomes 1, and
									// cleared pixels stay 0.
									if (p[i] != 0)
									{
										p[i] = 1;
									}
								}
							}
						}
					}

					IntPtr data = heightData.RawData;

					int start = Environment.TickCount;
					result = OptoImaging_SurfaceFitting(data, roiptr, heightData.DataSize.Width, heightData.DataSize.Height, dx, dy, dimensionNumber);
					TraceLog.WriteLine("OptoImaging_SurfaceFitting {0}ms", Environment.TickCount - start);
					TraceLog.WriteLine("OptoCombCurvedSurfaceCorrectionFilter Result={0}", result);
				}
				finally
				{
					if (roiptr != IntPtr.Zero)
					{
						Marshal.FreeHGlobal(roiptr);
						roiptr = IntPtr.Zero;
					}
				}

				// Runs whether or not the fit succeeded, after the mask has been freed.
				heightData.UpdateRawData();

				return result == 0; // 戻り値0が成功
			}
			finally
			{
				if (isNeedReleaseRawData)
				{
					heightData.ReleaseRawData();
				}
			}
		}
	}
}
