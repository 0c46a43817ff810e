/*
 * Wraps native affine-transform routines from DorveTra.dll that scale, translate and rotate
 * images. AfinTransformationParameters keeps every setting in one packed struct that native code
 * reads directly. CalcImageSize and AfinTransformation.Do both pass that struct by reference
 * instead of copying the values. A caller sets the parameters, can ask CalcImageSize for the
 * output size the native side computes, and then hands the same object to Do along with source and
 * destination images. In both paths an optional region of interest becomes a bounding rectangle
 * passed by pointer, or null when there is none.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Filter
{
	/// <summary>
	/// アフィン変換用のパラメーターのクラスです。
	/// </summary>
	public class AfinTransformationParameters : IVsFilterParameters
	{
		/// <summary>
		/// Native size query: the ROI pointer may be null, and the computed size comes back through
		/// width and height.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention=CallingConvention.StdCall)]
		unsafe private static extern void VsiCalcImageSize(
			IntPtr				pSrcImage,
			VsRect*				pRoi,
			ref VsiTransformAfinParameter	pParameter,
			ref int				pWidth,
			ref int				pHeight);

		/// <summary>
		/// パラメーター構造体なので、順序を変えない事。
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack=1)]
		public struct VsiTransformAfinParameter
		{
			/// <summary>
			/// Sequential layout with Pack=1 places these fields in declaration order with no
			/// padding, so reordering or retyping one changes what native code reads; the trailing
			/// bool is marshalled by default as a 4-byte Win32 BOOL.
			/// </summary>
			public double ZoomX;
			public double ZoomY;
			public int MoveX;
			public int MoveY;
			public double Rotate;
			public VsiTransformAfinType TransformAfinType;
			public bool AdjustFlag;
		}

		/// <summary>
		/// Internal rather than private so AfinTransformation.Do can pass this same struct by
		/// reference to VsiTransformAfin.
		/// </summary>
		internal VsiTransformAfinParameter parameter;

		/// <summary>
		/// アフィン変換に必要なデフォルト値を設定します。
		/// </summary>
		public AfinTransformationParameters()
		{
			// Defaults are zoom 1.0 on both axes, no translation, no rotation, the Linear
			// algorithm and adjustment on.
			parameter.ZoomX = 1.0;
			parameter.ZoomY = 1.0;
			parameter.MoveX = 0;
			parameter.MoveY = 0;
			parameter.Rotate = 0.0;
			parameter.TransformAfinType	= VsiTransformAfinType.Linear;
			parameter.AdjustFlag = true;
		}

		/// <summary>
		/// 指定したパラメーターの値をコピーします。
		/// </summary>
		public AfinTransformationParameters(AfinTransformationParameters param)
		{
			// The struct fields are copied by value, so later changes to either object leave the
			// other unchanged; a null argument throws NullReferenceException.
			parameter.ZoomX = param.parameter.ZoomX;
			parameter.ZoomY = param.parameter.ZoomY;
			parameter.MoveX = param.parameter.MoveX;
			parameter.MoveY = param.parameter.MoveY;
			parameter.Rotate = param.parameter.Rotate;
			parameter.TransformAfinType	= param.parameter.TransformAfinType;
			parameter.AdjustFlag = param.parameter.AdjustFlag;
		}

		/// <summary>
		/// 横方向の拡大率。
		/// 縮小は1以内の正の小数、拡大は1以上の正の小数で表現する。
		/// </summary>
		public double ZoomX
		{
			get { return parameter.ZoomX; }
			set { parameter.ZoomX = value;}
		}

		/// <summary>
		/// 縦方向の拡大率。
		/// 縮小は1以内の正の小数、拡大は1以上の正の小数で表現する。
		/// </summary>
		public double ZoomY
		{
			get { return parameter.ZoomY; }
			set { parameter.ZoomY = value;}
		}

		/// <summary>
		/// 横方向の平行移動量
		/// </summary>
		public int MoveX
		{
			get { return parameter.MoveX; }
			set { parameter.MoveX = value; }
		}

		/// <summary>
		/// 縦方向の平行移動量
		/// </summary>
		public int MoveY
		{
			get { return parameter.MoveY; }
			set { parameter.MoveY = value; }
		}

		/// <summary>
		/// 回転角度
		/// 時計周りの回転値を角度で設定する。360度は1回転を表わす。
		/// </summary>
		public double Rotate
		{
			get { return parameter.Rotate; }
			set { parameter.Rotate = value;}
		}

		/// <summary>
		/// アルゴリズム
		/// </summary>
		public VsiTransformAfinType TransformAfinType
		{
			get { return parameter.TransformAfinType; }
			set { parameter.TransformAfinType = value; }
		}

		/// <summary>
		/// 変換後位置を移動して移動前の位置に変換後の画像が表われるようにする。
		/// </summary>
		public bool AdjustFlag
		{
			get { return parameter.AdjustFlag; }
			set { parameter.AdjustFlag = value; }
		}

		#region IVsFilterParameters メンバ

		public bool Validate(IVsiImage image)
		{
			return true;
		}

		public unsafe void CalcImageSize(
			IVsiImage		src,
			IRoi			roi,
			ref int			width,
			ref int			height)
		{
			IntPtr srcp = IntPtr.Zero;
			srcp = ImageDataUtil.GetVsiImageData(src);
	
			// roiRect is a local, so its address can be taken without fixed; with no ROI the
			// pointer stays null and the native call receives null.
			VsRect  roiRect = new VsRect();
			VsRect* roip = null;
			if (roi != null)
			{
				roiRect = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				roip	= &roiRect;
			}

			// The parameter struct goes by reference, and the native call writes the computed size
			// into width and height.
			VsiCalcImageSize(srcp, roip, ref this.parameter, ref width, ref height);
		}
		#endregion
	}

	/// <summary>
	/// アフィン変換のフィルタです。
	/// 拡大縮小、平行移動、回転を行う事が出来る。
	/// </summary>
	public class AfinTransformation : IVsFilter
	{
		/// <summary>
		/// Native transform; its last argument is a progress pointer, which Do always passes as
		/// IntPtr.Zero.
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention=CallingConvention.StdCall)]
		unsafe private static extern void VsiTransformAfin(
			IntPtr				pSrcImage,
			IntPtr				pDstImage,
			VsRect*				pRoi,
			ref AfinTransformationParameters.VsiTransformAfinParameter	pParameter,
			bool parallelProc,
			IntPtr				pProgress);
		
		#region IVsFilter メンバ

		/// <summary>
		/// アフィン変換を行います。
		/// </summary>
		/// <param name="src">変換のための入力画像</param>
		/// <param name="dest">変換された出力画像</param>
		/// <param name="roi">関心領域</param>
		/// <param name="parameter">フィルタ固有のパラメータ</param>
		public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter)
		{
			this.Do(src, dest, roi, parameter, true);
		}

		/// <summary>
		/// アフィン変換を行います。
		/// </summary>
		/// <param name="src">変換のための入力画像</param>
		/// <param name="dest">変換された出力画像</param>
		/// <param name="roi">関心領域</param>
		/// <param name="parameter">フィルタ固有のパラメータ</param>
		/// <param name="parallelProc">マルチプロセッサの場合はtrueで並列処理を行う（デフォルトTrue）。</param>
		unsafe public void Do(IVsiImage src, IVsiImage dest, IRoi roi, IVsFilterParameters parameter, bool parallelProc)
		{
			IntPtr srcImage = IntPtr.Zero, dstImage = IntPtr.Zero;
			FilterUtil.GetImageDatas(src, dest, ref srcImage, ref dstImage);
	
			VsRect roiRect = new VsRect();
			// The parameters must be an AfinTransformationParameters: any other type throws
			// InvalidCastException, and null fails when at.parameter is read.
			AfinTransformationParameters at = (AfinTransformationParameters)parameter;
			if (roi != null)
			{
				roiRect = roi.GetOuterRectangle(src.Width, src.Height).VsRect;
				VsRect* roiRectp = &roiRect;
				VsiTransformAfin(srcImage, dstImage, roiRectp, ref at.parameter, parallelProc, IntPtr.Zero);
			}
			else
			{
				VsiTransformAfin(srcImage, dstImage, null, ref at.parameter, parallelProc, IntPtr.Zero);
			}
		}

		#endregion
	}
}
