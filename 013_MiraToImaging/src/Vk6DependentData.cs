/*
 * Holds the device-dependent data for the .vk6 format. It is a packed struct that embeds the
 * VK3-style block in the field Vk4 and adds an HDR image pointer. Almost every property forwards
 * to one Vk4 field and stores values without checks. The methods turn the raw height and
 * brightness blocks into images or value ranges through native calls. The color peak and HDR
 * Extract methods hand out native image pointers and clear their own copies. Dispose passes the
 * whole struct to the native release call.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging
{
	public class Vk6DependentData : IFormatDependentData, IDisposable
	{
		#region デバイス依存データ

		/// <summary>
		/// .vk6ファイルのデバイス依存データ
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiVk6DependentData
		{
			/// <summary>
			/// Embedded by value as the first field, so the VK3 fields start the packed block and
			/// HdrImageData comes right after them; this order must match the native layout.
			/// </summary>
			public Vk3DependentData.VsiVk3DependentData Vk4;

			/// <summary>生成したHDR画像</summary>
			public IntPtr HdrImageData;
		}

		#endregion

		/// <summary>
		/// This is a struct field inside a heap object: properties change it in place, and methods
		/// pin its parts with fixed before taking their addresses.
		/// </summary>
		internal VsiVk6DependentData vk6DependentData;

		#region プロパティ
		/// <summary>
		/// The date and time properties accept any int; nothing here checks ranges such as a month
		/// from 1 to 12.
		/// </summary>
		public int Year
		{
			get
			{
				return vk6DependentData.Vk4.Year;
			}
			set
			{
				vk6DependentData.Vk4.Year = value;
			}
		}
		public int Month
		{
			get
			{
				return vk6DependentData.Vk4.Month;
			}
			set
			{
				vk6DependentData.Vk4.Month = value;
			}
		}
		public int Day
		{
			get
			{
				return vk6DependentData.Vk4.Day;
			}
			set
			{
				vk6DependentData.Vk4.Day = value;
			}
		}
		public int Hour
		{
			get
			{
				return vk6DependentData.Vk4.Hour;
			}
			set
			{
				vk6DependentData.Vk4.Hour = value;
			}
		}
		public int Minute
		{
			get
			{
				return vk6DependentData.Vk4.Minute;
			}
			set
			{
				vk6DependentData.Vk4.Minute = value;
			}
		}
		public int Second
		{
			get
			{
				return vk6DependentData.Vk4.Second;
			}
			set
			{
				vk6DependentData.Vk4.Second = value;
			}
		}
		public int DiffUTCByMinutes
		{
			get
			{
				return vk6DependentData.Vk4.DiffUTCByMinutes;
			}
			set
			{
				vk6DependentData.Vk4.DiffUTCByMinutes = value;
			}
		}

		/// <summary>UIの稼働モード</summary>
		public Vk3DependentData.VsiVk3UserInterfaceModes UserInterfaceMode
		{
			get
			{
				// The mode enums are declared in Vk3DependentData and stored as given, so a cast
				// value outside the declared members is not rejected.
				return vk6DependentData.Vk4.UserInterfaceMode;
			}
			set
			{
				vk6DependentData.Vk4.UserInterfaceMode = value;
			}
		}

		/// <summary>動作モード</summary>
		public Vk3DependentData.VsiVk3RunModes RunMode
		{
			get
			{
				return vk6DependentData.Vk4.RunMode;
			}
			set
			{
				vk6DependentData.Vk4.RunMode = value;
			}
		}

		/// <summary>画像取り込み方法</summary>
		public Vk3DependentData.VsiVk3PeakModes PeakMode
		{
			get
			{
				return vk6DependentData.Vk4.PeakMode;
			}
			set
			{
				vk6DependentData.Vk4.PeakMode = value;
			}
		}

		/// <summary>画像取り込み画素数選択</summary>
		public Vk3DependentData.VsiVk3Qualities Quality
		{
			get
			{
				return vk6DependentData.Vk4.Quality;
			}
			set
			{
				vk6DependentData.Vk4.Quality = value;
			}
		}

		/// <summary>高さ測定するときのZ距離(CL800/CL810シリーズだけで使用)</summary>
		public int Distance
		{
			get
			{
				return vk6DependentData.Vk4.Distance;
			}
			set
			{
				vk6DependentData.Vk4.Distance = value;
			}
		}
		/// <summary>高さ測定するときのZ方向のピッチ(CL800/CL810シリーズだけで使用)</summary>
		public int Pitch
		{
			get
			{
				return vk6DependentData.Vk4.Pitch;
			}
			set
			{
				vk6DependentData.Vk4.Pitch = value;
			}
		}
		/// <summary>デジタルズームレート</summary>
		public double OpticalZoom
		{
			get
			{
				return vk6DependentData.Vk4.OpticalZoom;
			}
			set
			{
				vk6DependentData.Vk4.OpticalZoom = value;
			}
		}
		/// <summary>ラインプロファイルデータのサンプル数</summary>
		public uint Numline
		{
			// Backed by the Vk4 field NumLine.
			get
			{
				return vk6DependentData.Vk4.NumLine;
			}
			set
			{
				vk6DependentData.Vk4.NumLine = value;
			}
		}

		/// <summary>ラインプロファイル0のピクセル位置</summary>
		public uint Line0Pos
		{
			get
			{
				return vk6DependentData.Vk4.Line0Pos;
			}
			set
			{
				vk6DependentData.Vk4.Line0Pos = value;
			}
		}

		/// <summary>ラインプロファイル1のピクセル位置</summary>
		public uint Line1Pos
		{
			get
			{
				return vk6DependentData.Vk4.Line1Pos;
			}
			set
			{
				vk6DependentData.Vk4.Line1Pos = value;
			}
		}

		/// <summary>ラインプロファイル2のピクセル位置</summary>
		public uint Line2Pos
		{
			get
			{
				return vk6DependentData.Vk4.Line2Pos;
			}
			set
			{
				vk6DependentData.Vk4.Line2Pos = value;
			}
		}

		/// <summary>光学倍率</summary>
		public double LensMag
		{
			get
			{
				return vk6DependentData.Vk4.LensMag;
			}
			set
			{
				vk6DependentData.Vk4.LensMag = value;
			}
		}
	
		/// <summary>カスタム用PMTゲインモード</summary>
		public Vk3DependentData.VskVk3PmtGainModes PmtGainMode
		{
			get
			{
				return vk6DependentData.Vk4.PmtGainMode;
			}
			set
			{
				vk6DependentData.Vk4.PmtGainMode = value;
			}
		}

		/// <summary>カスタム用PMTゲイン</summary>
		public int PmtGain
		{
			get
			{
				return vk6DependentData.Vk4.PmtGain;
			}
			set
			{
				vk6DependentData.Vk4.PmtGain = value;
			}
		}
		/// <summary>カスタム用のPMTオフセット</summary>
		public int PmtOffset
		{
			get
			{
				// Backed by the Vk4 field pmtOffset.
				return vk6DependentData.Vk4.pmtOffset;
			}
			set
			{
				vk6DependentData.Vk4.pmtOffset = value;
			}
		}

		/// <summary>カスタム用のＮＤフィルタモード</summary>
		public uint NDFilter
		{
			get
			{
				return vk6DependentData.Vk4.NDFilter;
			}
			set
			{
				vk6DependentData.Vk4.NDFilter = value;
			}
		}

		/// <summary>カスタム用のピーク画像移動平均取り込み回数</summary>
		public uint PersistCount
		{
			get
			{
				return vk6DependentData.Vk4.PersistCount;
			}
			set
			{
				vk6DependentData.Vk4.PersistCount = value;
			}
		}

		/// <summary>カスタム用のカメラ露光モード</summary>
		public Vk3DependentData.VskVk3ShutterSpeedModes ShutterSpeedMode
		{
			get
			{
				return vk6DependentData.Vk4.ShutterSpeedMode;
			}
			set
			{
				vk6DependentData.Vk4.ShutterSpeedMode = value;
			}
		}

		/// <summary>カスタム用のホワイトバランスモード</summary>
		public Vk3DependentData.VskVk3WhiteBalanceModes WhiteBalanceMode
		{
			get
			{
				return vk6DependentData.Vk4.WhiteBalanceMode;
			}
			set
			{
				vk6DependentData.Vk4.WhiteBalanceMode = value;
			}
		}

		/// <summary>カスタム用の赤成分のホワイトバランス</summary>
		public uint WhiteBalanceRed
		{
			get
			{
				return vk6DependentData.Vk4.WhiteBalanceRed;
			}
			set
			{
				vk6DependentData.Vk4.WhiteBalanceRed = value;
			}
		}

		/// <summary>カスタム用の青成分のホワイトバランス</summary>
		public uint WhiteBalanceBlue
		{
			get
			{
				return vk6DependentData.Vk4.WhiteBalanceBlue;
			}
			set
			{
				vk6DependentData.Vk4.WhiteBalanceBlue = value;
			}
		}

		/// <summary>カスタム用の感度設定</summary>
		public int PmtGain2
		{
			get
			{
				return vk6DependentData.Vk4.PmtGain2;
			}
			set
			{
				vk6DependentData.Vk4.PmtGain2 = value;
			}
		}

		/// <summary>カスタム用の内部ゲイン</summary>
		public Vk3DependentData.VskVk3CameraGains CameraGain
		{
			get
			{
				return vk6DependentData.Vk4.CameraGain;
			}
			set
			{
				vk6DependentData.Vk4.CameraGain = value;
			}
		}

		/// <summary>水平方向補正設定</summary>
		public Vk3DependentData.VskVk3PlanceCompensations PlaneCompensation
		{
			get
			{
				return vk6DependentData.Vk4.PlaneCompensation;
			}
			set
			{
				vk6DependentData.Vk4.PlaneCompensation = value;
			}
		}

		/// <summary>校正に使用した基準長さ</summary>
		public VsiSimpleCalibration Calibration
		{
			// Returns and replaces the whole calibration struct in one step; it is the value that
			// ExtractHeightImageData does not use.
			get
			{
				return vk6DependentData.Vk4.Calibration;
			}
			set
			{
				vk6DependentData.Vk4.Calibration = value;
			}
		}

		/// <summary>校正に使用した基準長さの有効桁数</summary>
		public uint CalibrationDecimalPlace
		{
			get
			{
				return vk6DependentData.Vk4.CalibrationDecimalPlace;
			}
			set
			{
				vk6DependentData.Vk4.CalibrationDecimalPlace = value;
			}
		}

		/// <summary>校正に使用したＧ方向の校正値</summary>
		public VsiCalibration GCariblation
		{
			get
			{
				// Backed by the Vk4 field GCalibration, the same calibration that
				// ExtractHeightImageData passes to native code as the original.
				return vk6DependentData.Vk4.GCalibration;
			}
			set
			{
				vk6DependentData.Vk4.GCalibration = value;
			}
		}

		/// <summary>校正に使用したＧ方向の校正値の有効桁数</summary>
		public uint GCalibrationDecimalPlace
		{
			get
			{
				return vk6DependentData.Vk4.GCalibrationDecimalPlace;
			}
			set
			{
				vk6DependentData.Vk4.GCalibrationDecimalPlace = value;
			}
		}

		/// <summary>測定画像につけるコメント</summary>
		public IntPtr Title
		{
			// A raw native pointer: the setter replaces only the pointer value, and nothing in
			// this property allocates or frees what it points to.
			get
			{
				return vk6DependentData.Vk4.Title;
			}
			set
			{
				vk6DependentData.Vk4.Title = value;
			}
		}

		/// <summary>レンズ名称</summary>
		public IntPtr LensName
		{
			get
			{
				// Same raw-pointer handling as Title.
				return vk6DependentData.Vk4.LensName;
			}
			set
			{
				vk6DependentData.Vk4.LensName = value;
			}
		}

		/// <summary>高さ情報</summary>
		public VsiVk3OriginalData HeightData
		{
			get
			{
				// VsiVk3OriginalData is a value type, so the getter returns a copy; changes to
				// that copy must be assigned back through the setter to take effect.
				return vk6DependentData.Vk4.HeightData;
			}
			set
			{
				vk6DependentData.Vk4.HeightData = value;
			}
		}

		/// <summary>明るさ情報</summary>
		public VsiVk3OriginalData BrightnessData
		{
			get
			{
				return vk6DependentData.Vk4.BrightnessData;
			}
			set
			{
				vk6DependentData.Vk4.BrightnessData = value;
			}
		}

		/// <summary>光源フィルタタイプ</summary>
		public Vk3DependentData.VsiVk3LightFilterTypes LightFilterType
		{
			get
			{
				return vk6DependentData.Vk4.LightFilterType;
			}
			set
			{
				vk6DependentData.Vk4.LightFilterType = value;
			}
		}

		/// <summary>ガンマ補正の入力出力反転</summary>
		public bool GammaReverse
		{
			get
			{
				return vk6DependentData.Vk4.GammaReverse;
			}
			set
			{
				vk6DependentData.Vk4.GammaReverse = value;
			}
		}

		/// <summary>ガンマ補正値(0：100)</summary>
		public double Gamma
		{
			get
			{
				// The 0 to 100 range in the summary is not enforced here, and neither are the
				// ranges given for Offset and CCD_BW_Offset.
				return vk6DependentData.Vk4.Gamma;
			}
			set
			{
				vk6DependentData.Vk4.Gamma = value;
			}
		}

		/// <summary>ガンマ補正の入力オフセット値(-100：+100)</summary>
		public int Offset
		{
			get
			{
				return vk6DependentData.Vk4.Offset;
			}
			set
			{
				vk6DependentData.Vk4.Offset = value;
			}
		}

		/// <summary>モノクロCCDの子器差補正用オフセット値(0.2：0.8)※カラー画像取り込み時有効</summary>
		public double CCD_BW_Offset
		{
			get
			{
				return vk6DependentData.Vk4.CCD_BW_Offset;
			}
			set
			{
				vk6DependentData.Vk4.CCD_BW_Offset = value;
			}
		}

		/// <summary>開口数</summary>
		public double NumericalAparture
		{
			get
			{
				return vk6DependentData.Vk4.NumericalAparture;
			}
			set
			{
				vk6DependentData.Vk4.NumericalAparture = value;
			}
		}

		/// <summary>ヘッドタイプ</summary>
		public Vk3DependentData.VsiVk3HeadTypes HeadType
		{
			get
			{
				return vk6DependentData.Vk4.HeadType;
			}
			set
			{
				vk6DependentData.Vk4.HeadType = value;
			}
		}

		/// <summary>カスタム用照明ＬＵＴモード</summary>
		public Vk3DependentData.VskVk3LightLUTModes LightLUTMode
		{
			get
			{
				return vk6DependentData.Vk4.LightLUTMode;
			}
			set
			{
				vk6DependentData.Vk4.LightLUTMode = value;
			}
		}

		/// <summary>取得用モード</summary>
		public Vk3DependentData.VsiVk3FineModes FineMode
		{
			get
			{
				return vk6DependentData.Vk4.FineMode;
			}
			set
			{
				vk6DependentData.Vk4.FineMode = value;
			}
		}

		/// <summary>彩度（－１００から１００。デフォルトは０。－１００が白黒）</summary>
		public int ColorSaturation
		{
			get
			{
				// Backed by the Vk4 field ColorSturation.
				return vk6DependentData.Vk4.ColorSturation;
			}
			set
			{
				vk6DependentData.Vk4.ColorSturation = value;
			}
		}

		/// <summary>色の明暗（－１００から１００。デフォルトは０。－１００がまっくろ）</summary>
		public int ColorBrightness
		{
			get
			{
				return vk6DependentData.Vk4.ColorBrightness;
			}
			set
			{
				vk6DependentData.Vk4.ColorBrightness = value;
			}
		}

		/// <summary>色の明暗比（－１００から１００。デフォルトは０。－１００が白黒）</summary>
		public int ColorContrast
		{
			get
			{
				return vk6DependentData.Vk4.ColorContrast;
			}
			set
			{
				vk6DependentData.Vk4.ColorContrast = value;
			}
		}
		#endregion

		#region メソッド
		public void Dispose()
		{
			// The struct is passed by ref, so the native release works on this object's own fields
			// rather than on a copy. Images already taken through ExtractColorPeakImage or
			// ExtractHdrImage have zero pointers by this time.
			VsiReleaseVk6DependentData(ref vk6DependentData);
		}


		/// <summary>
		/// カラー超深度画像を取得する
		/// </summary>
		/// <returns>カラー超深度画像</returns>
		public VsiImageData ExtractColorPeakImage()
		{
			// A zero pointer means there is no color peak image or it was already extracted; in
			// either case the caller gets null.
			if (vk6DependentData.Vk4.ColorPeakImageData == IntPtr.Zero)
			{
				return null;
			}
			VsiImageData ret = new VsiImageData(vk6DependentData.Vk4.ColorPeakImageData);
			// Clearing the field leaves the returned VsiImageData as the only holder of the
			// pointer, so a second call returns null and Dispose no longer sees this image.
			vk6DependentData.Vk4.ColorPeakImageData = IntPtr.Zero;
			return ret;
		}

		/// <summary>
		/// 高さ情報をVSIImageDataに変換する
		/// </summary>
		/// <returns></returns>
		public unsafe VsiImageData ExtractHeightImageData(VsURange range, VsiPixelFormat pixelFormat, ref VsiCalibration gClb)
		{
			// fixed pins the height block inside this heap object while native code reads it.
			// range is a by-value parameter and therefore a local, so &range needs no pinning.
			fixed (VsiVk3OriginalData* pHeightData = &vk6DependentData.Vk4.HeightData)
			{
				// The stored G calibration goes in by ref, and the native call writes a possibly
				// adjusted calibration into gClb, which the caller's variable receives. Any value
				// the caller passed in gClb is overwritten.
				return new VsiImageData(VsiConvertToHeightImageDataFromVk3Data(pHeightData, &range, pixelFormat, ref vk6DependentData.Vk4.GCalibration, out gClb));
			}
		}

		/// <summary>
		/// 明るさ情報をVSIImageDataに変換する
		/// </summary>
		/// <returns></returns>
		public unsafe VsiImageData ExtractBrightnessImageData(VsURange range, VsiPixelFormat pixelFormat)
		{
			fixed (VsiVk3OriginalData* pBrightnessData = &vk6DependentData.Vk4.BrightnessData)
			{
				// Same pinning and wrapping as the height conversion, but no calibration is passed
				// for brightness.
				return new VsiImageData(VsiConvertToBrightnessImageDataFromVk3Data(pBrightnessData, &range, pixelFormat));
			}
		}

		/// <summary>
		/// 高さ情報の最大最小値を取得する
		/// </summary>
		/// <returns></returns>
		public unsafe VsURange GetHeightRange()
		{
			// The range starts zeroed, VsiGetVk3DataRange fills it through the pointer, and the
			// final dereference returns a copy.
			VsURange range = new VsURange();
			VsURange* pRange = &range;

			fixed (VsiVk3OriginalData* pHeightData = &vk6DependentData.Vk4.HeightData)
			{
				// Both pointers go through as IntPtr, so the signature does no type checking; they
				// must point at a VsiVk3OriginalData and a VsURange.
				VsiGetVk3DataRange((IntPtr)pHeightData, (IntPtr)pRange);
			}
			return *pRange;
		}

		/// <summary>
		/// 明るさ情報の最大最小値を取得する
		/// </summary>
		/// <returns></returns>
		public unsafe VsURange GetBrightnessRange()
		{
			// Same sequence as GetHeightRange, applied to the brightness block.
			VsURange range = new VsURange();
			VsURange* pRange = &range;

			fixed (VsiVk3OriginalData* pBrightnessData = &vk6DependentData.Vk4.BrightnessData)
			{
				VsiGetVk3DataRange((IntPtr)pBrightnessData, (IntPtr)pRange);
			}
			return *pRange;
		}

		/// <summary>
		/// HDR画像を取得する
		/// </summary>
		/// <returns></returns>
		public VsiImageData ExtractHdrImage()
		{
			// Same hand-over as ExtractColorPeakImage, but for the HDR pointer, which sits
			// directly in the vk6 struct rather than in Vk4.
			if (vk6DependentData.HdrImageData == IntPtr.Zero)
			{
				return null;
			}
			VsiImageData ret = new VsiImageData(vk6DependentData.HdrImageData);
			vk6DependentData.HdrImageData = IntPtr.Zero;
			return ret;
		}
		#endregion

		#region P/Invoke

		/// <summary>
		/// 指定のデバイス依存データを解放する
		/// </summary>
		/// <param name="depodentData"></param>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiReleaseVk6DependentData(
				ref VsiVk6DependentData depodentData
		);

		/// <summary>
		/// 高さ情報をVsiImageDataに変換する
		/// </summary>
		/// <param name="pOriginData">高さ情報</param>
		/// <param name="pRange">Z方向の範囲</param>
		/// <param name="pixelForma">画素フォーマット</param>
		/// <param name="pOrgGClb">オリジナルのGキャリブレーション</param>
		/// <param name="pNewGClb">修正後のGキャリブレーション。画素フォーマットが16bitの場合は修正する必要がある</param>
		/// <returns></returns>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe IntPtr VsiConvertToHeightImageDataFromVk3Data(
				VsiVk3OriginalData* pOriginData,
				VsURange* pRange,
				VsiPixelFormat pixelForma,
				ref VsiCalibration pOrgGClb,
				out VsiCalibration pNewGClb
		);

		/// <summary>
		/// 明るさ情報をVsiImageDataに変換する
		/// </summary>
		/// <param name="pOriginData">明るさ情報</param>
		/// <param name="pRange">Z方向の範囲</param>
		/// <param name="pixelForma">画素フォーマット</param>
		/// <returns></returns>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern unsafe IntPtr VsiConvertToBrightnessImageDataFromVk3Data(
				VsiVk3OriginalData* pOriginData,	// 明るさ情報
				VsURange* pRange,	// Z方向の範囲
				VsiPixelFormat pixelForma
		);

		/// <summary>
		/// 情報の最大最小値を取得する
		/// </summary>
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
		private static extern void VsiGetVk3DataRange(
				IntPtr pOrginData,	// 情報
				IntPtr pRange		// 最大最小値
		);
		#endregion
	}
}
