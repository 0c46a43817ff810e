using FileIOFrn = MiraTo.VsiFileIOFrn;
using COLORREF = MiraTo.Win32.Gdi32.COLORREF;
using System;
using System.Runtime.InteropServices;
using MiraTo;
using MiraTo.Imaging;
using MiraTo.Win32;

namespace MiraTo.Imaging {
    /// <summary>
    /// FrnData依存データクラス
    /// </summary>
    public class FrnDependentData : IFormatDependentData, IDisposable {

        #region 定数

        /// <summary>
        /// The Name field uses twice this value as its byte size: 100 * 2 = 200 bytes.
        /// </summary>
        private const int VsiCalibrationNameLength = 100;

        /// <summary>
        /// The global calibration name uses 100 * 2 = 200 bytes.
        /// </summary>
        private const int VsiGCalibrationNameLength = 100;

        /// <summary>
        /// The global calibration unit uses 41 * 2 = 82 bytes.
        /// </summary>
        private const int VsiGCalibrationUnitLength = 41;

        /// <summary>
        /// The size of the OptionSpacings array in VsiFrnGrid: 50 doubles, or 400 bytes, in the
        /// native layout.
        /// </summary>
        public const int VsiFrnGridOptionSpacingMaxLength = 50;

        /// <summary>
        /// Equals the SizeConst of SoftwareID, which is 4 bytes.
        /// </summary>
        private const int FrnSoftwareIDBufLength = 4;

        #endregion


        #region インスタンス変数、破棄処理

        /// <summary>
        /// Managed copy of the native data block. Its field layout must match the native structure
        /// byte for byte, so Dispose and the Extract methods work on this field directly rather
        /// than on a copy.
        /// </summary>
        internal VsiFrnDependentData fdd;

        /// <summary>
        /// このクラスが使用しているアンマネージド領域のメモリ開放処理のための DllImport です。
        /// </summary>
        /// <param name="pList">解放するFRN依存データのアンマネージド領域の場所。</param>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe private static extern void VsiReleaseFrnMeasurementFigureData(VsiFrnMeasureDataList* pList);

        /// <summary>
        /// このクラスが使用しているアンマネージド領域のメモリ開放処理のための DllImport です。
        /// </summary>
        /// <param name="pResult">解放する円分離図形データのアンマネージド領域の場所。</param>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        unsafe private static extern void VsiRelaseSeparateCircularFigureResult(VsiSeparateCircularFigureResult* pResult);

        /// <summary>
        /// FrnDependentData クラスの新しいインスタンスを初期化します。
        /// </summary>
        public FrnDependentData() {
        }

        /// <summary>
        /// このクラスが保持しているアンマネージド領域のメモリを開放します。
        /// </summary>
        public void Dispose() {
            // VSI_API により生成したメモリは、必ずVSI_APIのDispose処理で開放する
            VSImaginDLL.VsiFreeImageData(fdd.BinImage);
            VSImaginDLL.VsiFreeImageData(fdd.FFTImage);
            // NumberImage has no Extract method, so its ownership always stays here and it is
            // always freed by this call.
            VSImaginDLL.VsiFreeImageData(fdd.NumberImage);
            // If ExtractFigureImage has already run, this field is zero and the image now belongs
            // to the returned MaskImage.
            VSImaginDLL.VsiFreeImageData(fdd.FigureImage);

            // The unsafe block is needed to take raw pointers to the nested structs for the two
            // release calls.
            unsafe {
                // fdd is a struct field inside a class instance, and the garbage collector can
                // move that instance. fixed pins it so the address handed to native code stays
                // valid for the whole call.
                fixed (VsiFrnMeasureDataList* p = &fdd.MeasureDataList) {
                    // Receives the address of the field inside fdd, not a copy. The native release
                    // therefore acts on the list this instance actually holds.
                    VsiReleaseFrnMeasurementFigureData(p);
                }
                // Pinned for the same reason as the measure data list above: the native call needs
                // a stable address of the field inside fdd.
                fixed (VsiSeparateCircularFigureResult* p = &fdd.SeparatedFigures) {
                    VsiRelaseSeparateCircularFigureResult(p);
                }
            }
            // The released pointers are cleared, so a second Dispose frees nothing again.
            fdd.BinImage = fdd.FFTImage = fdd.NumberImage = fdd.FigureImage = IntPtr.Zero;
            fdd.MeasureDataList = new VsiFrnMeasureDataList();
            fdd.SeparatedFigures = new VsiSeparateCircularFigureResult();
        }

        #endregion


        #region プロパティ


        /// <summary>
        /// キャリブレーション情報を取得または設定します。
        /// </summary>
        public VsiFrnCalibration Calibration {
            // Returns a copy of the struct. Changing fields on the returned value does not change
            // fdd; assign it back through the setter. Array fields such as Name are references,
            // though, so changing their elements does affect the stored data.
            get {
                return fdd.Calibration;
            }
            set {
                // Replaces the whole struct. The Name array must keep exactly
                // VsiCalibrationNameLength * 2 elements, or marshalling of the fixed-size field
                // fails or truncates.
                fdd.Calibration = value;
            }
        }

        /// <summary>
        /// グローバルキャリブレーション情報を取得または設定します。
        /// </summary>
        public VsiFrnGCalibration GCalibration {
            // Returns a copy of the struct. Assign it back to apply changes to scalar fields.
            get {
                return fdd.GCalibration;
            }
            set {
                // Name and Unit must keep their fixed sizes of 200 and 82 elements for
                // marshalling.
                fdd.GCalibration = value;
            }
        }

        /// <summary>
        /// 原点情報を取得または設定します。
        /// </summary>
        public VsiFrnOriginSetting OriginSetting {
            // Returns a copy of the struct. Assign it back to apply changes.
            get {
                return fdd.OriginSetting;
            }
            set {
                // Replaces the whole origin setting held in fdd.
                fdd.OriginSetting = value;
            }
        }

        #endregion


        #region 画像取得メソッド


        /// <summary>
        /// 2値化画像を作成して、所有権は呼び出し元に渡します。
        /// 所有権を渡したFRN依存データの2値化画像へのアクセスは無効になります。
        /// </summary>
        /// <returns>作成された2値化画像。</returns>
        public MaskImage ExtractBinImage() {
            // Returns null both when the file held no binary image and when it was already
            // extracted. A second call therefore returns null.
            if (fdd.BinImage == IntPtr.Zero) {
                return null;
            }
            // From here on, the MaskImage owns the native image.
            var ret = new MaskImage(fdd.BinImage);
            fdd.BinImage = IntPtr.Zero; // メモリは返した側に勝手に移動した、BinImage は無効になる
            return ret;
        }

        /// <summary>
        /// 図形画像を作成して、所有権は呼び出し元に渡します。
        /// 所有権を渡したFRN依存データの図形画像へのアクセスは無効になります。
        /// </summary>
        /// <returns>作成された作成した図形画像。</returns>
        public MaskImage ExtractFigureImage() {
            // Returns null both when the file held no figure image and when it was already
            // extracted.
            if (fdd.FigureImage == IntPtr.Zero) {
                return null;
            }
            // From here on, the MaskImage owns the native image.
            var ret = new MaskImage(fdd.FigureImage);
            // Zeroing the field keeps the image from being released a second time through this
            // instance.
            fdd.FigureImage = IntPtr.Zero; // メモリは返した側に勝手に移動した、FigureImage は無効になる
            return ret;
        }



        #endregion


        #region FRN依存データ構造体


        /// <summary>
        /// FRN依存データ。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal unsafe struct VsiFrnDependentData {
            /// <summary>
            /// Fields are sequential with Pack = 1. Reordering, inserting or resizing any field
            /// shifts every later offset, and the native side then reads the wrong bytes.
            /// </summary>
            public uint FileVersion;
            /// <summary>
            /// SizeConst is 4, the same value as FrnSoftwareIDBufLength. The two numbers must stay
            /// equal for the layout to match.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] SoftwareID; // 固定の情報であり、インスタンスが不要なので byte で妥協していた

            public VsiFrnCalibration Calibration;
            public VsiFrnGCalibration GCalibration;
            public VsiFrnOriginSetting OriginSetting;
            public VsiFrnGrid Grid;
            public VsiFrnScale Scale;
            public VsiFrnStageInfo StageInfo;
            public VsiFrnRoi Roi;
            public VsiFrnThreshold Threshold;
            public VsiFrnDispRange DispRange;
            public VsiFrnFFT FFT;
            public VsiFrnExistMaxVal ExistMaxVal;
            public VsiFrnHeight Height;
            /// <summary>
            /// The list and the entries behind Datas are released in Dispose by
            /// VsiReleaseFrnMeasurementFigureData.
            /// </summary>
            public VsiFrnMeasureDataList MeasureDataList;
            /// <summary>
            /// Ownership of this pointer moves to the caller through ExtractBinImage, which then
            /// sets the field to zero.
            /// </summary>
            public IntPtr BinImage;
            public IntPtr FFTImage;
            /// <summary>
            /// A bool field in a marshalled struct takes the default Win32 BOOL form, which is 4
            /// bytes rather than 1. Changing its type changes the offset of every field after it.
            /// </summary>
            public bool DispWork;
            /// <summary>
            /// Private but still required. It reserves the pointer-sized slot between DispWork and
            /// DispBinary so the later fields keep their offsets.
            /// </summary>
            private IntPtr WorkImage;
            public int DispBinary;
            public int DispNumber;
            public int DispFigure;
            public int DispMesfigure;
            public IntPtr NumberImage;
            /// <summary>
            /// Ownership of this pointer moves to the caller through ExtractFigureImage, which then
            /// sets the field to zero.
            /// </summary>
            public IntPtr FigureImage;
            /// <summary>
            /// Native memory held here is released in Dispose by
            /// VsiRelaseSeparateCircularFigureResult.
            /// </summary>
            public VsiSeparateCircularFigureResult SeparatedFigures;
        }




        /// <summary>
        /// FRNのキャリブレーション情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnCalibration {
            /// <summary>
            /// X軸方向のキャリブレーション情報。
            /// </summary>
            public VsiSimpleCalibration X;

            /// <summary>
            /// Y軸方向のキャリブレーション情報。
            /// </summary>
            public VsiSimpleCalibration Y;

            /// <summary>
            /// キャリブレーションの名称。<br/>
            /// <c>MarshalAs</c> 属性によるサイズは<c>VsiCalibrationNameLength</c>の2倍です。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = VsiCalibrationNameLength * 2)]
            public byte[] Name;
        }


        /// <summary>
        /// FRNグリッド形状。
        /// </summary>
        public enum VsiFrnGridStyles {
            /// <summary>
            /// 通常の格子。
            /// </summary>
            Normal = 0,

            /// <summary>
            /// 1点まとめ。暫定機能です。
            /// </summary>
            Point,

            /// <summary>
            /// 同心円。
            /// </summary>
            ConcentricCircle
        }

        /// <summary>
        /// FRNグリッド位置。
        /// </summary>
        public enum VsiFrnGridPositions {
            /// <summary>
            /// 中央が基点です。
            /// </summary>
            Center,

            /// <summary>
            /// 左上が基点です。
            /// </summary>
            LeftTop,

            /// <summary>
            /// 原点が基点です。
            /// </summary>
            Origin,

            /// <summary>
            /// 自由に配置する暫定機能です。
            /// </summary>
            Free
        }

        /// <summary>
        /// グリッドの情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnGrid {
            /// <summary>
            /// グリッドの形状。
            /// </summary>
            public VsiFrnGridStyles GridStyle;

            /// <summary>
            /// グリッドの線色。
            /// </summary>
            public COLORREF Color;

            /// <summary>
            /// グリッドの線幅。
            /// </summary>
            public int Width;

            /// <summary>
            /// グリッドの位置。
            /// </summary>
            public VsiFrnGridPositions Position;

            /// <summary>
            /// 基点の位置。
            /// </summary>
            public VsPoint Point;

            /// <summary>
            /// 間隔。
            /// </summary>
            public double Spacing;

            /// <summary>
            /// 間隔の候補リストの使用数です。
            /// このメンバはシステムによって使用されるため、アプリケーションでは変更しないでください。
            /// </summary>
            public int UsedOptionSpacings;

            /// <summary>
            /// 間隔の候補リストの配列長です。
            /// このメンバはシステムによって使用されるため、アプリケーションでは変更しないでください。
            /// </summary>
            public int OptionSpacingsLength;

            /// <summary>
            /// 間隔の候補リストです。
            /// このメンバはシステムによって使用されるため、アプリケーションでは変更しないでください。<br/>
            /// <c>MarshalAs</c> 属性によるサイズは<c>VsiFrnGridOptionSpacingMaxLength</c>です。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = VsiFrnGridOptionSpacingMaxLength)]
            public double[] OptionSpacings;
        }


        /// <summary>
        /// FRNグローバルキャリブレーション情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnGCalibration {
            /// <summary>
            /// キャリブレーション情報。
            /// </summary>
            public VsiCalibration Calibration;

            /// <summary>
            /// キャリブレーションの名称。<br/>
            /// <c>MarshalAs</c>属性によるサイズは<c>VsiGCalibrationNameLength</c>の2倍です。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = VsiGCalibrationNameLength * 2)]
            public byte[] Name;

            /// <summary>
            /// キャリブレーションの単位。<br/>
            /// <c>MarshalAs</c>属性によるサイズは<c>VsiGCalibrationUnitLength</c>の2倍です。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = VsiGCalibrationUnitLength * 2)]
            public byte[] Unit;
        }


        /// <summary>
        /// FRNスケール位置。
        /// </summary>
        private enum VsiFrnScaleLengthTextPosition {
            /// <summary>
            /// 不明。
            /// </summary>
            Unknown = -1,

            /// <summary>
            /// 上。
            /// </summary>
            Above,

            /// <summary>
            /// 下。
            /// </summary>
            Below,
        }

        /// <summary>
        /// FRNスケール情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnScale {
            /// <summary>
            /// レンズ表示。
            /// </summary>
            public int IsVisibleLens;

            /// <summary>
            /// H-VIEW表示。
            /// </summary>
            public int IsVisibleHView;

            /// <summary>
            /// 解像度表示。
            /// </summary>
            public int IsVisibleResolution;

            /// <summary>
            /// スケール位置。
            /// </summary>
            public VsPoint Location;

            /// <summary>
            /// スケール長。
            /// </summary>
            public double Length;

            /// <summary>
            /// 線幅。
            /// </summary>
            public int Width;

            /// <summary>
            /// 線色。
            /// </summary>
            public COLORREF Color;

            /// <summary>
            /// サブライン長。
            /// </summary>
            public int SubLineLength;

            /// <summary>
            /// 表示させるX軸長文字列の表示位置の横方向の移動量。
            /// </summary>
            public int XOffset;

            /// <summary>
            /// 表示させるY軸長文字列の表示位置の縦方向の移動量。
            /// </summary>
            public int YOffset;

            /// <summary>
            /// タグ0とタグ1に対するスケールの明示箇所の比率(X軸)。
            /// </summary>
            public double XLocationRatio;

            /// <summary>
            /// タグ0とタグ1に対するスケールの明示箇所の比率(Y軸)。
            /// </summary>
            public double YLocationRatio;

            /// <summary>
            /// 長さの表示文字の小数点以下の表示桁数。
            /// </summary>
            public int Decimal;

            /// <summary>
            /// 表示文字の設定。<br/>
            /// 計測器のスケールのプロパティの文字に関する設定の情報が格納されます。
            /// </summary>
            public FileIOFrn.VsiFrnDrawingTextProperty TextProperty;

            /// <summary>
            /// スケールの長さ文字の位置の状態。
            /// </summary>
            private VsiFrnScaleLengthTextPosition LengthTextPosition;

            /// <summary>
            /// 表示の有無。
            /// </summary>
            public int IsVisible;
        }


        /// <summary>
        /// FRNステージ情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnStageInfo {
            /// <summary>
            /// バージョン。
            /// </summary>
            private uint Size;

            /// <summary>
            /// ステージ位置。
            /// </summary>
            private VsPointD Location;

            /// <summary>
            /// 原点位置。
            /// </summary>
            private VsPointD Offset;

            /// <summary>
            /// ステージ回転角。
            /// </summary>
            private double Angle;
            /// <summary>
            /// Private fields are still part of the marshalled layout. They keep the struct size
            /// and field order equal to the native definition.
            /// </summary>
            private VsPointD Correct1;
            private VsPointD Correct2;
            private VsPointD CorrectStagePos1;
            private VsPointD CorrectStagePos2;
        }


        /// <summary>
        /// FRNROI情報の種類。
        /// </summary>
        public enum VsiFrnRoiTypes {
            /// <summary>
            /// なし。
            /// </summary>
            None,

            /// <summary>
            /// 矩形。
            /// </summary>
            Rectangle,

            /// <summary>
            /// 楕円。
            /// </summary>
            Ellipse,

            /// <summary>
            /// 線分。
            /// </summary>
            Segment,

            /// <summary>
            /// 横方向。
            /// </summary>
            Horizontal,

            /// <summary>
            /// 縦方向。
            /// </summary>
            Vertical,

            /// <summary>
            /// 多角形。
            /// </summary>
            Polygon,

            /// <summary>
            /// 自由曲線。
            /// </summary>
            Free
        }

        /// <summary>
        /// FRN二値化情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnThreshold {
            /// <summary>
            /// 明度範囲。
            /// </summary>
            public VsRange Threshold;
        }

        /// <summary>
        /// FRN表示範囲情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnDispRange {
            /// <summary>
            /// 明度範囲。
            /// </summary>
            public VsRange Range;
        }


        /// <summary>
        /// FRNのFFTの情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnFFT {
            /// <summary>
            /// FFT画像のピクセル形式。
            /// </summary>
            public VsiPixelFormat PixelFormat;

            /// <summary>
            /// FFT画像の幅[px]。
            /// </summary>
            public int Width;

            /// <summary>
            /// FFT画像の高さ[px]。
            /// </summary>
            public int Height;
        }

        /// <summary>
        /// FRN最大値表示情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnExistMaxVal {
            /// <summary>
            /// 最大値の表示フラグ。
            /// </summary>
            public uint ExistMaxVal;
        }

        /// <summary>
        /// FRN高さ情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnHeight {
            /// <summary>
            /// 高さ。
            /// </summary>
            public double Height;
        }


        #region 確認対象


        /// <summary>
        /// 計測データの種類。
        /// </summary>
        public enum VsiFrnMeasureDataTypes {
            // 0~99：図形
            VsiFrnMeasureDataSegment = 0,
            /// <summary>
            /// Values are implicit and count up from 0, so this member is 1 and
            /// VsiFrnMeasureDataAutoSelectRegion is 17. Inserting a member in the middle renumbers
            /// every later one, and the numbers stored in Type no longer match.
            /// </summary>
            VsiFrnMeasureDataParallelSegment,
            VsiFrnMeasureDataVerticalBaseLine,
            VsiFrnMeasureDataVerticalSegment,
            VsiFrnMeasureDataPolyline,
            VsiFrnMeasureDataIntervalLength,
            VsiFrnMeasureData2CircleCenterSegment,
            VsiFrnMeasureDataPoint,
            VsiFrnMeasureData3PointAngle,
            VsiFrnMeasureData4PointAngle,
            VsiFrnMeasureData2PointCircle,
            VsiFrnMeasureDataApproxCircle,
            VsiFrnMeasureDataRectangle,
            VsiFrnMeasureDataEllipse,
            VsiFrnMeasureDataPolygon,
            VsiFrnMeasureDataApproxLine,
            VsiFrnMeasureData3PointArc,
            VsiFrnMeasureDataAutoSelectRegion,

            // 100~199：計算図形
            VsiFrnMeasureDataIntersection1 = 100,    // Figure[2]、target Figure[2]
            VsiFrnMeasureDataIntersection2,          //  両方直線あるいは線分
            VsiFrnMeasureDataDistance,               // figure[4]、target Figure[2] 任意の二線分間距離
            VsiFrnMeasureDataMiddlePoint,            // Figure[2]、target Figure[2] 任意の二線分間の中点
            VsiFrnMeasureDataPerpendicularBisector,  // Figure[3]、target Figure[1] 任意の二線分を2等分する線分
            VsiFrnMeasureDataGravityDistance,        // figure[4]、target Figure[2] 任意の二線分間距離
            VsiFrnMeasureDataLinesAngle,             // figure[4]、target Figure[2],line 編集点
            VsiFrnMeasureData3PointCircle,           // figure[3]、target Figure[3]

            // 200~299：注釈
            VsiFrnMeasureDataRemarkText = 200,
            VsiFrnMeasureDataRemarkArrow,
        }


        /// <summary>
        /// FRNの2円中心間線分の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrn2CircleCenterSegmentMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:図形、1:型番、2:中央、3:開始位置、4:終了位置、5:割合}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6 * 2)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの2点円の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrn2PointCircleMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:図形、1:中心、2:円周点1、3:円周点2}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。
            /// {0:円周点1、1:円周点2}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの3点角度の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrn3PointAngleMeasureData {
            /// <summary>
            /// 図形のID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:頂点１、1:角頂点、2:頂点２}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの3点円弧の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrn3PointArcMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:図形、1:型番、2_0:中心、2_1:開始点、2_2:終了点、3:UpDown}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:開始点、1:終了点、2:中心点}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの3点円の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrn3PointCircleMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:3点円型図形、1:円周図形1、2:円周図形2、3:円周図形3}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] TargetFigureID;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの4点角度の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrn4PointAngleMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:線型図形、1:lineFigure[0]の線型図形、2:lineFigure[1]の線型図形、3~7:lineFigure[0]の4点角度要素図形、9~13:lineFigure[1]の4点角度要素図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6 * 2 - 1)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:lineFigure[0].始点、1:lineFigure[0].終点、2:lineFigure[1].始点、3:lineFigure[1].終点、4:editPoint、}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの近似円の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnApproxCircleMeasureData {
            /// <summary>
            /// 図形のID。
            /// これ以降の図形IDはPointFigureIDにある個数分枝番を加えて使用 {町番号、2:円図形ID、3:中心図形ID、20以上:ポイント図形ID（配列）}
            /// </summary>
            public int FigureID;
            /// <summary>
            /// These follow FigureID directly in the layout, with no array attribute, so each takes
            /// one int.
            /// </summary>
            public int CircleFigureID;
            public int CenterFigureID;

            /// <summary>
            /// ポイントの数 &lt; 16
            /// </summary>
            public int Count;

            /// <summary>
            /// ポイント図形のIDの配列
            /// </summary>
            public IntPtr PointFigureID;

            /// <summary>
            /// 入力時の点情報の配列
            /// </summary>
            public IntPtr InputPoints;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの近似線の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnApproxLineMeasureData {
            /// <summary>
            /// 図形のID。
            /// これ以降の図形IDはPointFigureIDにある個数分枝番を加えて使用 {町番号、2:直線図形ID、20以上:ポイント図形ID（配列）}
            /// </summary>
            public int FigureID;
            /// <summary>
            /// A single int placed directly after FigureID in the layout.
            /// </summary>
            public int LineFigureID;

            /// <summary>
            /// ポイントの数。<br/>
            /// 2 &lt;= Count &lt;= 255
            /// </summary>
            public int Count;

            /// <summary>
            /// ポイント図形のIDの配列
            /// </summary>
            public IntPtr PointFigureID;

            /// <summary>
            /// 入力時の点情報の配列
            /// </summary>
            public IntPtr InputPoints;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの自動領域選択の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnAutoSelectRegionMeasureData {
            /// <summary>
            /// 図形のID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] FigureID;

            /// <summary>
            /// 外周の多角形。
            /// </summary>
            public VsPolygonD Outer;

            /// <summary>
            /// 穴の数。
            /// </summary>
            public int HoleCount;

            /// <summary>
            /// 穴の配列。
            /// </summary>
            public IntPtr Holes;

            /// <summary>
            /// 重心。
            /// </summary>
            public VsPointD CenterOfGravity;

            /// <summary>
            /// 面積。
            /// </summary>
            public double Area;

            /// <summary>
            /// 周囲長の情報。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
            public int[] Peri;

            /// <summary>
            /// 幅。
            /// </summary>
            public int Width;

            /// <summary>
            /// 高さ。
            /// </summary>
            public int Height;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの点の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnPointMeasureData {
            /// <summary>
            /// 図形のID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。
            /// </summary>
            public VsPointD InputPoints;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの線分の情報。<br/>
        /// {0:図形、1:型番}
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnSegmentMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:線型図形、1:始点型図形、2:終了型図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:始点、1:終点}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの平行線分の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnParallelSegmentMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:平行線型図形、1:線型図形、2:線型上の図形position0型（行）、3:上記position1型（行）... 8:線型上の図形position5型（行）、　9:線型上の図形position0型（列）、10:上記position1型（列）... 14: 線型上の図形position5型（列）}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6 * 2 - 1)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:線型開始点 1:線型終了点 2:平行線分開始点、}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの垂直基準線の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnVerticalBaseLineMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:垂直基準線図形、1:線型図形、2:垂直基準線開始図形、3:垂直基準線終了図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:線型開始点、1:線型終了点}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 基準線の色。
            /// </summary>
            public COLORREF Color;

            /// <summary>
            /// 基準線の太さ。
            /// </summary>
            public int Width;
        }

        /// <summary>
        /// FRNの垂線の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnVerticalSegmentMeasureData {
            /// <summary>
            /// 図形のID。
            /// {0:垂線図形、1:垂線開始図形、2:垂線終了図形、3:垂線与点図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// baseLine.InputPoints{0:始点、1:終点}
            /// </summary>
            public int BaseLineID;

            /// <summary>
            /// 垂線与点の入力点情報
            /// </summary>
            public VsPointD InputPoint;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNのポリラインの情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnPolylineMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// これ以降の図形IDはPointFigureIDにある個数分枝番を加えて使用 {0:ポリライン図形、1:線型図形群の開始ID、2:ポイント図形群の開始ID}
            /// </summary>
            public int FigureID;

            /// <summary>
            /// 線型図形群の一覧
            /// </summary>
            public int Count;

            /// <summary>
            /// 線型図形のIDの配列
            /// </summary>
            public IntPtr SegmentFigureID;

            /// <summary>
            /// ポイント図形のIDの配列
            /// </summary>
            public IntPtr PointFigureID;

            /// <summary>
            /// 入力時の点情報の配列
            /// </summary>
            public IntPtr Points;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの長さ間の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnIntervalLengthMeasureData {
            /// <summary>
            /// 図形のID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;
            /// <summary>
            /// 入力時の点情報。<br/>
            /// 0:始点、1:終点}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 関連図形のID。<br/>
            /// 0:始点図形、1:終点図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] RelatedFigureID;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの矩形の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnRectangleMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:矩形図形、1:線型0図形、2:線型1図形、3:線型2図形、4:線型3図形、5:垂線端点0開始図形、6:垂線端点0終了図形、7:垂線端点1開始図形、8:垂線端点1終了図形、9:垂線端点2開始図形、10:垂線端点2終了図形、11:垂線端点3開始図形、12:垂線端点3終了図形、13:線開始図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 14)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:開始点、1:終了点}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの楕円の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnEllipseMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {0:線型図形、1:線分アシスト形状図形、2:線分図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] FigureID;

            /// <summary>
            /// 入力時の点情報。<br/>
            /// {0:線型開始点、1:線型終了点}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public VsPointD[] InputPoints;

            /// <summary>
            /// 原点からの座標。<br/>
            /// }
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの多角形の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnPolygonMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// これ以降の図形IDはpointFigureIDにある個数分枝番を加えて使用 {0:多角形図形、1:線型図形群の開始ID、2:ポイント図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100)]
            public int[] FigureID;

            /// <summary>
            /// 線型図形群の数
            /// </summary>
            public int Count;

            /// <summary>
            /// 線型図形のIDの配列
            /// </summary>
            public IntPtr SegmentFigureID;

            /// <summary>
            /// ポイント図形のIDの配列
            /// </summary>
            public IntPtr PointFigureID;

            /// <summary>
            /// 入力時の点情報の配列
            /// </summary>
            public IntPtr Points;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        // ここから計算図形

        /// <summary>
        /// FRNの二直線の交点の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnIntersection1MeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {計算
            /// 0:VsiFrnMeasureDataIntersection1型図形
            /// 1:交点型図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。<br/>
            /// {対象
            /// 0:1線目
            /// 1:2線目}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] TargetFigureID;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの任意の二線分の交点の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnIntersection2MeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {計算
            /// 0:VsiFrnMeasureDataIntersection2型図形
            /// 1:交点型図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。<br/>
            /// {対象
            /// 0:1線目
            /// 1:2線目}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] TargetFigureID;

            /// <summary>
            /// 最初の座標点のフラグ。<br/>
            /// }
            /// </summary>
            public bool IsFirstPoint;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの距離の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnDistanceMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {計算
            /// 0:VsiFrnMeasureDataDistance型図形
            /// 1:始点図形
            /// 2:終了俵図形
            /// 3:VsPrnMeasurementDataTextProperty
            /// }
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。<br/>
            /// {対象
            /// 0:1線目
            /// 1:2線目}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] TargetFigureID;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの中央座標の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnMiddlePointMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {計算
            /// 0:MiddlePoint型図形
            /// 1:中点型の図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。<br/>
            /// {対象
            /// 0:1線目
            /// 1:2線目}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] TargetFigureID;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの垂直二等分線の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnPerpendicularBisectorMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {計算
            /// 0:垂直二等分線図形
            /// 1:始点図形
            /// 2:終了図形}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。<br/>
            /// }
            /// </summary>
            public int TargetFigureID;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの重心間距離の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnGravityDistanceMeasureData {
            /// <summary>
            /// vsiFrnMeasureDataGravityDistance型図形、TargetFigureIDの開始点図形、TargetFigureIDの終了点図形、描画時情報
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] TargetFigureID;

            /// <summary>
            /// 原点からの座標。
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }

        /// <summary>
        /// FRNの図形間の角度の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnLinesAngleMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {目的の図形の種類、編集位置の点の図形、編集位置(0=Start,1=End、補助線0開始、補助線0終了、補助線1開始、補助線1終了)}
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public int[] FigureID;

            /// <summary>
            /// 対象図形のID。<br/>
            /// {対象1、対象2(0は線分、それ以外は円})
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public int[] TargetFigureID;

            /// <summary>
            /// 編集時の編集位置の新座標。<br/>
            /// }
            /// </summary>
            public VsPointD EditPoint;

            /// <summary>
            /// 原点からの座標。<br/>
            /// </summary>
            public VsOffset Offset;

            /// <summary>
            /// 描画時情報。<br/>
            /// }
            /// </summary>
            public VsiFrnMeasurementDataDrawingProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの図形の描画時プロパティ。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnDrawingFigureProperty {
            /// <summary>
            /// 図形線の色。
            /// </summary>
            public COLORREF LineColor;

            /// <summary>
            /// 補助線色。
            /// </summary>
            public COLORREF SupplementaryLineColor;

            /// <summary>
            /// 図形全体の線幅。
            /// </summary>
            public int LineWidth;

            /// <summary>
            /// 線分者位置の始点位置。
            /// </summary>
            public VsiLineEdgeStyles StartPointEdgeStyle;

            /// <summary>
            /// 線分者位置の終点位置。
            /// </summary>
            public VsiLineEdgeStyles EndPointEdgeStyle;
        }

        /// <summary>
        /// FRNの計測データ描画時情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnDrawingMeasurementDataTextProperty {
            /// <summary>
            /// 表示アイテム。
            /// </summary>
            public uint DisplayItems;

            /// <summary>
            /// 表示文字情報。
            /// </summary>
            public FileIOFrn.VsiFrnDrawingTextProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの計測データ。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnMeasurementDataDrawingProperty {
            /// <summary>
            /// 図形の描画時プロパティ。
            /// </summary>
            public VsiFrnDrawingFigureProperty DrawingFigureProperty;

            /// <summary>
            /// 計測データの描画時プロパティ。
            /// </summary>
            public VsiFrnDrawingMeasurementDataTextProperty DrawingTextProperty;
        }


        /// <summary>
        /// FRNの注釈テキストの情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnRemarkTextMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {計算、図形、注釈型}
            /// </summary>
            public int FigureID;

            /// <summary>
            /// TextLength describes the native buffer that Text points to. The struct holds only
            /// the pointer, not the text itself.
            /// </summary>
            public uint TextLength;
            public IntPtr Text;

            /// <summary>
            /// 注釈テキスト位置。
            /// </summary>
            public VsPointD Location;

            /// <summary>
            /// 描画時情報。
            /// </summary>
            public FileIOFrn.VsiFrnDrawingTextProperty DrawingProperty;
        }


        /// <summary>
        /// FRNの注釈矢印の情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnRemarkArrowMeasureData {
            /// <summary>
            /// 図形のID。<br/>
            /// {図形、200固定}
            /// </summary>
            public int FigureID;

            /// <summary>
            /// 矢印の線分。
            /// </summary>
            public VsSegmentD Segment;

            /// <summary>
            /// 矢印の色。
            /// </summary>
            public COLORREF Color;

            /// <summary>
            /// 矢印の太さ。
            /// </summary>
            public int Width;
        }

        /// <summary>
        /// FRNの計測データ。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnMeasureData {
            /// <summary>
            /// 計測データの種類。
            /// </summary>
            public VsiFrnMeasureDataTypes Type;

            /// <summary>
            /// 計測データ本体のポインタ。<br/>
            /// }
            /// </summary>
            public IntPtr Data;
        }

        /// <summary>
        /// FRNの計測データセット。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnMeasureDataList {
            /// <summary>
            /// Count is the number of VsiFrnMeasureData entries at Datas. Each entry's Type selects
            /// which *MeasureData struct its Data pointer refers to.
            /// </summary>
            public int Count;
            public IntPtr Datas;
        }


        /// <summary>
        /// 分離された円の描画情報。
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        unsafe internal struct VsiSeparateCircularFigureResult {
            /// <summary>
            /// 図形の数。
            /// </summary>
            public int Count;

            /// <summary>
            /// 図形の配列。
            /// </summary>
            public IntPtr Figures;
        }


        // ここからROI

        /// <summary>
        /// FRNのROI情報。<br/>
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsiFrnRoi {

            /// <summary>
            /// ROIの種類。<br/>
            /// }
            /// </summary>
            private VsiFrnRoiTypes Type;

            /// <summary>
            /// リバースフラグ。<br/>
            /// 1:リバースする 0:リバースしない
            /// </summary>
            private int IsReverse;

            /// <summary>
            /// ROIそのもののポインタ。<br/>
            /// }
            /// </summary>
            private IntPtr Roi;
        }
        #endregion

        #endregion

    }
}
