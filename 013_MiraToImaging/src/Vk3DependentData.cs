/*
 * Wraps a native measurement-image record held as one packed struct in a single field, with a
 * get/set property for each setting that reads or writes that field directly. The record is filled
 * elsewhere and starts zero-filled after the default constructor. The Extract and Get…Range
 * methods pin the embedded height or brightness blocks and pass pointers to native routines. Those
 * routines either convert a block into a new VsiImageData or report the block's value range.
 * ExtractColorPeakImage hands over a ready-made image pointer and clears it from the record.
 * Dispose gives the whole record back to the native release routine, and the nested enums supply
 * the integer codes the record stores.
 */
using System;
using System.Runtime.InteropServices;
namespace MiraTo.Imaging
{
    /// <summary>
    /// VK3画像の付随情報を定義します。
    /// </summary>
    public class Vk3DependentData : IFormatDependentData, IDisposable
    {
        /// <summary>
        /// Sequential layout with Pack = 1 keeps the fields in declaration order with no padding,
        /// so this struct must match the native record byte for byte. Reordering, inserting or
        /// retyping a field shifts every later offset, and the native routines would then read the
        /// wrong data.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiVk3DependentData
        {
            /// <summary>
            /// The capture time is kept as six separate integers rather than a DateTime, so no
            /// range check applies and any value set through the properties is stored as given.
            /// </summary>
            public int Year;
            public int Month;
            public int Day;
            public int Hour;
            public int Minute;
            public int Second;
            /// <summary>
            /// The time difference is stored in minutes, so a nine-hour difference is held as 540.
            /// </summary>
            public int DiffUTCByMinutes;
            /// <summary>
            /// Each enum here has an int base type, so it takes four bytes in the packed layout,
            /// the same as the int fields around it.
            /// </summary>
            public VsiVk3UserInterfaceModes UserInterfaceMode;
            public VsiVk3RunModes RunMode;
            public VsiVk3PeakModes PeakMode;
            public VsiVk3Qualities Quality;
            public int Distance;
            public int Pitch;
            public double OpticalZoom;
            /// <summary>
            /// The line count and the three line coordinates are unsigned 32-bit values and are
            /// exposed unchanged as uint properties.
            /// </summary>
            public UInt32 NumLine;                  
            public UInt32 Line0Pos;                  
            public UInt32 Line1Pos;                 
            public UInt32 Line2Pos;                 
            public double LensMag;              
            public VskVk3PmtGainModes PmtGainMode;
            public int PmtGain;                 
            public int pmtOffset;               
            public UInt32 NDFilter;                 
            public UInt32 PersistCount;
            public VskVk3ShutterSpeedModes ShutterSpeedMode;
            public VskVk3WhiteBalanceModes WhiteBalanceMode;
            public UInt32 WhiteBalanceRed;                 
            public UInt32 WhiteBalanceBlue;                 
            public VskVk3CameraGains CameraGain;
            public VskVk3PlanceCompensations PlaneCompensation;
            /// <summary>
            /// Both calibration structs are embedded by value, so their full size is part of this
            /// layout and their own layouts must match the native definitions too.
            /// </summary>
            public VsiSimpleCalibration Calibration;
            public UInt32 CalibrationDecimalPlace;                 
            public VsiCalibration GCalibration;
            public UInt32 GCalibrationDecimalPlace;                 
            public VsiVk3LightFilterTypes LightFilterType;
            /// <summary>
            /// When the whole record crosses the native boundary, as in the release call, a bool
            /// field is marshalled by default as a four-byte Win32 BOOL.
            /// </summary>
            public bool GammaReverse;
            public double Gamma;
            public int Offset;
            public double CCD_BW_Offset;
            public double NumericalAparture;
            /// <summary>
            /// Only the values 1 to 4 have names in VsiVk3HeadTypes, so a zero-filled record holds
            /// a head type with no named member.
            /// </summary>
            public VsiVk3HeadTypes HeadType;
            public int PmtGain2;                 
            public VskVk3LightLUTModes LightLUTMode;
            public VsiVk3FineModes FineMode;
            public int ColorSturation;
            public int ColorBrightness;
            public int ColorContrast;
            /// <summary>
            /// Title and LensName are raw native pointers, and their properties pass the pointer
            /// value itself. Reading the text behind them needs separate marshalling by the caller.
            /// </summary>
            public IntPtr Title;
            public IntPtr LensName;
            /// <summary>
            /// Points to an already-built color peak image; ExtractColorPeakImage wraps this
            /// pointer and then sets the field to zero.
            /// </summary>
            public IntPtr ColorPeakImageData;
            /// <summary>
            /// The height and brightness source blocks are stored inline, which lets the extraction
            /// and range methods take their addresses inside a fixed statement.
            /// </summary>
            public VsiVk3OriginalData HeightData;
            public VsiVk3OriginalData BrightnessData;
        }

        /// <summary>
        /// Holds this instance's only copy of the record, and every property and native call works
        /// on it in place. The methods therefore take the address of this field rather than copying
        /// it into a local.
        /// </summary>
        internal VsiVk3DependentData vk3DependentData;

        /// <summary>
        /// Receives the whole record by reference and is called only from Dispose.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void VsiReleaseVk3DependentData(ref VsiVk3DependentData dependentData);

        /// <summary>
        /// Takes pointers to a height block and a range, plus the gradation calibration by
        /// reference. It returns a pointer to a new image and delivers an updated calibration
        /// through the out parameter.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe IntPtr VsiConvertToHeightImageDataFromVk3Data(
            VsiVk3OriginalData* pOriginData,
            VsURange* pRange,
            VsiPixelFormat pixelFormat,
            ref VsiCalibration pOrgGClb,
            out VsiCalibration pNewGClb);

        /// <summary>
        /// Performs the same conversion for a brightness block, with no calibration arguments.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe IntPtr VsiConvertToBrightnessImageDataFromVk3Data(
            VsiVk3OriginalData* pOriginData,
            VsURange* pRange,
            VsiPixelFormat pixelFormat);

        /// <summary>
        /// Declared with IntPtr parameters, so callers cast their typed pointers. It writes the
        /// data range of the block given first into the range struct that the second argument
        /// points to.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern void VsiGetVk3DataRange(IntPtr pOriginData, IntPtr pRange);

        #region 付随情報公開プロパティ
        /// <summary>
        /// 年を格納したプロパティを取得、設定します。
        /// </summary>
        public int Year
        {
            // Each property in this region passes straight through to the matching field of
            // vk3DependentData with no validation, so setters store any value as given.
            get {return vk3DependentData.Year; }
            set { vk3DependentData.Year = value; }
        }
        
        /// <summary>
        /// 月を格納したプロパティを取得、設定します。
        /// </summary>
        public int Month
        {
            get { return vk3DependentData.Month; }
            set { vk3DependentData.Month = value; }
        }
        
        /// <summary>
        /// 日を格納したプロパティを取得、設定します。
        /// </summary>
        public int Day
        {
            get { return vk3DependentData.Day; }
            set { vk3DependentData.Day = value; }
        }
        
        /// <summary>
        /// 時を格納したプロパティを取得、設定します。
        /// </summary>
        public int Hour
        {
            get { return vk3DependentData.Hour; }
            set { vk3DependentData.Hour = value; }
        }
        
        /// <summary>
        /// 分を格納したプロパティを取得、設定します。
        /// </summary>
        public int Minute
        {
            get { return vk3DependentData.Minute; }
            set { vk3DependentData.Minute = value; }
        }
        
        /// <summary>
        /// 秒を格納したプロパティを取得、設定します。
        /// </summary>
        public int Second
        {
            get { return vk3DependentData.Second; }
            set { vk3DependentData.Second = value; }
        }
        
        /// <summary>
        /// 協定世界時との差分（分）を格納したプロパティを取得、設定します。
        /// </summary>
        public int DiffUTCByMinutes
        {
            get { return vk3DependentData.DiffUTCByMinutes; }
            set { vk3DependentData.DiffUTCByMinutes = value; }
        }

        /// <summary>
        /// ｲﾝﾀｰﾌｪｰｽ ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3UserInterfaceModes UserInterfaceMode
        {
            get { return vk3DependentData.UserInterfaceMode; }
            set { vk3DependentData.UserInterfaceMode = value; }
        }

        /// <summary>
        /// 動作ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3RunModes RunMode
        {
            get { return vk3DependentData.RunMode; }
            set { vk3DependentData.RunMode = value; }
        }

        /// <summary>
        /// ﾋﾟｰｸ算出ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3PeakModes PeakMode
        { 
            get { return vk3DependentData.PeakMode; }
            set { vk3DependentData.PeakMode = value; }
        }

        /// <summary>
        /// 測定ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3Qualities Quality
        {
            get { return vk3DependentData.Quality; }
            set { vk3DependentData.Quality = value; }
        }
        
        /// <summary>
        /// ﾚﾝｽ距離を格納したプロパティを取得、設定します。
        /// </summary>
        public int Distance
        {
            get { return vk3DependentData.Distance; }
            set { vk3DependentData.Distance = value; }
        }
        
        /// <summary>
        /// 1ﾗｲﾝの移動量を格納したプロパティを取得、設定します。
        /// </summary>
        public int Pitch
        {
            get { return vk3DependentData.Pitch; }
            set { vk3DependentData.Pitch = value; }
        }

        /// <summary>
        /// 倍率を格納したプロパティを取得、設定します。
        /// </summary>
        public double OpticalZoom
        {
            // OpticalZoom and LensMag are doubles stored and returned without conversion.
            get { return vk3DependentData.OpticalZoom; }
            set { vk3DependentData.OpticalZoom = value; }
        }

        /// <summary>
        ///   	ﾗｲﾝﾊﾟﾀｰﾝ数（形状一致法用）を格納したプロパティを取得、設定します。
        /// </summary>
        public uint Numline
        {
            // The property Numline maps to the field NumLine; the two names differ only in case.
            get { return vk3DependentData.NumLine; }
            set { vk3DependentData.NumLine = value; }
        }
        
        /// <summary>
        /// ﾗｲﾝﾊﾟﾀｰﾝ座標0（形状一致法用）を格納したプロパティを取得、設定します。
        /// </summary>
        public uint Line0Pos
        {
            get { return vk3DependentData.Line0Pos; }
            set { vk3DependentData.Line0Pos = value; }
        }
        
        /// <summary>
        /// ﾗｲﾝﾊﾟﾀｰﾝ座標1（形状一致法用）を格納したプロパティを取得、設定します。
        /// </summary>
        public uint Line1Pos
        {
            get { return vk3DependentData.Line1Pos; }
            set { vk3DependentData.Line1Pos = value; }
        }
        
        /// <summary>
        /// ﾗｲﾝﾊﾟﾀｰﾝ座標2（形状一致法用）を格納したプロパティを取得、設定します。
        /// </summary>
        public uint Line2Pos
        {
            get { return vk3DependentData.Line2Pos; }
            set { vk3DependentData.Line2Pos = value; }
        }

        /// <summary>
        /// 対物ﾚﾝｽ倍率を格納したプロパティを取得、設定します。
        /// </summary>
        public double LensMag
        {
            get { return vk3DependentData.LensMag; }
            set { vk3DependentData.LensMag = value; }
        }

        /// <summary>
        /// ﾓﾆﾀPMTｹﾞｲﾝﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VskVk3PmtGainModes PmtGainMode
        {
            get { return vk3DependentData.PmtGainMode; }
            set { vk3DependentData.PmtGainMode = value; }
        }
        
        /// <summary>
        /// ﾓﾆﾀPMTｹﾞｲﾝを格納したプロパティを取得、設定します。
        /// </summary>
        public int PmtGain
        {
            get { return vk3DependentData.PmtGain; }
            set { vk3DependentData.PmtGain = value; }
        }
        
        /// <summary>
        /// ﾓﾆﾀPMT設定OFFSETを格納したプロパティを取得、設定します。
        /// </summary>
        public int PmtOffset
        { 
            // PmtOffset maps to the lowercase field pmtOffset.
            get { return vk3DependentData.pmtOffset; }
            set { vk3DependentData.pmtOffset = value; }
        }
        
        /// <summary>
        /// NDﾌｨﾙﾀを格納したプロパティを取得、設定します。
        /// </summary>
        public uint NDFilter
        {
            get { return vk3DependentData.NDFilter; }
            set { vk3DependentData.NDFilter = value; }
        }
        
        /// <summary>
        /// 積算枚数を格納したプロパティを取得、設定します。
        /// </summary>
        public uint PersistCount
        {
            // PersistCount is unsigned, so it cannot hold a negative count.
            get { return vk3DependentData.PersistCount; }
            set { vk3DependentData.PersistCount = value; }
        }

        /// <summary>
        ///  ｼｬｯﾀｰｽﾋﾟｰﾄﾞﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VskVk3ShutterSpeedModes ShutterSpeedMode
        {
            // A zero-filled record reads as Auto here, because Auto is the enum's zero value.
            get { return vk3DependentData.ShutterSpeedMode; }
            set { vk3DependentData.ShutterSpeedMode = value; }
        }

        /// <summary>
        /// WB制御ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VskVk3WhiteBalanceModes WhiteBalanceMode
        {
            // WhiteBalanceMode values start at 1, so the zero of a fresh record has no named
            // member.
            get { return vk3DependentData.WhiteBalanceMode; }
            set { vk3DependentData.WhiteBalanceMode = value; }
        }
        
        /// <summary>
        /// WB値（赤）を格納したプロパティを取得、設定します。
        /// </summary>
        public uint WhiteBalanceRed
        {
            get { return vk3DependentData.WhiteBalanceRed; }
            set { vk3DependentData.WhiteBalanceRed = value; }
        }
        
        /// <summary>
        /// WB値（青）を格納したプロパティを取得、設定します。
        /// </summary>
        public uint WhiteBalanceBlue
        {
            get { return vk3DependentData.WhiteBalanceBlue; }
            set { vk3DependentData.WhiteBalanceBlue = value; }
        }
        
        /// <summary>
        /// PMTｹﾞｲﾝ(ｺﾝﾄﾛｰﾙ値)を格納したプロパティを取得、設定します。
        /// </summary>
        public int PmtGain2
        {
            get { return vk3DependentData.PmtGain2; }
            set { vk3DependentData.PmtGain2 = value; }
        }
        
        /// <summary>
        /// ｶﾒﾗ利得制御を格納したプロパティを取得、設定します。
        /// </summary>
        public VskVk3CameraGains CameraGain
        {
            get { return vk3DependentData.CameraGain; }
            set { vk3DependentData.CameraGain = value; }
        }
        
        /// <summary>
        /// 光学回折補正値を格納したプロパティを取得、設定します。
        /// </summary>
        public VskVk3PlanceCompensations PlaneCompensation
        {
            get { return vk3DependentData.PlaneCompensation; }
            set { vk3DependentData.PlaneCompensation = value; }
        }

        /// <summary>
        /// 深度軸ｷｬﾘﾌﾞﾚｰｼｮﾝを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiSimpleCalibration Calibration
        {
            get { return vk3DependentData.Calibration; }
            set { vk3DependentData.Calibration = value; }
        }

        /// <summary>
        /// 0を小数点とする、深さ軸ｷｬﾘﾌﾞﾚｰｼｮﾝ位置を格納したプロパティを取得、設定します。
        /// </summary>
        public UInt32 CalibrationDecimalPlace
        {
            get { return vk3DependentData.CalibrationDecimalPlace; }
            set { vk3DependentData.CalibrationDecimalPlace = value; }
        }
        
        /// <summary>
        /// 階調軸ｷｬﾘﾌﾞﾚｰｼｮﾝを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiCalibration GCariblation
        {
            // GCariblation reads and writes the GCalibration field, which is also passed by
            // reference to the height conversion. A value set here is therefore what
            // ExtractHeightImageData sends to the native side.
            get { return vk3DependentData.GCalibration; }
            set { vk3DependentData.GCalibration = value; }
        }
        
        /// <summary>
        /// 0を小数点とする、階調軸ｷｬﾘﾌﾞﾚｰｼｮﾝを格納したプロパティを取得、設定します。
        /// </summary>
        public UInt32 GCalibrationDecimalPlace
        {
            get { return vk3DependentData.GCalibrationDecimalPlace; }
            set { vk3DependentData.GCalibrationDecimalPlace = value; }
        }

        /// <summary>
        /// ﾀｲﾄﾙを格納したプロパティを取得、設定します。
        /// </summary>
        public IntPtr Title
        {
            // Setting Title replaces only the stored pointer; nothing is copied or released by
            // this setter. LensName behaves the same way.
            get { return vk3DependentData.Title; }
            set { vk3DependentData.Title = value; }
        }

        /// <summary>
        /// ﾚﾝｽ名を格納したプロパティを取得、設定します。
        /// </summary>
        public IntPtr LensName 
        {
            get { return vk3DependentData.LensName; }
            set { vk3DependentData.LensName = value; }
        }

        /// <summary>
        /// 高さﾃﾞｰﾀを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3OriginalData HeightData
        {
            // VsiVk3OriginalData is an unmanaged struct, so the getter returns a copy. Changing
            // the copy leaves the record unchanged until it is assigned back through the setter.
            get { return vk3DependentData.HeightData; }
            set { vk3DependentData.HeightData = value; }
        }

        /// <summary>
        /// 輝度ﾃﾞｰﾀを格納したプロパティを取得、設定します。 	
        /// </summary>
        public VsiVk3OriginalData BrightnessData
        {
            // The setter replaces the whole embedded brightness block in place, and the range and
            // extraction methods then work on that new block.
            get { return vk3DependentData.BrightnessData; }
            set { vk3DependentData.BrightnessData = value; }
        }

        /// <summary>
        /// ﾗｲﾄﾌｨﾙﾀﾌﾟﾛﾊﾟﾃｨを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3LightFilterTypes LightFilterType
        {
            get { return vk3DependentData.LightFilterType; }
            set { vk3DependentData.LightFilterType = value; }
        }

        /// <summary>
        /// ｶﾗｰﾀﾞｰｸ設定反映ﾌﾗｸﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public bool GammaReverse
        {
            // A managed bool; see the note on the record field for how it is marshalled.
            get { return vk3DependentData.GammaReverse; }
            set { vk3DependentData.GammaReverse = value; }
        }

        /// <summary>
        /// 輝度ﾃﾞｰﾀｶﾞﾝﾏを格納したプロパティを取得、設定します。
        /// </summary>
        public double Gamma
        {
          get { return vk3DependentData.Gamma; }
          set { vk3DependentData.Gamma = value; }
        }
        
        /// <summary>
        /// 輝度ﾃﾞｰﾀｵﾌｾｯﾄを格納したプロパティを取得、設定します。
        /// </summary>
        public int Offset
        {
            get { return vk3DependentData.Offset; }
            set { vk3DependentData.Offset = value; }
        }

        /// <summary>
        /// 輝度ﾃﾞｰﾀ白黒ｵﾌｾｯﾄを格納したプロパティを取得、設定します。
        /// </summary>
        public double CCD_BW_Offset
        {
            get { return vk3DependentData.CCD_BW_Offset; }
            set { vk3DependentData.CCD_BW_Offset = value; }
        }

        /// <summary>
        /// NAを格納したプロパティを取得、設定します。
        /// </summary>
        public double NumericalAparture
        {
            get { return vk3DependentData.NumericalAparture; }
            set { vk3DependentData.NumericalAparture = value; }
        }

        /// <summary>
        /// ﾍｯﾄﾞﾀｲﾌﾟﾌｨ情報を格納したプロパティを取得、設定します。
        /// 古い画像ファイルを正しく認識できるよう、ﾍｯﾄﾞﾀｲﾌﾟを画像には持たせるが、表示には使用せず、
        /// 現PCｺﾝ搭載のﾍｯﾄﾞﾀｲﾌﾟで表示を行います。
        /// </summary>
        public VsiVk3HeadTypes HeadType
        {
            // A head type read from an image is stored and returned unchanged here.
            get { return vk3DependentData.HeadType; }
            set { vk3DependentData.HeadType = value; }
        }

        /// <summary>
        /// 階調変換式の適用ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VskVk3LightLUTModes LightLUTMode
        {
            get { return vk3DependentData.LightLUTMode; }
            set { vk3DependentData.LightLUTMode = value; }
        }
        
        /// <summary>
        /// 精測ﾓｰﾄﾞを格納したプロパティを取得、設定します。
        /// </summary>
        public VsiVk3FineModes FineMode
        {
            get { return vk3DependentData.FineMode; }
            set { vk3DependentData.FineMode = value; }
        }

        /// <summary>
        /// 色生成彩度を格納したプロパティを取得、設定します。
        /// </summary>
        public int ColorSaturation
        {
            // ColorSaturation maps to the field ColorSturation.
            get { return vk3DependentData.ColorSturation; }
            set { vk3DependentData.ColorSturation = value; }
        }
        
        /// <summary>
        /// 色生成明るさを格納したプロパティを取得、設定します。
        /// </summary>
        public int ColorBrightness
        {
            get { return vk3DependentData.ColorBrightness; }
            set { vk3DependentData.ColorBrightness = value; }
        }
        
        /// <summary>
        /// 色生成ｺﾝﾄﾗｽﾄを格納したプロパティを取得、設定します。
        /// </summary>
        public int ColorContrast
        {
            get { return vk3DependentData.ColorContrast; }
            set { vk3DependentData.ColorContrast = value; }
        }
       #endregion

        /// <summary>
        /// クラスの使用しているメモリのリソースを開放します。詳細についてはC#クラスのディズポーズを参照してください。
        /// </summary>
        public void Dispose()
        {
            // Passes the record to the native release routine by reference. The record stays in
            // this field afterwards, so the properties still return whatever values the call
            // leaves in it.
            VsiReleaseVk3DependentData(ref this.vk3DependentData);
        }

        /// <summary>
        /// クラスのﾃﾞﾌｫﾙﾄｺﾝｽﾄﾗｸﾀです。現在,取得できる情報はありません。ﾃﾞｰﾀ抜き出しは,PnpFileManager.LoadFileを使用してください。
        /// </summary>
        public Vk3DependentData()
        {
        }

        /// <summary>
        /// ｶﾗｰﾋﾟｰｸ画像を抽出します。
        /// </summary>
        /// <returns>返却するVsiImageData型で画像データが返却されます。ﾃﾞｰﾀはｺﾋﾟｰされます。</returns>
        public VsiImageData ExtractColorPeakImage()
        {
          // A zero pointer means either that the record has no color peak image or that an earlier
          // call already took it; both cases return null.
          if (vk3DependentData.ColorPeakImageData == System.IntPtr.Zero) {
            return null;
          }
          // Builds the wrapper around the native pointer, and the returned object is the one to
          // use from here on.
          VsiImageData data = new VsiImageData(vk3DependentData.ColorPeakImageData);
          // Clearing the field passes the pointer over to the returned object. A second call then
          // returns null, and the record, including what Dispose later releases, no longer refers
          // to it.
          vk3DependentData.ColorPeakImageData = System.IntPtr.Zero;
          return data;
        }

        /// <summary>
        /// 3次元高さ画像を抽出します。
        /// </summary>
        /// <param name="range">抽出する輝度ﾃﾞｰﾀの範囲</param>
        /// <param name="pixelFormat">変換してほしい画素ﾌｫｰﾏｯﾄを指定してください。</param>
        /// <param name="gClb">階調変換式を出力して良い場合指定してください。基本的に使用しません</param>
        /// <returns>変換された映像を返却します。ﾃﾞｰﾀはｺﾋﾟｰされます。</returns>
        public VsiImageData ExtractHeightImageData(VsURange range, VsiPixelFormat pixelFormat, ref VsiCalibration gClb)
        {
            // Receives the calibration that the conversion reports through its out argument.
            VsiCalibration newGClb = new VsiCalibration();
            VsiImageData imageData;

            unsafe
            {
                // This object lives on the managed heap, so fixed pins it while the native routine
                // uses the pointer to HeightData. range is a by-value parameter on the stack, so
                // its address needs no pinning.
                fixed (VsiVk3OriginalData* pData = &vk3DependentData.HeightData)
                {
                    imageData = new VsiImageData(VsiConvertToHeightImageDataFromVk3Data(
                        pData,
                        &range,
                        pixelFormat,
                        ref vk3DependentData.GCalibration,
                        out newGClb));
                }
            }
            // The caller's gClb is overwritten with the calibration the conversion returned. Its
            // incoming value is never read, since the record's own GCalibration is what goes to
            // the native call.
            gClb = newGClb;
            return imageData;
        }
        /// <summary>
        /// 輝度映像を抽出します。
        /// </summary>
        /// <param name="range">抽出する輝度ﾃﾞｰﾀの範囲</param>
        /// <param name="pixelFormat">抽出したい画素ﾌｫｰﾏｯﾄを指定してください。</param>
        /// <returns>変換された映像を返却します。</returns>
        public VsiImageData ExtractBrightnessImageData(
            VsURange range, 
            VsiPixelFormat pixelFormat)
        {
            VsiImageData imageData;

            unsafe
            {
                // Pins this object so the pointer to BrightnessData stays valid during the call;
                // unlike the height path, no calibration is passed in or returned.
                fixed (VsiVk3OriginalData* pData = &vk3DependentData.BrightnessData)
                {
                    imageData = new VsiImageData(VsiConvertToBrightnessImageDataFromVk3Data(
                        pData,
                        &range,
                        pixelFormat));
                }
            }
            return imageData;
        }

        /// <summary>
        /// Height画像データから、高さデータが含まれる範囲を取得します。
        /// </summary>
        /// <returns></returns>
        public VsURange GetHeightRange()
        {
            // outRange is a stack local, so its address is taken without fixed. The native routine
            // fills it through that pointer, and it is then returned by value.
            VsURange outRange = new VsURange();
            unsafe
            {
                VsURange* range = &outRange;
                // Only the HeightData block needs pinning, because it is a field of this heap
                // object.
                fixed (VsiVk3OriginalData* pData = &vk3DependentData.HeightData)
                {
                    System.IntPtr p = (System.IntPtr)range;
                    VsiGetVk3DataRange((System.IntPtr)pData, p);
                }
            }
            return outRange;
        }

        /// <summary>
        /// Brightness画像データから、輝度データが含まれる範囲を取得します。
        /// </summary>
        /// <returns></returns>
        public VsURange GetBrightnessRange()
        {
            // Follows the same steps as GetHeightRange, but reads the BrightnessData block.
            VsURange outRange = new VsURange();
            unsafe
            {
                VsURange* range = &outRange;
                fixed (VsiVk3OriginalData* pData = &vk3DependentData.BrightnessData)
                {
                    System.IntPtr p = (System.IntPtr)range;
                    VsiGetVk3DataRange((System.IntPtr)pData, p);
                }
            }
            return outRange;
        }

        /// <summary>
        /// 動作ﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VsiVk3RunModes : int
        {
            /// <summary>
            /// 面形状測定ﾓｰﾄﾞ(形状一致法 三次元)
            /// </summary>
            AreaSurfaceFigure,
            /// <summary>
            /// 線形状測定ﾓｰﾄﾞ(形状一致法 二次元)
            /// </summary>
            LineSurfaceFigure
            ,
            /// <summary>
            /// *蛍光TKSA [Ver1.6以前互換]
            /// </summary>
            LineFilmThickness,
            /// <summary>
            /// *蛍光TKSA [Ver1.6以前互換]
            /// </summary>
            AreaFilmThickness,
            /// <summary>
            /// *蛍光TKSA [Ver1.7以前互換]
            /// </summary>
            AreaSurface
            ,
            /// <summary>
            /// *蛍光TKSA [Ver1.7以前互換]
            /// </summary>
            LineSurface
        }

        /// <summary>
        /// ﾋﾟｰｸ算出ﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VsiVk3PeakModes : int
        {
            /// <summary>
            /// The implicit values 0, 1 and 2 are what the record stores for these peak modes.
            /// </summary>
            Simple,
            Accuracy,
            Speed
        }

        /// <summary>
        /// ﾍｯﾄﾞﾀｲﾌﾟの種類を定義します。
        /// </summary>
        public enum VsiVk3HeadTypes : int
        {
            /// <summary>
            /// VK8500に対応
            /// </summary>
            VK8500=1,
            /// <summary>
            /// VK9500に対応
            /// </summary>
	        VK9500=2, 
            /// <summary>
            /// VK9700に対応
            /// </summary>
            VK9700=3,
            /// <summary>
            /// VK8700に対応
            /// </summary>
            VK8700=4,
        }

        /// <summary>
        /// 測定ﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VsiVk3Qualities : int
        {
            /// <summary>
            /// 高速ﾓｰﾄﾞ
            /// </summary>
            HiSpeed,
            /// <summary>
            /// 高精細ﾓｰﾄﾞ
            /// </summary>
            UltraHiDensity,
            /// <summary>
            /// 超高精細ﾓｰﾄﾞ
            /// </summary>
            SuperUltraHighDensity
        }

        /// <summary>
        /// ｲﾝﾀｰﾌｪｰｽ ﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VsiVk3UserInterfaceModes : int
        {
            /// <summary>
            /// ｴｷｽﾊﾟｰﾄﾓｰﾄﾞ
            /// </summary>
            Expart,
            /// <summary>
            /// ﾋﾞｷﾞﾅｰﾓｰﾄﾞ
            /// </summary>
            Beginner
        }

        /// <summary>
        /// ﾓﾆﾀPMTｹﾞｲﾝﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VskVk3PmtGainModes : int
        {
            /// <summary>
            /// The values run from 0 to 3 in declaration order.
            /// </summary>
            Manual,
            Auto,
            WideDynamicRangeManual,
            WideDynamicRangeAuto
        }

        /// <summary>
        ///  ｼｬｯﾀｰｽﾋﾟｰﾄﾞﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VskVk3ShutterSpeedModes : int
        {
            /// <summary>
            /// Auto is 0 and Manual is 2, so a stored 1 has no named member.
            /// </summary>
            Auto,
            Manual = 2
        }
        /// <summary>
        /// WB制御ﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VskVk3WhiteBalanceModes : int
        {
            /// <summary>
            /// Push is 1 and Manual is 2, so 0 has no name.
            /// </summary>
            Push = 1,
            Manual = 2
        }

        /// <summary>
        /// ｶﾒﾗ利得制御の種類を定義します。
        /// </summary>
        public enum VskVk3CameraGains : int
        {
            /// <summary>
            /// The gains are stored as 0, 1 and 2 in declaration order.
            /// </summary>
            Gain0db,
            Gain6db,
            Gain12db
        }

        /// <summary>
        /// 光学回折補正値の種類を定義します。
        /// </summary>
        public enum VskVk3PlanceCompensations : int
        {
            /// <summary>
            /// Light is 1 and ImageSurface is 2, so 0 has no name, as with the white balance modes.
            /// </summary>
            Light = 1,
            ImageSurface = 2
        }
        
        /// <summary>
        /// 階調変換式の使用ﾓｰﾄﾞの種類を定義します。
        /// </summary>
        public enum VskVk3LightLUTModes : int
        {
            /// <summary>
            /// The three modes are numbered explicitly from 0 to 2.
            /// </summary>
            Gamma = 0,
            FreeSetting1 = 1,
            FreeSetting2 = 2
        }

        /// <summary>
        /// ﾗｲﾄﾌｨﾙﾀﾀｲﾌﾟを示すｺﾝｽﾄを定義します。
        /// </summary>
        public enum VsiVk3LightFilterTypes : int
        {
            /// <summary>
            /// None is 0 and the rest count up by one, so ReliefH1 is 1, EdgeEnhancementH1 is 7 and
            /// EdgeEnhancementV3 is 12.
            /// </summary>
            None = 0,
            ReliefH1,
            ReliefH2,
            ReliefH3,
            ReliefV1,
            ReliefV2,
            ReliefV3,
            EdgeEnhancementH1,
            EdgeEnhancementH2,
            EdgeEnhancementH3,
            EdgeEnhancementV1,
            EdgeEnhancementV2,
            EdgeEnhancementV3
        }
        /// <summary>
        /// VK-RLﾌｧｲﾙ生成画像ﾀｲﾌﾟを示すｺﾝｽﾄを定義します。
        /// </summary>
        public enum VsiVk3ImageTypes : int
        {
            /// <summary>
            /// The values are explicit, from 0 for ColorLight to 3 for Brightness.
            /// </summary>
            ColorLight = 0,
            Peek = 1,
            Height = 2,
            Brightness = 3
        }

        /// <summary>
        /// 精測ﾓｰﾄﾞを示すｺﾝｽﾄを定義します。
        /// </summary>
        public enum VsiVk3FineModes : int
        {
            /// <summary>
            /// Off is 0 and On is 1.
            /// </summary>
            Off = 0,
            On = 1
        }
    }
}
