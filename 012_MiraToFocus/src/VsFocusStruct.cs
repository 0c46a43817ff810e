/*
 * Defines the progress delegate and the structures exchanged with VSFocus.dll. Every structure
 * uses sequential layout with Pack = 1, so fields follow one another with no padding. Reordering,
 * adding or retyping a field shifts every later offset the native side reads. Raw pointer fields
 * are copied as plain addresses and are neither allocated nor freed by the runtime. Nested
 * structures are embedded by value, so outer parameter blocks carry their sub-structures inline.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Imaging;

namespace MiraTo.Focus
{
    /// <summary>
    /// 進行状況プロシージャ
    /// </summary>
    /// <param name="progress">進行状況オブジェクトのアドレス</param>
    public delegate void VsfProgressProc(IntPtr progress);

    /// <summary>
    /// 微分係数マップ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfDifferentiationMap
    {
        /// <summary>
        /// Raw Int32 pointer copied as a plain address; the runtime does not allocate or free the
        /// memory behind it.
        /// </summary>
        unsafe public Int32* Data;
        public Int32 Width;
        public Int32 Height;
        public Int32 Depth; // 輝度分解能
    }

    /// <summary>
    /// 高さノイズカットパラメータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFilterHeightNoiseCutParameter
    {
        public VsfHeightData HeightData;    // ノイズカットする高さデータ
        public VsfDifferentiationMap DifferentiationMap;    // 高さ判断に使用する微分マップ
        /// <summary>
        /// Raw address paired with SliceCount below. The layout does not link the two, so the
        /// caller keeps the buffer and the count consistent.
        /// </summary>
        public IntPtr HeightPerSlice;   // 各スライス位置
        public Int32 SliceCount;    // スライス枚数
        public Int32 RangeThreshold;    // レンジの閾値
        public VsfFilterHeightNoiseCutMethods Method;   // 解析方法
        public Int32 FilterSize;    // フィルタのサイズ
        /// <summary>
        /// Embedded by value, so the size and layout of VsiCalibration become part of this
        /// structure's layout.
        /// </summary>
        public VsiCalibration GCalibration; //キャリブレーション
    }

    /// <summary>
    /// 高さデータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfHeightData
    {
        unsafe public double* Data;
        public Int32 Width;
        public Int32 Height;
    }

    /// <summary>
    /// 焦点合成オブジェクトの初期化を行うパラメータを格納する構造体です。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFocusInitializeParameter
    {
        /// <summary>
        /// Address of an unmanaged string that the caller allocates and must keep valid until the
        /// native call returns.
        /// </summary>
        public IntPtr TempDirectory;    // 一時ファイルを書き込むディレクトリ
        public VsfScopeType ScopeType;  // 顕微鏡タイプ
        public VsfMatchingDetectType MatchingDetectType;    // 自動位置検出方法
        public VsfMatchingPositionType MatchingPositionType;    // 対象位置
        /// <summary>
        /// A bool field marshals as a four-byte BOOL, which makes this structure non-blittable, so
        /// passing it by ref involves a marshaling copy in each direction.
        /// </summary>
        public bool Cut;    // 画像の切り出し処理を行うか(true：切り出しあり)
    }

    /// <summary>
    /// 焦点合成自動位置合わせの指定
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfAutoPositioningParameter
    {
        public bool AutoPositioning;    // false:自動位置合わせ無し
        /// <summary>
        /// Enum values start at zero, so TwoPoint is 0 and FourPoint is 2, even though they mean
        /// two and four candidates.
        /// </summary>
        public VsfAreaNo NumOfMatchingArea;  // 自動位置合わせの候補数
        /// <summary>
        /// Reserves four VsPoint slots inline regardless of NumOfMatchingArea, so a two-point
        /// setting still occupies all four.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public VsPoint[] MatchingAreaLocation;  // 自動位置合わせの位置
    }

    /// <summary>
    /// 焦点合成 ２次元選択パラメータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFocusComposition2DSelectionParameter
    {
        public VsfSpeed Speed;  // 焦点の高さ値の解析のスピード切り替え
        public int CompSize;   // 焦点を合わせる画素数
        public int Smoothing;  // ２次元選択焦点合成の滑らかさ
        /// <summary>
        /// Nested by value, so its fields, including the four-point array, sit inline at the end of
        /// this structure.
        /// </summary>
        public VsfAutoPositioningParameter AutoPositioningParameter;
    }

    /// <summary>
    /// 焦点合成 ３次元セーフパラメータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFocusComposition3DSelectionParameter
    {
        public VsfSpeed Speed;  // 焦点の高さ値の解析のスピード切り替え（低速：メモリ効率優先、高速：時間効率優先）
        public VsfPlaneType PlaneType;  // 対象平面タイプ
        public VsfAutoPositioningParameter AutoPositioningParameter;
        public bool HalationMeasures;   // ハレーション対策を行うかどうか
        public VsfAdoptionPeakPositions AdoptionPeakPosition;   // 窪み箇所の採用方法タイプ
        public int FocusingValueDetectionSensitivity;   // 焦点値検出感度
        public int D3ShapeSmoothing;    // ３次元形状スムージング
        public int ProjectionNoiseRemove;   // 窪み箇所ノイズ除去回数
    }

    /// <summary>
    ///  焦点合成パラメータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFocusCompositionParameter
    {
        public VsfScopeType MicroscopeType; // 顕微鏡タイプ
        public VsfAlgorithmType AlgType;    // 処理の対象とする焦点合成の方法（２次元焦点合成、３次元焦点合成）
        public VsfSpeed Speed;  // 焦点の高さ値の解析のスピード切り替え（低速：メモリ効率優先、高速：時間効率優先）
        public VsfAutoPositioningParameter AutoPositioningParameter;
        public Vsf2DSelectionFocusCompositionMode D2SelectionFocusCompositionMode;  // ２次元選択・クルットフォーカスの焦点合成モード
        public int CompSize; // 焦点を合わせる画素数（焦点合成モードがMANUALの場合のみ有効）
        public int Smoothing;    // ２次元選択焦点合成の滑らかさ（焦点合成モードがMANUALの場合のみ有効）
        public VsfPlaneType PlaneType;  // 対象平面タイプ
        public VsfMatchingDetectType MatchingDetectType;    // 自動位置検出方法
        public VsfMatchingPositionType MatchingPositionType;    // 対象位置
        public bool HalationMeasures;   // ハレーション対策を行うかどうか
        public VsfAdoptionPeakPositions AdoptionPeakPosition;   // 窪み箇所の採用方法タイプ
        public int FocusingValueDetectionSensitivity;   // 焦点値検出感度
        /// <summary>
        /// Private, so managed code cannot set it directly. It still occupies its slot and is
        /// marshaled in and out with the rest of the structure, which keeps D3ShapeSmoothing at its
        /// expected offset.
        /// </summary>
        private int ProjectionNoiseRemove;  // 窪み箇所ノイズ除去回数
        /// <summary>
        /// Here this field comes after ProjectionNoiseRemove, whereas
        /// VsfFocusComposition3DSelectionParameter places it first, so values cannot be copied
        /// between the two structures by position.
        /// </summary>
        public int D3ShapeSmoothing; // ３次元形状スムージング
    }


    /// <summary>
    /// 焦点合成パラメータの設定に使用するパラメータを格納する構造体です。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFocusCompositionSettingParameter
    {
        public bool AutoPositioningDisabled;    // true:自動位置合わせ無し
    }

    /// <summary>
    /// 焦点合成の高さ画像取得処理の結果を格納する構造体です。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFocusGetHeight16BitResult
    {
        public double Calibration;  // キャリブレーション
        public double Min;  // 最小高さ
        public double Max;  // 最大高さ
    }

    /// <summary>
    /// ファイル焦点合成の処理結果を格納する構造体です。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFileFocusCompositionResult
    {
        public int ImageCount;  // 画像枚数
        /// <summary>
        /// Raw address set by the native call; the runtime does not track or free the memory behind
        /// it.
        /// </summary>
        unsafe public double* HeightList;   // 高さリスト
        public IntPtr ImageData;    // 焦点画像
        public VsfHeightData HeightData;    // 高さデータ
        public IntPtr HeightImageData;  // 高さ画像
        public VsfFocusGetHeight16BitResult HeightImageDataResult;  // 高さ画像の情報
        public VsfDifferentiationMap DifferentiationMap;    // 焦点微分
    }

    /// <summary>
    /// ファイル焦点合成の画像ファイル情報を格納する構造体です。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFileFocusCompostionFileInfo
    {
        /// <summary>
        /// The caller allocates this string on the unmanaged heap and frees it after the call,
        /// because the runtime does not manage it.
        /// </summary>
        public IntPtr FileName; // 文字列はHeap上に確保して下さい
        public double Height;   // 高さ
    }

    /// <summary>
    /// Selects which outputs a file focus composition result should include: height data, a height
    /// image in one of the VsfHeightImageTreatings forms, and the differentiation map.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFileFocusCompositionResultParameter
    {
        public bool AcquireHeightData;  // 高さデータ取得
        public VsfHeightImageTreatings HeightImageTreating; // 高さ画像の取得方法
        public bool AcquireDifferentiationMap;  // 焦点微分マップを取得するかどうか
    }

    /// <summary>
    /// ファイル焦点合成パラメータを格納する構造体です。
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfFileFocusCompositionParameter
    {
        public VsfFocusInitializeParameter FocusInitializeParameter;    // 焦点初期化パラメータ
        public VsfAlgorithmType AlgorithmType;  // 処理の対象とする焦点合成の方法（２次元選択焦点合成、３次元セーフ焦点合成）
        public VsfFocusComposition2DSelectionParameter FocusComposition2DSelectionParameter;    // 焦点合成 ２次元選択パラメータ
        public VsfFocusComposition3DSelectionParameter FocusComposition3DSelectionParameter;    // 焦点合成３次元セーフパラメータ
        /// <summary>
        /// Raw pointer to file entries, paired with FileInfoCount. The entries, and each FileName
        /// they reference, must stay valid while VsfExecuteFileFocusComposition runs.
        /// </summary>
        unsafe public VsfFileFocusCompostionFileInfo* FileInfo; // 画像、高さ配列
        public int FileInfoCount;
    }

    /// <summary>
    /// ファイル焦点合成実行パラメータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfExecuteFileFocusCompositionParameter
    {
        public VsfFileFocusCompositionParameter FileFocusCompositionParameter;
        /// <summary>
        /// Embedded by value after the whole file parameter, so any size change in that nested
        /// structure moves these fields.
        /// </summary>
        public VsfFileFocusCompositionResultParameter ResultParameter;
    }

    /// <summary>
    /// ハレーション除去パラメータ
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsfHalationStartParameter
    {
        public Int32 Threshold; // ハレーション判定しきい値
        public Int32 FilterSize; // フィルター半径
        public Int32 AreaCorrect; // ハレーションの有無を判定する際のエリア重心からの矩形サイズ
    }
}
