/*
 * Finds particles in a binary mask image through native calls and reports each one to a handler.
 * The public overloads turn the mask into a native image pointer and pass it to the private
 * Extract. That method checks the pixel format, stores the parameters and handler in fields,
 * builds the search rectangle and starts a native scan. The native side calls ExtractedParticle
 * once per particle; it copies the particle out and forwards it to the stored handler, whose
 * return value decides whether scanning continues. A separate overload looks up only the particle
 * at one point.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MiraTo.D2Figure;
using MiraTo.Imaging;

namespace MiraTo.Imaging.Particle
{
	/// <summary>
	/// 指定位置より囲まれた領域を抽出し粒子を返します。
	/// 2値化画像を入力画像に使用します。
	/// 抽出された画像領域については、画像ラベル(ExtractLabel)が塗りつぶされます。
	/// </summary>
	public class ExtractParticle {
		#region user method

		/// <summary>
		/// 粒子を抽出するごとに呼ばれます。
		/// trueのとき、抽出して次に続けます
		/// falseの時抽出を終了します
		/// </summary>
		private delegate bool VsiExtractedParticleProc(IntPtr pRegion, IntPtr pSrcImage, IntPtr args);

		/// <summary>
		/// 粒子を抽出するごとにコールバックします。
		/// </summary>
		/// <param name="pBinImage">2値化画像</param>
		/// <param name="roi">Roi</param>
		/// <param name="parameter">粒子抽出時の設定</param>
		/// <param name="handler">抽出終了イベントハンドラ</param>
		public void Extract(MaskImage pBinImage, IRoi roi, ExtractParticleParameters parameter, IExtractParticleHandler handler) {
			var MaskImageSrc = ImageDataUtil.GetVsiImageData(pBinImage);
			Extract(MaskImageSrc, roi, parameter, handler);
		}

		/// <summary>
		/// 指定座標の粒子を一つだけ抽出します
		/// </summary>
		public Particle Extract(MaskImage pBinImage, D2Point location, ExtractParticleParameters parameter) {
			var pImageData = ImageDataUtil.GetVsiImageData(pBinImage);

			Particle.VsiParticle p;
			var vsPoint = location.VsPoint;
			// parameter.parameter is passed by ref, so anything the native side writes into it
			// ends up in the caller's parameters object. A false result means there is no particle
			// at that point.
			if (!VsiGetParticle(pImageData, ref vsPoint, ref parameter.parameter, out p)) {
				throw new VsiException(VsiException.Errors.NoParticle);
			}
			return new Particle(p);
		}

		/// <summary>
		/// 粒子をリストに返します
		/// </summary>
		public List<Particle> Extract(MaskImage pBinImage, IRoi roi, ExtractParticleParameters parameter) {
			var particles = new List<Particle>();

			// The collecting handler always returns true, so the scan covers the whole region and
			// every particle found lands in the list.
			var handler = new ExtractParticleHandler(particles);
			Extract(pBinImage, roi, parameter, handler);

			return particles;
		}

		private class ExtractParticleHandler : IExtractParticleHandler {
			public ExtractParticleHandler(List<Particle> lst) {
				list = lst;
			}

			private List<Particle> list;
			public bool Extracted(ExtractParticle sender, Particle particle, VsiImageData maskImage) {
				list.Add(particle);
				return true;
			}
		}
		
		#endregion

		#region private

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe bool VsiExtractParticle(IntPtr pMaskImage, VsRect* pRoi, ref ExtractParticleParameters.VsiExtractParticleParameters parameters, VsiExtractedParticleProc proc, IntPtr pArgs);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe bool VsiExtractParticleOnRoi(IntPtr pMaskImage, VsRect* pRoi, IntPtr pRoiImage, ref ExtractParticleParameters.VsiExtractParticleParameters parameters, VsiExtractedParticleProc proc, IntPtr pArgs);

		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern bool VsiGetParticle(IntPtr pMaskImage, ref VsPoint pLocation, ref ExtractParticleParameters.VsiExtractParticleParameters parameters, out Particle.VsiParticle pParticle);

		#endregion
		
		/// <summary>
		/// Set by the private Extract before the native scan starts, and read by ExtractedParticle
		/// during the callbacks.
		/// </summary>
		private IExtractParticleHandler handler;

		private ExtractParticleParameters parameter;
		public ExtractParticle() {
		}

		/// <summary>
		/// 粒子抽出時設定
		/// </summary>
		public ExtractParticleParameters Parameter {
			// Holds the parameters of the most recent extraction. It is null until an extraction
			// has passed the format check.
			get { return parameter; }
		}

		/// <summary>
		/// 粒子を抽出するごとにコールバックします。
		/// </summary>
		private unsafe void Extract(IntPtr pImageData, IRoi roi, ExtractParticleParameters parameter, IExtractParticleHandler h) {
			VSImaginDLL.VsiImageData image = ImageDataUtil.PtrToStruct(pImageData);

			// Any format other than Binary is rejected before the handler and parameter fields are
			// touched.
			if (image.PixelFormat != VsiPixelFormat.Binary) {
				throw new VsiException(VsiException.Errors.InvalidArgument);
			}

			this.parameter = parameter;
			this.handler = h;

			VsRect* pRoi = null;

			//roiからoffsetを含まない外接四角形を取得する
			VsRect r = new VsRect();
			// r lives on this stack frame, so the pointer stays valid for the synchronous native
			// call below. A null roi passes a null pointer.
			if (roi != null) {
				r = roi.GetOuterRectangle(image.Width, image.Height).VsRect;
				pRoi = &r;
			}

			if (roi == null || roi is RectangleRoi) {
				//四角形形
				if (pRoi != null) {
					//transp()に合わせて、画像の範囲にあわせる
					pRoi->X = Math.Max(pRoi->X, 0);
					pRoi->Y = Math.Max(pRoi->Y, 0);
					// Together with the Max calls, this keeps the origin inside the image: an X of
					// 150 on a 100-wide image becomes 99, and an X of -5 becomes 0.
					pRoi->X = Math.Min(pRoi->X, image.Width - 1);
					pRoi->Y = Math.Min(pRoi->Y, image.Height - 1);

					// Trims the size so the rectangle ends at the image edge: with X at 99 on a
					// 100-wide image, Width becomes 100 - 99 = 1.
					if (pRoi->Right >= image.Width) {
						pRoi->Width = image.Width - pRoi->X;
					}

					if (pRoi->Bottom >= image.Height) {
						pRoi->Height = image.Height - pRoi->Y;
					}
				}

				if (!VsiExtractParticle(pImageData, pRoi, ref parameter.parameter, ExtractedParticle, IntPtr.Zero)) {
					throw new VsiException(VsiException.Errors.NoParticle);
				}

			}
			else {
				//roiの座標指示に従って探索を行う
				//範囲が広すぎるので注意

				//四角形と円の当たり判定を行うのが難しいので、外接四角形で探索してから、
				//マスクが発生してtrueの場合探索を行うように変更

				//maskを生成
				var roiimg = roi.GetMask(image.Width, image.Height);

				// Non-rectangular regions pass the outer rectangle, which is not clamped here,
				// together with the mask built from the roi. This branch is reached only with a
				// non-null roi.
				if (!VsiExtractParticleOnRoi(pImageData, pRoi, roiimg.ImageDataPointer, ref parameter.parameter, ExtractedParticle, IntPtr.Zero)) {
					throw new VsiException(VsiException.Errors.NoParticle);
				}
			}

		}

		private bool ExtractedParticle(IntPtr pRegion, IntPtr pSrcImage, IntPtr args) {
			bool ret = true;
			// With no handler the callback returns true, so extraction simply runs to the end.
			if (handler != null) {
				// Copies the native particle struct, so the Particle stays usable after the
				// callback returns.
				Particle region = new Particle(pRegion);
				VsiImageData image = new VsiImageData(pSrcImage, false);
				ret = handler.Extracted(this, region, image);
			}
			return ret;
		}
	}
}
