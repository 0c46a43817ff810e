/*
 * Keeps the settings of a native circular-figure separation step in a 2-byte-packed struct of 16
 * Int32 fields, exposes them through properties, and stores them as a raw byte image of that
 * struct in a file. The struct begins with its version and size: the constructor marks it as
 * version 2, Save writes the bytes as they stand, and Load accepts files whose first Int32 is 2 or
 * 1, upgrading version-1 data to the current layout. A file with any other version leaves the
 * settings as they were. Boolean properties store 1 or 0, and any non-zero stored value reads as
 * true.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.SeparateCircularFigure
{
    /// <summary>
    /// 2値化処理の瑕疵部抽出の設定を扱うクラスです。
    /// </summary>
    public class WRSeparateCircularFigureParameter
    {
        /// <summary>
        /// Save always writes SEPCIRCLE_VERSION, so a version-1 file read by Load is stored as
        /// version 2 on its next Save.
        /// </summary>
        private const int SEPCIRCLE_VERSION_1 = 1;  // 既存のバージョン
        private const int SEPCIRCLE_VERSION = 2;    // 今後のバージョン

        /// <summary>
        /// All fields are Int32, so Pack = 2 adds no padding; this struct is 64 bytes, and
        /// SEPCIRCLE_PARAM_1 below, which lacks circle_brightness, is four bytes shorter.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        struct SEPCIRCLE_PARAM
        {
            public int version;         // 構造体バージョン
            public int size;            // 構造体サイズ
            public int disp_edge;       // Binarize.IMAGEBINARY の Threshold で指定しただけでは消えないところ(=ワーク外周部)を消す
            public int disp_center;     // 求めた境界位置をプレビュー上にマーキングする
            public int disp_figure;     // 円形図の線を表示
            public int avail_option;    // optionを有効にする
            public int avail_edge2;     // 輪郭強調処理２を行う

            public int edge_thres1;     // エッジ検出（Sobelフィルタ）時のしきい値
            public int edge_thres2;     // 輪郭強調処理２時の明るさを調整する
            public int filter_size;     // Sobelフィルタの強度

            public int rmin, rmax;      // 検出する半径の範囲
            public int center;          // 入力画像の中心位置からのズレの最大値

            public int del1;            // スムージングのパラメータ。rmax - rmin + 1以下の値
            public int del2;            // スムージングのパラメータ。
            public int del3;            // スムージングのパラメータ。

            public int option;          // Judge.sep_circle_init で、循環アルゴリズムの動作を切り替える

            /// <summary>
            /// top_interval has no property, so its value changes only through Load and is written
            /// back unchanged by Save.
            /// </summary>
            public int top_interval;    // 上面外周線をブロブ解析で検出するときのインターバル

            public int circle_brightness; // マーキング時の明るさを変える
        }
        /// <summary>
        /// Same field order as SEPCIRCLE_PARAM up to top_interval, which lets Load copy a version-1
        /// image over the front of the current struct byte for byte.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 2)]
        struct SEPCIRCLE_PARAM_1
        {
            public int version;         // 構造体バージョン
            public int size;            // 構造体サイズ
            public int disp_edge;       // Binarize.IMAGEBINARY の Threshold で指定しただけでは消えないところ(=ワーク外周部)を消す
            public int disp_center;     // 求めた境界位置をプレビュー上にマーキングする
            public int disp_figure;     // 円形図の線を表示
            public int avail_option;    // optionを有効にする
            public int avail_edge2;     // 輪郭強調処理２を行う

            public int edge_thres1;     // エッジ検出（Sobelフィルタ）時のしきい値
            public int edge_thres2;     // 輪郭同業処理２時の明るさを調整する
            public int filter_size;     // Sobelフィルタの強度

            public int rmin, rmax;      // 検出する半径の範囲
            public int center;          // 入力画像の中心位置からのズレの最大値

            public int del1;            // スムージングのパラメータ。rmax - rmin + 1以下の値
            public int del2;            // スムージングのパラメータ。
            public int del3;            // スムージングのパラメータ。

            public int option;          // Judge.sep_circle_init で、循環アルゴリズムの動作を切り替える

            public int top_interval;    // 上面外周線をブロブ解析で検出するときのインターバル
        }
        /// <summary>
        /// Every property and Save read this struct; Load either replaces it or overwrites its
        /// front part.
        /// </summary>
        SEPCIRCLE_PARAM parameter;
        
        /// <summary>
        /// WRSeparateCircularFigureParameterクラスの新しいインスタンスを初期化します。
        /// </summary>
        public WRSeparateCircularFigureParameter()
        {
            // Set at construction so that settings saved without ever being loaded still carry a
            // header Load recognises; Marshal.SizeOf makes size 64.
            parameter.version = SEPCIRCLE_VERSION;
            parameter.size = Marshal.SizeOf(parameter);
        }
        public Boolean DisplayEdge
        {
            get { return this.parameter.disp_edge != 0; }
            set { this.parameter.disp_edge = value ? 1 : 0; }
        }
        public Boolean DisplayCenter
        {
            get { return this.parameter.disp_center != 0; }
            set { this.parameter.disp_center = value ? 1 : 0; }
        }
        public Boolean DisplayFigure
        {
            get { return this.parameter.disp_figure != 0; }
            set { this.parameter.disp_figure = value ? 1 : 0; }
        }
        public Boolean AvailOption
        {
            get { return this.parameter.avail_option != 0; }
            set { this.parameter.avail_option = value ? 1 : 0; }
        }
        public Boolean AvailEdge2
        {
            get { return this.parameter.avail_edge2 != 0; }
            set { this.parameter.avail_edge2 = value ? 1 : 0; }
        }
        public int SobelThreshold
        {
            get { return this.parameter.edge_thres1; }
            set { this.parameter.edge_thres1 = value; }
        }
        public int Outline
        {
            get { return this.parameter.edge_thres2; }
            set { this.parameter.edge_thres2 = value; }
        }
        public int SobelFilterSize
        {
            get { return this.parameter.filter_size; }
            set { this.parameter.filter_size = value; }
        }
        /// <summary>
        /// Radius splits a VsRange into rmin and rmax and builds a new VsRange on each get, so
        /// changing a returned range does not change these settings.
        /// </summary>
        public VsRange Radius
        {
            get { return new VsRange(this.parameter.rmin, this.parameter.rmax); }
            set { this.parameter.rmin = value.Lo; this.parameter.rmax = value.Hi; }
        }
        public int Center
        {
            get { return this.parameter.center; }
            set { this.parameter.center = value; }
        }
        /// <summary>
        /// Circle, Level and Area map to the smoothing fields del1, del2 and del3, and Init maps to
        /// option; none of these setters checks its value, for instance against rmax - rmin + 1 for
        /// del1.
        /// </summary>
        public int Circle
        {
            get { return this.parameter.del1; }
            set { this.parameter.del1 = value; }
        }
        public int Level
        {
            get { return this.parameter.del2; }
            set { this.parameter.del2 = value; }
        }
        public int Area
        {
            get { return this.parameter.del3; }
            set { this.parameter.del3 = value; }
        }
        public int Init
        {
            get { return this.parameter.option; }
            set { this.parameter.option = value; }
        }
        /// <summary>
        /// circle_brightness is the one field absent from version-1 data, so after such a file is
        /// loaded TargetBrightness keeps whatever value it held before Load.
        /// </summary>
        public int TargetBrightness
        {
            get { return this.parameter.circle_brightness; }
            set { this.parameter.circle_brightness = value; }
        }
        /// <summary>
        /// バイナリファイルから読み込みます。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public void Load(string fileName)
        {
            using (FileStream sf = new FileStream(fileName, FileMode.Open))
            using (BinaryReader sbr = new BinaryReader(sf))
            {
                // Only version decides the branch; the stored size does not affect which layout is
                // read.
                int version = sbr.ReadInt32();
                int size = sbr.ReadInt32();

                // Rewinding makes the byte array below start with the version and size header, so
                // the struct image lines up field for field with the file.
                sf.Seek(0, SeekOrigin.Begin);
                if (version == SEPCIRCLE_VERSION)
                {
                    byte[] bytes = new byte[Marshal.SizeOf(typeof(SEPCIRCLE_PARAM))];
                    // If the file is shorter than the struct, Read returns fewer bytes and the
                    // rest of the array stays zero, so missing trailing fields load as 0.
                    sbr.Read(bytes, 0, bytes.Length);
                    // The bytes are staged in unmanaged memory because Marshal.PtrToStructure
                    // reads from a pointer; finally frees that block even if marshaling throws.
                    IntPtr pParam = Marshal.AllocHGlobal(bytes.Length);
                    try
                    {
                        Marshal.Copy(bytes, 0, pParam, bytes.Length);
                        this.parameter = (SEPCIRCLE_PARAM)Marshal.PtrToStructure(pParam, typeof(SEPCIRCLE_PARAM));
                    }
                    finally { Marshal.FreeHGlobal(pParam); }
                }
                else if (version == SEPCIRCLE_VERSION_1)
                {
                    // The array is sized for the shorter version-1 struct, so any bytes in the
                    // file beyond it are ignored.
                    byte[] bytes = new byte[Marshal.SizeOf(typeof(SEPCIRCLE_PARAM_1))];
                    sbr.Read(bytes, 0, bytes.Length);
                    IntPtr pParam = Marshal.AllocHGlobal(bytes.Length);
                    try
                    {
                        Marshal.Copy(bytes, 0, pParam, bytes.Length);
                        SEPCIRCLE_PARAM_1 param1 = (SEPCIRCLE_PARAM_1)Marshal.PtrToStructure(pParam, typeof(SEPCIRCLE_PARAM_1));
                        unsafe
                        {
                            // Copies the 60 version-1 bytes over the front of the current struct,
                            // so circle_brightness keeps its previous value; the header is then
                            // set to the current version and size.
                            fixed (SEPCIRCLE_PARAM* pDest = &this.parameter)
                            fixed (byte* pSrc = bytes)
                            {
                                Kernel32.CopyMemory(pDest, pSrc, (UInt32)bytes.Length);
                            }
                        }
                        // Overwrites the version-1 header copied in above, so the in-memory
                        // settings and any following Save are version 2 with size 64.
                        this.parameter.version = SEPCIRCLE_VERSION;
                        this.parameter.size = Marshal.SizeOf(typeof(SEPCIRCLE_PARAM));
                    }
                    finally { Marshal.FreeHGlobal(pParam); }
                }
            }
        }
        /// <summary>
        /// バイナリファイルに保存します。
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public void Save(string fileName)
        {
            // Starting at IntPtr.Zero lets finally free the block only if AllocHGlobal actually
            // ran.
            IntPtr pParam = IntPtr.Zero;
            try
            {
                // FileMode.Create replaces any existing file, so the file ends up holding exactly
                // the struct's bytes.
                using (FileStream sf = new FileStream(fileName, FileMode.Create))
                {
                    pParam = Marshal.AllocHGlobal(Marshal.SizeOf(this.parameter));
                    byte[] bytes = new byte[Marshal.SizeOf(this.parameter)];
                    // StructureToPtr lays the struct out as native code would see it, and
                    // Marshal.Copy moves those bytes into the array to be written; with all-Int32
                    // fields this is 64 bytes starting with version and size.
                    Marshal.StructureToPtr(this.parameter, pParam, false);
                    Marshal.Copy(pParam, bytes, 0, bytes.Length);

                    using (BinaryWriter sbw = new BinaryWriter(sf))
                    {
                        // Only the struct image is written, with no separate header, matching
                        // Load, which reads version and size from these same bytes and then
                        // rewinds.
                        sbw.Write(bytes);
                    }
                }
            }
            finally { if (pParam != IntPtr.Zero) { Marshal.FreeHGlobal(pParam); } }
        }
    }
}
