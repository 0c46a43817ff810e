/*
 * Declares the entry points and data layouts of VsCamera.dll for platform invoke, all with the
 * StdCall convention. Callers get a handle from VsCamAttachCamera, pass it to every other camera
 * call, and release it with VsCamDetachCamera; VsCamera wraps that sequence. Structures use Pack =
 * 1 so their managed layout matches the native one byte for byte, and VsCameraInfo reads the info
 * block through the size constant here. Strings cross as IntPtr to unmanaged buffers that the
 * caller allocates and frees, and the three list functions take raw pointers, which requires
 * unsafe code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Camera
{
    /// <summary>
    /// Static holder of the imports, internal to this assembly. bool results, bool arguments and
    /// the ref Boolean of VsCamIsModifyView use default marshalling as a four-byte Win32 BOOL.
    /// </summary>
    internal class VsCameraDLL
    {
        #region 定数
        /// <summary>
        /// Byte size of _VsCameraInfo under Pack = 1 with a four-byte Type: 4 + 520 + 255 + 255 +
        /// 255 + 4 = 1293. VsCameraInfo copies exactly this many bytes from the native block.
        /// </summary>
        public const int VsCameraInfoSize = 1293;
        /// <summary>
        /// Field offsets within that block: FileName follows the four-byte Type at 4, DeviceName
        /// starts 520 bytes later at 524, and DllVersion starts 255 bytes after that at 779.
        /// </summary>
        public const int VsCameraInfoOffsetFilePath = 4;
        public const int VsCameraInfoOffsetDeviceName = 524;
        public const int VsCameraInfoOffsetDllVersion = 779;

        /// <summary>
        /// Every import below is resolved against this file name on first call, and the call throws
        /// DllNotFoundException if the file cannot be loaded.
        /// </summary>
        private const string DllName = "VsCamera.dll";

        /// <summary>
        /// These three lengths equal the SizeConst of DeviceName, DllVersion and ApiVersionStr in
        /// _VsCameraInfo.
        /// </summary>
        private const int VS_DEVICE_NAME_LENGTH = 255;
        private const int VS_DLL_VERSION_LENGTH = 255;
        private const int VS_API_VERSION_LENGTH = 255;
        #endregion

        #region 構造体
        #region カメラ列挙
        //カメラ情報
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct _VsCameraInfo
        {
            /// <summary>
            /// Occupies bytes 0 to 3, which is what VsCameraInfoOffsetFilePath assumes.
            /// </summary>
            public VsCameraTypes Type;

            /// <summary>
            /// 520 bytes of UTF-16 text, room for 260 characters including any terminator.
            /// VsCameraInfo decodes it with ByteUtil.UnicodeBytesToString.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 520)]
            public byte[] FileName; // WCHAR デフォルトは UnmanagedType.ByValTStr だが文字化けするので UnmanagedType.ByValArray

            /// <summary>
            /// Starts at offset 524, matching VsCameraInfoOffsetDeviceName. This field and the next
            /// two are single-byte text, decoded by VsCameraInfo with ByteUtil.AsciiBytesToString.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] DeviceName; // LPCSTR
            /// <summary>
            /// Starts at offset 779, matching VsCameraInfoOffsetDllVersion.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] DllVersion; // LPCSTR

            /// <summary>
            /// Starts at offset 1034, which is 779 + 255.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
            public byte[] ApiVersionStr; // LPCSTR

            /// <summary>
            /// The last four bytes of the block, at offset 1289, which is 1034 + 255.
            /// </summary>
            public Int32 ApiVersionNum;
        }

        // カメラ情報リスト。戻り値として使用するカメラ情報を格納するメモリは、カメラ情報リストに設定して返す
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsCameraInfoList
        {
            /// <summary>
            /// Number of entries the DLL placed in List, used as the index range for
            /// VsCamGetCameraInfoByIndex.
            /// </summary>
            public Int32 Count;
            /// <summary>
            /// Storage filled by VsCamGetCameraInfoList and released through
            /// VsCamFreeCameraInfoList, not through Marshal.FreeHGlobal.
            /// </summary>
            public IntPtr List;
        }
        #endregion

        /// <summary>
        /// Mirrors the struct the DLL passes by reference to the brightness callback. Pack = 1 puts
        /// Brightness directly after the pointer, at offset 4 in a 32-bit process and at offset 8
        /// in a 64-bit one.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsCameraCalculatedBrightnessEventArgs
        {
            public IntPtr ImageData;
            /// <summary>
            /// The measured value, surfaced to subscribers as
            /// CalculatedBrightnessEventArgs.Brightness.
            /// </summary>
            public Double Brightness;
        }

        /// <summary>
        /// Passed by reference to VsCamAdjustBrightnessByLightness. With Pack = 1, the function
        /// pointer follows the double at offset 8, and the args pointer follows the function
        /// pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct VsCameraAdjustBrightnessByLightnessParameter
        {
            /// <summary>
            /// The delegate field is marshalled as a native function pointer, and a null delegate
            /// becomes a null pointer, which is how VsCamera sends no callback.
            /// </summary>
            public Double TargetBrightness;
            public VsCameraCalculatedBrightnessProc CalculatedBrightnessProc;
            /// <summary>
            /// Opaque pointer that the DLL hands back as the second callback argument; VsCamera
            /// fills it from its own caller.
            /// </summary>
            public IntPtr CalculatedBrightnessProcArgs;
        }
        #endregion

        #region コールバック
        public delegate void VsCameraOnCameraPreviewStart(
            IntPtr args);
        public delegate void VsCameraOnCameraPreviewUpdate(
            IntPtr args);
        public delegate void VsCameraOnCameraPreviewTerminate(
            IntPtr args);
        public delegate void VsCameraOnCapture(
            IntPtr args);
        /// <summary>
        /// Receives the image pointer and brightness by reference, plus the opaque argument.
        /// Delegates marshalled to native code use the platform default calling convention, which
        /// is StdCall on Windows.
        /// </summary>
        public delegate void VsCameraCalculatedBrightnessProc(
            ref VsCameraCalculatedBrightnessEventArgs pEventArgs,
            IntPtr pArgs);
        #endregion

        #region デリゲート
        /// <summary>
        /// Takes an image pointer and an opaque argument and returns the brightness as a double.
        /// </summary>
        public delegate double VsCameraCalculateBrightness(
            IntPtr pImageData,
            IntPtr pArgs);
        #endregion

        #region カメラ一覧
        /// <summary>
        /// フォルダに存在するカメラ情報を取得する
        /// </summary>
        /// <param name="folderName">取得対象フォルダのパス</param>
        /// <param name="pList">取得したカメラ情報を格納するパラメータ</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void VsCamGetCameraInfoList(
            IntPtr folderName,
            VsCameraInfoList* pList);
        
        /// <summary>
        /// VsCamGetCameraInfoList で取得したカメラ情報を開放する
        /// </summary>
        /// <param name="pList">開放するカメラ情報リスト</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe void VsCamFreeCameraInfoList(
            VsCameraInfoList* pList);
        
        /// <summary>
        /// VsCamGetCameraInfoList で取得したカメラ情報リストから指定したインデックスのカメラ情報を取得する
        /// </summary>
        /// <param name="pList">カメラ情報リスト</param>
        /// <param name="index">取得するカメラ情報のインデックス</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern unsafe IntPtr VsCamGetCameraInfoByIndex(
            VsCameraInfoList* pList,
            Int32 index);
        #endregion

        #region カメラ基本操作
        /// <summary>
        /// カメラが接続状態（PC に接続されている）かどうかを取得する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <returns>接続状態の場合は true。非接続状態の場合は false。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamIsConnecting(
            IntPtr hCamera);
        
        /// <summary>
        /// 出力方式に依存せずカメラが切り離し可能かどうか
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <returns>カメラが切り離し可能な場合は TRUE。そうでない場合は FALSE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamIsDetachable(
            IntPtr hCamera);

        /// <summary>
        /// Returns a pointer to the native info block for the handle. VsCameraInfo copies
        /// VsCameraInfoSize bytes from it, so the block must be at least that large.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsCamGetCameraInfo(
            IntPtr hCamera);

        /// <summary>
        /// The ref String is marshalled in and out using the import's default ANSI string
        /// conversion.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetDeviceName(
        IntPtr hCamera,
        ref String strDeviceName);

        /// <summary>
        /// カメラを使用可能な状態にする。
        /// </summary>
        /// <param name="fileName">カメラ情報ファイルパス</param>
        /// <returns>カメラのハンドル。失敗した場合は IntPtr.Zero。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsCamAttachCamera(
            IntPtr fileName);
        
        /// <summary>
        /// カメラを使用不可能な状態（切り離し状態）にする
        /// </summary>
        /// <param name="hCamera">　カメラのハンドル</param>
        /// <returns>処理に成功したとき、VS_SUCCEEDED。失敗した場合は VS_FAILED。 
        /// m_hCamera != 0 のとき、解放処理を実行する。 
        /// 一度解放した時点で、m_hCamera = 0 になる。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamDetachCamera(
            IntPtr hCamera);
        
        /// <summary>
        /// ライブを開始する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="hActWnd">プレビュー画像を描画するウィンドウのハンドル</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsCamStartLive(
            IntPtr hCamera,
            IntPtr hActWnd);
        
        /// <summary>
        /// ライブを終了する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsCamStopLive(
            IntPtr hCamera);

        /// <summary>
        /// 撮影待ち状態にする。
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="pImageData">画像データのポインタ</param>
        /// <returns>撮影に成功すれば VS CAPTURE SUCCESS</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsCaptureResults VsCamCapture(
            IntPtr hCamera,
            IntPtr pImageData);

        /// <summary>
        /// 撮影した画像サイズを取得する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="width">画像の横幅を格納するパラメータ</param>
        /// <param name="height">画像の高さを格納するパラメータ</param>
        /// <param name="stride">画像のストライドを格納するパラメータ</param>
        /// <param name="pixelFormat">画像のピクセルフォーマットを格納するパラメータ</param>
        /// <returns>正常に実行されていればTRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetFrameSize(
            IntPtr hCamera,
            out Int32 width,
            out Int32 height,
            out Int32 stride,
            out Int32 pixelFormat);

        /// <summary>
        /// 単発撮影が実行できるかどうかを確認し、
        /// 実行できる場合は単発撮影を実行する。
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="pImageData">撮影した画像のポインタ</param>
        /// <returns>TRUE:成功／FALSE:失敗</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamCaptureOneShot(
            IntPtr hCamera,
            IntPtr pImageData);

        /// <summary>
        /// 単発撮影上にある画像サイズを取得する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="width">画像の横幅を格納するパラメータ</param>
        /// <param name="height">画像の高さを格納するパラメータ</param>
        /// <param name="stride">画像のストライドを格納するパラメータ</param>
        /// <param name="pixelFormat">画像のピクセルフォーマットを格納するパラメータ</param>
        /// <returns>正常に実行されていれば TRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetOneShotSize(
            IntPtr hCamera,
            out Int32 width,
            out Int32 height,
            out Int32 stride,
            out Int32 pixelFormat);
        #endregion

        #region カメラ設定
        /// <summary>
        /// 設定を表示できるかどうかを確認する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <returns>設定ダイアログを表示できるなら TRUE。 いずれかが失敗したら FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetSettingEnabled(
            IntPtr hCamera);

        /// <summary>
        /// 設定ダイアログを表示する
        /// ※ 解像度の選択画面など構成に依存しない設定画面を表示
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="pWndParent">親ウィンドウのポインタ</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsCamShowSettingDialog2(
            IntPtr hCamera,
            IntPtr pWndParent);
        
        /// <summary>
        /// 設定ダイアログを閉じたら呼ぶ
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsCamClosedSettingDialog(
            IntPtr hCamera);
        
        /// <summary>
        /// フォーマットの設定が可能かどうかを確認する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <returns>フォーマットダイアログを表示できるなら TRUE。 いずれかが失敗したら FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetFormatSettingEnabled(
            IntPtr hCamera);

        /// <summary>
        /// フォーマット設定ダイアログを表示する
        /// ※ DCAM の場合はフォーマット選択画面、UVC の場合は設定ダイアログを表示
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <returns>表示したら TRUE。 表示できなかったときは FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamShowFormatDialog(
            IntPtr hCamera);
        
        /// <summary>
        /// 輝度ヒストグラムで取れる最小、最大を取得する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="min">輝度ヒストグラムの最小値を格納するパラメータ</param>
        /// <param name="max">輝度ヒストグラムの最大値を格納するパラメータ</param>
        /// <returns>成功したら TRUE。失敗したら FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetDisplayRange(
            IntPtr hCamera,
            ref Int32 min,
            ref Int32 max);

        /// <summary>
        /// ホワイトバランスを自動で最適化する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="pArea">処理対象領域</param>
        /// <param name="valueR">R成分の合わせ込み比率を格納するパラメータ</param>
        /// <param name="valueG">G成分の合わせ込み比率を格納するパラメータ</param>
        /// <param name="valueB">B成分の合わせ込み比率を格納するパラメータ</param>
        /// <returns>処理に成功したら TRUE。失敗したら FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamAutoWhiteBalance(
            IntPtr hCamera,
            ref VsRect pArea,
            ref Double valueR,
            ref Double valueG,
            ref Double valueB);
        
        /// <summary>
        /// 露光を自動で最適化する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="value">目標とする露光時間を格納するパラメータ</param>
        /// <returns>処理に成功したら TRUE。失敗したら FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamAutoExposure(
            IntPtr hCamera,
            ref Double value);

        /// <summary>
        /// 明るさが変わる可能性のある設定を実施したかどうか（露光時間など）
        /// 設定ダイアログの自動で最適化ボタン、ホワイトバランス自動で最適化ボタンなどのフラグ
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="value">フラグ（TRUE: 設定あり、FELSE: 設定なし）を格納するパラメータ</param>
        /// <returns>成功なら TRUE、失敗なら FALSE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamIsModifyView(
            IntPtr hCamera,
            ref Boolean value);
        #endregion

        #region カメラプロパティ調整
        /// <summary>
        /// カメラプロパティのレンジを取得する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="nID">値を取得したいプロパティのID</param>
        /// <param name="min">最小値を格納するパラメータ</param>
        /// <param name="max">最大値を格納するパラメータ</param>
        /// <returns>正常に取得できればTRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetPropertyRange(
            IntPtr hCamera,
            VsCameraPropertyIDs nID,
            ref Double min,
            ref Double max);

        /// <summary>
        /// カメラのプロパティ値を取得する
        /// </summary>
        /// <param name="hCamera">カメラハンドル</param>
        /// <param name="nID">取得したいカメラプロパティのID</param>
        /// <param name="value">取得したプロパティ値を格納するパラメータ</param>
        /// <returns>正常に取得できればTRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamGetProperty(
            IntPtr hCamera,
            VsCameraPropertyIDs nID,
            out Double value);

        /// <summary>
        /// カメラのプロパティ値を設定する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="nID">設定したいプロパティのID</param>
        /// <param name="value">設定したいプロパティの値</param>
        /// <returns>正常に設定が行われたならTRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamSetProperty(
            IntPtr hCamera,
            VsCameraPropertyIDs nID,
            double value);

        /// <summary>
        /// カメラがサポートしている機能をカメラ共通用のINIファイルに保存した設定値を読み込んでREで設定する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="fileName">パラメータ情報を保存するファイル名(フルパス)</param>
        /// <returns>正常に設定が行われたならTRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamLoadParam(
            IntPtr hCamera,
            IntPtr fileName);
        
        /// <summary>
        /// カメラがサポートしている機能をカメラ共通用のINIファイルに保存する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="fileName">パラメータ情報を保存するファイル名(フルパス)</param>
        /// <returns>正常に設定が行われたならTRUE</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamSaveParam(
            IntPtr hCamera,
            IntPtr fileName);
        #endregion

        #region REアプリケーション特有の項目を設定する
        /// <summary>
        /// REアプリケーション特有の項目が有効かどうかを確認する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="id">確認する項目</param>
        /// <returns>指定した項目が有効化</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean VsCamFindCameraFunction(
            IntPtr hCamera,
            VsCameraFunctionIDs id);

        /// <summary>
        /// REアプリケーション特有の項目を取得する
        /// </summary>
        /// <param name="hCamera">カメラのハンドル</param>
        /// <param name="nID">取得する項目</param>
        /// <param name="value">取得した値を格納するパラメータ</param>
        /// <returns>成功した場合は TRUE。失敗した場合は FALSE。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern Boolean VsCamGetFunctionProperty(
            IntPtr hCamera,
            VsCameraFunctionPropertyIDs nID,
            out Int32 value);
        #endregion

        #region VsCameraAdjustBrightnessByLightness
        /// <summary>
        /// The parameter struct is passed by reference, so the DLL reads the target, the callback
        /// pointer and the callback argument from it.
        /// </summary>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsCamAdjustBrightnessByLightness(
            IntPtr hCamera,
            ref VsCameraAdjustBrightnessByLightnessParameter parameter,
            bool parallelProc);
        #endregion
    }
}
