/*
 * Exception that carries a VsiException.Errors code, an optional detail string and an optional
 * wrapped exception. All four constructors go through Init, and the values are read back through
 * the read-only Error, Detail and Exception properties. The enum also gives alternative names to
 * some codes, so that different naming schemes map onto the same numbers.
 */
using System;

namespace MiraTo
{
	public class VsiException : Exception {
		/// <summary>
		/// Codes are grouped in numeric ranges by source: 0 is common, 1001 is DorveTra.dll, 5001
		/// is VSMath.dll and 9001 is PlVsMath.pl. Members without an explicit value follow on from
		/// the previous one, so inserting a member shifts every later code.
		/// </summary>
		public enum Errors {
			// 共通エラー
			ErrNoError = 0,
			ErrFailed,
			ErrNullArg,
			ErrArgOutOfRange,
			ErrInvalidArg,
			ErrInvalidState,

			// DorveTra.dll用
			ErrAllocImageData = 1001,
			ErrImageSizeIncompatible,
			ErrPixelFormatIncompatible,
			ErrOutOfImage,
			ErrGetMaxValue,
			ErrGetDepth,
			ErrAllocDIB,
			ErrLoad,
			ErrSave,
			ErrNotSupportFileType,
			
			// VSMath.dll用
			ErrCalcFunction = 5001,
			ErrExtractRegion,
			ErrParticleFeatures,
			ErrRemoveParticle,
			ErrParticleDistance,
			ErrReconstructionFilter,
			ErrParticleIsolationFilter,
			ErrAutoParticleExtractFilter,
			ErrHeightNoiseCutFilter,
			ErrQuantity,
			ErrCorrectProfileInclination,

			// PlVsMath.plで発生するエラー
			ErrNotFoundHaspDll = 9001,
			ErrLoadHaspDll,
			ErrNotFoundHaspFunction,
			ErrConnectProtectKey,
			ErrInvalidHaspHandle,
			ErrHaspNetRentalOver,
			ErrHaspNetPCHard,
			ErrHaspNetOther,
			ErrHaspNetException,

			/// <summary>
			/// These members continue the 9001 run without a gap, so ErrTransfer is 9010 and
			/// ErrRadialThickness is 9017.
			/// </summary>
			ErrTransfer,
			ErrExecute,

			ErrXyzPlaneFlattenOver45Degree,
			ErrHeightDistortionCorrectionCalcCircle,
			ErrHeightDistortionCorrectionTooShortRadius,

			ErrSplitNeedle,
			ErrDetectMaskRegions,
			ErrRadialThickness,

			// 画像処理ライブラリ（013）が使う名前：同じ意味のコードはその別名
			Fail = ErrFailed,
			VsiError_Unknown = ErrFailed,
			VSAPI_NULLREFERENCE = ErrNullArg,
			Error_4 = ErrInvalidArg,
			InvalidArgument = ErrInvalidArg,
			InValidParameter = ErrInvalidArg,
			Parameter = ErrInvalidArg,
			VSAPI_INVALID_PARAM = ErrInvalidArg,
			Error_5003 = ErrParticleFeatures,
			ANOTHER_APPLICATION_ERROR = ErrTransfer,

			// 画像処理ライブラリ（013）のエラー
			NotSpecifyParameter = 10001,
			NotEqualSpecifyProfile,
			Filter_InvalidParameter,
			Filter_UnsupportedFormat,
			VsiExceptionFilter,
			VsError,
			DllFunctionException,
			NotSupportedFunction,
			VsiError_Unsupported,
			PerformanceShortage,
			NoParticle,
			InvalidParticle,
		}

		Errors	error;
		string	detail = String.Empty;
		/// <summary>
		/// The wrapped exception is stored here and is not passed to the base Exception
		/// constructor, so callers read it through the Exception property.
		/// </summary>
		Exception	exception;

		public VsiException(Errors errorID)
		{
			this.Init(errorID, String.Empty, null);
		}
		public VsiException(Errors errorID, Exception ex)
		{
			this.Init(errorID, String.Empty, ex);
		}
		public VsiException(Errors errorID, string detail)
		{
			this.Init(errorID, detail, null);
		}
		public VsiException(Errors errorID, string detail, Exception ex)
		{
			this.Init(errorID, detail, ex);
		}
		public Errors Error
		{
			get { return error;}
		}
		public string Detail
		{
			get { return detail;}
		}
		public Exception Exception
		{
			get { return exception;}
		}

		private void Init(Errors errorID, string detail, Exception ex)
		{
			this.error = errorID;
			this.detail = detail;
			this.exception = ex;
		}
	}
}
