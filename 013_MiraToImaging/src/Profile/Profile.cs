/*
 * Owns one native profile struct, made of a pointer to a natively allocated buffer of doubles plus
 * length, calibration and extremes, and wraps the native library's calls on it. Construction
 * zeroes the struct; Copy and Clone allocate or reuse the buffer; the filters and Measure methods
 * pass its address or data pointer to native code; and Dispose frees the buffer and zeroes the
 * struct again. Every native call takes the struct's address inside fixed, because the struct
 * lives in a movable managed object. Min and Max are writable only inside the assembly, which the
 * filters use to store extremes returned by native calls.
 */
using System;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Profile
{
    /// <summary>
    /// プロファイルを表すクラスです。
    /// </summary>
    public partial class Profile : IDisposable, ICloneable
    {
        /// <summary>
        /// Pack = 1 fixes the byte layout shared with the native library; within this class Data is
        /// allocated with VsiAllocProfile and released with VsiFreeProfile.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiProfile
        {
            /// <summary>
            /// GetProfile and Reverse read Data as a contiguous array of Length doubles; Reverse
            /// swaps entry q with Length-1-q for q below Length/2, so Length 5 swaps 0 with 4 and 1
            /// with 3 and leaves 2 in place.
            /// </summary>
            public IntPtr Data;							// プロファイルの起点から終点までの高さが記録されたデータ
            /// <summary>
            /// Dispose frees only when Length is positive and Data is non-null, then zeroes the
            /// whole struct, so a second Dispose does nothing; that zeroing also clears
            /// Calibration.
            /// </summary>
            public Int32 Length;						// プロファイルのデータ長
            /// <summary>
            /// The default constructor sets this to coefficient 1.0 in Um, while the Double[]
            /// constructor passes 1 and Pixel.
            /// </summary>
            public VsiSimpleCalibration Calibration;	// キャリブレーション倍率（XY軸方向）
            public Double Min;							// プロファイルの最小値
            public Double Max;							// プロファイルの最大値
            public Int32 MinIndex;						// プロファイルの最小値ナンバー
            public Int32 MaxIndex;						// プロファイルの最大値ナンバー
        }
        /// <summary>
        /// Copy uses this pair whenever the destination length differs from the source: it frees
        /// the old buffer and allocates one of the source length, while equal lengths reuse the
        /// existing buffer.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiAllocProfile")]
        static extern unsafe void VsiAllocProfile(VsiProfile* pProfile, Int32 length);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiFreeProfile")]
        static extern unsafe void VsiFreeProfile(VsiProfile* pProfile);
        /// <summary>
        /// VsiCopyProfile takes the destination first; Copy calls it with both start indexes 0 and
        /// the source length, so the whole buffer is overwritten. A fresh Profile has Length 0, so
        /// Clone of any non-empty source goes through the free-and-allocate path first.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiCopyProfile")]
        static extern unsafe void VsiCopyProfile(VsiProfile* dest, VsiProfile* src, Int32 destIndex, Int32 srcIndex, Int32 length);
        /// <summary>
        /// The VsiSet imports below take a managed double array, a section struct, or an Int32
        /// section array, each with calibration values or a calibration unit.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiSetProfile")]
        static extern unsafe void VsiSetProfile(VsiProfile* pProfile, Double[] data, Int32 length, VsiSimpleCalibration* pCalibration);
		[DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiSetProfileFromSection")] 
		static extern unsafe void VsiSetProfileFromSection(VsiProfile* pProfile, ref VsiSection._VsiSection pSection, Double xClb, Double yClb, VsiCalibrationUnit unit, Double[] gClbTable);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiSetProfileFromSectionArray")]
        static extern unsafe void VsiSetProfileFromSectionArray(VsiProfile* pProfile, Int32[] pSection, Int32 numOfSectionData, Double clb, VsiCalibrationUnit unit, Double[] gClbTable);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiOffsetProfileAverage")]
        static extern unsafe void VsiOffsetProfileAverage(VsiProfile* pProfile);
        /// <summary>
        /// The three Measure overloads differ only in the result struct type; each pins the profile
        /// and the result object's struct together so the native call receives both addresses.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiMeasureProfileRoughness")]
        static extern unsafe void VsiMeasureProfileRoughness(VsiProfile* pProfile, Double cutoff, RoughnessMeasurementResult.VsiRoughnessMeasurementResult* pResult);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiMeasureProfileRoughness2")]
        static extern unsafe void VsiMeasureProfileRoughness2(VsiProfile* pProfile, Double cutoff, RoughnessMeasurementResult2.VsiRoughnessMeasurementResult2* pResult);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiMeasureProfileRoughness3")]
        static extern unsafe void VsiMeasureProfileRoughness3(VsiProfile* pProfile, Double dCutoff, RoughnessMeasurementResult3.VsiRoughnessMeasurementResult3* pResult);
        /// <summary>
        /// RPc comes back through an out parameter, whereas the RHSC import returns its value
        /// directly; MeasureRPc starts ret at 0 before the call.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiMeasureProfileRoughnessRPc")]
        static extern unsafe void VsiMeasureProfileRoughnessRPc(VsiProfile* pProfile, Int32 deadZone, out Int32 rpc);
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiMeasureProfileRoughnessRHSC")]
        static extern unsafe Int32 VsiMeasureProfileRoughnessRHSC(VsiProfile* pProfile, Int32 cutLevel);
        /// <summary>
        /// CalcBearingAreaCurve pins both this profile and the BearingAreaCurve's struct, so the
        /// native call receives both addresses.
        /// </summary>
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall, EntryPoint = "VsiCalcBearingAreaCurve")]
        static extern unsafe void VsiCalcBearingAreaCurve(VsiProfile* pProfile, BearingAreaCurve.VsiBearingAreaCurve* pBac);

        /// <summary>
        /// Each instance has exactly one native struct, which the rest of the class reads or
        /// writes; Data is its only part that refers to memory outside the object.
        /// </summary>
        internal VsiProfile profile;
        /// <summary>
        /// Profileクラスの新しいインスタンスを初期化します。
        /// </summary>
        public unsafe Profile() { fixed(VsiProfile* p = &this.profile) Kernel32.ZeroMemory(p, (UInt32)sizeof(VsiProfile)); this.profile.Calibration.Coefficient = 1.0; this.profile.Calibration.Unit = VsiCalibrationUnit.Um; }
        /// <summary>
        /// Profileクラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="data">起点から終点までの高さが記録された配列</param>
        public Profile(Double[] data) : this(data, 1d, VsiCalibrationUnit.Pixel) { }
        /// <summary>
        /// 現在のProfileクラスのインスタンスによって使用されているリソースを解放します。
        /// </summary>
        public unsafe void Dispose() { fixed (VsiProfile* p = &this.profile) if (0 < p->Length && p->Data != IntPtr.Zero) { VsiFreeProfile(p); Kernel32.ZeroMemory(p, (UInt32)sizeof(VsiProfile)); } }
        /// <summary>
        /// 現在のインスタンスと等しいインスタンスを作成します。
        /// </summary>
        /// <returns>現在のインスタンスと等しいインスタンス</returns>
        public object Clone() { Profile p = new Profile(); p.Copy(this); return p; }
        /// <summary>
        /// プロファイルのデータ長を取得します。
        /// </summary>
        public int Length { get { return this.profile.Length; } }
        /// <summary>
        /// キャリブレーション倍率（XY軸方向）を取得します。
        /// </summary>
        public VsiSimpleCalibration Calibration { get { return this.profile.Calibration; } }
        /// <summary>
        /// プロファイルの最小値を取得または設定します。
        /// </summary>
        public double Min { get { return this.profile.Min; } internal set { this.profile.Min = value; } }
        /// <summary>
        /// プロファイルの最大値を取得または設定します。
        /// </summary>
        public double Max { get { return this.profile.Max; } internal set { this.profile.Max = value; } }
        /// <summary>
        /// プロファイルの最小値ナンバーを取得します。
        /// </summary>
        public int MinIndex { get { return this.profile.MinIndex; } }
        /// <summary>
        /// プロファイルの最大値ナンバーを取得します。
        /// </summary>
        public int MaxIndex { get { return this.profile.MaxIndex; } }
        /// <summary>
        /// Returns the sample at index by pointer arithmetic on Data, or Double.MinValue when index
        /// is negative, at or beyond Length, or Data is null. With Length 5, index 4 reads the last
        /// double and index 5 yields Double.MinValue, which a caller cannot tell apart from stored
        /// data of that value.
        /// </summary>
        public unsafe Double GetProfile(Int32 index) { Double ret = Double.MinValue; fixed (VsiProfile* p = &this.profile) if (0 <= index && index < p->Length && p->Data != IntPtr.Zero) { ret = *((Double*)(IntPtr)p->Data + index); } return ret; }
        /// <summary>
        /// Hands the struct's address to the native average-offset call; no managed field is
        /// updated afterwards.
        /// </summary>
        public unsafe void OffsetAverage() { fixed (VsiProfile* p = &this.profile) { Profile.VsiOffsetProfileAverage(p); } }
        /// <summary>
        /// プロファイルからデータをコピーします。
        /// </summary>
        /// <param name="prof">コピー元のプロファイル</param>
        public unsafe void Copy(Profile prof) { if (this.profile.Length != prof.profile.Length) { fixed (VsiProfile* dist = &this.profile) { VsiFreeProfile(dist); VsiAllocProfile(dist, prof.profile.Length); } } fixed (VsiProfile* p = &this.profile, q = &prof.profile) { VsiCopyProfile(p, q, 0, 0, prof.profile.Length); } }
        /// <summary>
        /// 粗さパラーメータを取得します（ISO）
        /// </summary>
        /// <param name="cutoff">カットオフ周波数</param>
        /// <param name="result">パラーメータ結果 (出力)</param>
        public unsafe void Measure(Double cutoff, RoughnessMeasurementResult result) { fixed (VsiProfile* p = &this.profile) fixed (RoughnessMeasurementResult.VsiRoughnessMeasurementResult* pR = &result.result) { Profile.VsiMeasureProfileRoughness(p, cutoff, pR); } }
        /// <summary>
        /// 粗さパラーメータを取得します（ISO16610）
        /// </summary>
        /// <param name="cutoff">カットオフ周波数</param>
        /// <param name="result">パラーメータ結果 (出力)</param>
        public unsafe void Measure(Double cutoff, RoughnessMeasurementResult2 result) { fixed (VsiProfile* p = &this.profile) fixed (RoughnessMeasurementResult2.VsiRoughnessMeasurementResult2* pR = &result.result) { Profile.VsiMeasureProfileRoughness2(p, cutoff, pR); } }
        /// <summary>
        /// 粗さパラーメータを取得します（ISO4287、ISO16610）
        /// </summary>
        /// <param name="cutoff">カットオフ周波数</param>
        /// <param name="result">パラーメータ結果 (出力)</param>
        public unsafe void Measure(Double cutoff, RoughnessMeasurementResult3 result) { fixed (VsiProfile* p = &this.profile) fixed (RoughnessMeasurementResult3.VsiRoughnessMeasurementResult3* pR = &result.result) { Profile.VsiMeasureProfileRoughness3(p, cutoff, pR); } }
        /// <summary>
        /// 粗さパラーメータRPcを取得します。
        /// </summary>
        /// <param name="deadZone">Rmrの相対位置を分割する不感帯</param>
        /// <returns>RPc</returns>
        public unsafe int MeasureRPc(int deadZone) { Int32 ret = 0; fixed (VsiProfile* p = &this.profile) { Profile.VsiMeasureProfileRoughnessRPc(p, deadZone, out ret); } return ret; }
        /// <summary>
        /// 粗さパラーメータRHSCを取得します。
        /// </summary>
        /// <param name="cutLevel">カットレベル</param>
        /// <returns>RHSC</returns>
        public unsafe int MeasureRHSC(int cutLevel) { fixed (VsiProfile* p = &this.profile) { return Profile.VsiMeasureProfileRoughnessRHSC(p, cutLevel); } }
        /// <summary>
        /// 起点と終点を反転させます。
        /// </summary>
        public unsafe void Reverse() { fixed (VsiProfile* p = &this.profile) { for (Int32 i = p->Length / 2, q = 0; q < i; q++) { Double w = *((Double*)(IntPtr)p->Data + q); *((Double*)(IntPtr)p->Data + q) = *((Double*)(IntPtr)p->Data + (p->Length - 1 - q)); *((Double*)(IntPtr)p->Data + (p->Length - 1 - q)) = w; } } }
        /// <summary>
        /// 負荷面積曲線を計算します。
        /// </summary>
        /// <param name="bac">負荷面積曲線</param>
        public unsafe void CalcBearingAreaCurve(BearingAreaCurve bac) { fixed (VsiProfile* p = &this.profile) fixed (BearingAreaCurve.VsiBearingAreaCurve* pBac = &bac.bac) { Profile.VsiCalcBearingAreaCurve(p, pBac); } }
    }
}
