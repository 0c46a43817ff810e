/*
 * Exposes the native VSFocus.dll API as static P/Invoke methods for focus composition, halation
 * removal, file-based focus composition, height noise filtering and progress reporting. Native
 * objects are opaque IntPtr handles. A VsfAlloc function creates a handle, the caller passes it as
 * the first argument of each related call, and the matching VsfFree function releases it, so a
 * handle must not be used after it is freed. Many operations report through VsfResult, where OK is
 * positive and every failure code is negative. Images, file paths and progress objects are passed
 * as unmanaged addresses that the caller owns.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Focus
{
    /// <summary>
    /// Default marshaling applies throughout. Each bool parameter crosses as a four-byte Win32
    /// BOOL, enums cross as their int values, and structures passed by ref are marshaled in and
    /// back out. The VsfProgressProc delegate given to VsfAllocProgress becomes a native function
    /// pointer. The managed delegate must stay referenced for as long as the progress object can
    /// invoke it, or the garbage collector may reclaim it. The IntPtr* signatures require compiling
    /// with unsafe code enabled.
    /// </summary>
    public static class VsFocusAPIDLL
    {
        /// <summary>
        /// This is the same library name as in VSFocusWrapDLL, so both classes call into the one
        /// module the process loads. A VsfFocusCompositionParameter filled through either class can
        /// be passed to the other's functions.
        /// </summary>
        const string DllName = "VSFocus.dll";

        #region 焦点合成オブジェクト

        /// <summary>
        /// 焦点合成オブジェクトの確保を行います。
        /// </summary>
        /// <param name="pError">エラー原因</param>
        /// <returns>確保に成功した場合は確保した領域のアドレスを返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsfAllocFocusComposition(out VsfErrorCauses pError);

        /// <summary>
        /// 焦点合成オブジェクトの確保を行います。
        /// </summary>
        /// <returns>確保に成功した場合は確保した領域のアドレスを返します。</returns>
        public static IntPtr VsfAllocFocusComposition()
        {
            // Receives the native error cause, such as CauseHasp, but this overload discards it,
            // so callers cannot tell why an allocation failed. Use the out overload when the cause
            // matters.
            VsfErrorCauses tempVal;
            // Returns the native handle unchanged, so a failed allocation has to be recognised
            // from the returned address alone.
            return VsfAllocFocusComposition(out tempVal);
        }

        /// <summary>
        /// 焦点合成オブジェクトの解放を行います。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfFreeFocusComposition(IntPtr pFocusInfo, bool parallelProc = false);

        #endregion

        #region 焦点合成 ２次元選択合成

        /// <summary>
        /// 焦点合成オブジェクトの初期化を行います。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pParameter">焦点合成初期化パラメータ</param>
        /// <returns>初期化の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusInitialize(IntPtr pFocusInfo, ref VsfFocusInitializeParameter pParameter, bool parallelProc);

        /// <summary>
        /// 焦点合成オブジェクトの終了処理を行います。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfFocusTerminate(IntPtr pFocusInfo, bool parallelProc);

        /// <summary>
        /// 焦点合成 ２次元選択クルットフォーカス合成開始処理を行います。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <returns>開始処理の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusStartKurutto(IntPtr pFocusInfo);

        /// <summary>
        /// 焦点合成 ２次元選択フォーカス合成開始処理を行います。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pParameter">焦点合成 ２次元選択パラメータ</param>
        /// <returns>開始処理の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusStart2DSelection(IntPtr pFocusInfo, ref VsfFocusComposition2DSelectionParameter pParameter);
        #endregion

        #region 焦点合成 ３次元セーフ合成

        /// <summary>
        /// 焦点合成 ３次元セーフ合成開始処理を行います。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pParameter">焦点合成３次元セーフパラメータ</param>
        /// <returns>開始処理の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusStart3DSafe(IntPtr pFocusInfo, ref VsfFocusComposition3DSelectionParameter pParameter);

        #endregion

        #region 焦点合成 焦点合成実行

        /// <summary>
        /// 画像を追加します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pSrcImage">追加する画像</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusAddImage(IntPtr pFocusInfo, IntPtr pSrcImage, bool parallelProc, IntPtr pProgress);

        /// <summary>
        /// 画像を高さと一緒に追加します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pSrcImage">追加する画像</param>
        /// <param name="dHeight">高さ</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusAddImageWithHeight(IntPtr pFocusInfo, IntPtr pSrcImage, double dHeight, bool parallelProc, IntPtr pProgress);

        /// <summary>
        /// 画像ファイルを追加する
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="strFilePath">画像ファイルの名前</param>
        /// <param name="dHeight">高さ</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusAddImageFileWidthHeight(IntPtr pFocusInfo, IntPtr strFilePath, double dHeight, bool parallelProc, IntPtr pProgress);

        /// <summary>
        /// 焦点合成画像を作成します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusMakeCompImage(IntPtr pFocusInfo, bool parallelProc, IntPtr pProgress);

        /// <summary>
        /// 焦点合成画像の情報を取得します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pWidth">焦点画像の幅</param>
        /// <param name="pHeight">焦点画像の高さ</param>
        /// <param name="pPixelFormat">焦点画像のピクセルフォーマット</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusGetCompImageInfo(IntPtr pFocusInfo, out int pWidth, out int pHeight, out int pPixelFormat);

        /// <summary>
        /// 焦点合成画像を取得します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="ppImageData">画素配列へのポインタのアドレスを返却します</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusGetCompImage(IntPtr pFocusInfo, ref IntPtr ppImageData);

        /// <summary>
        /// 焦点合成画像を指定された先へコピーします。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="pImageData">コピー先の画像</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusCopyCompImage(IntPtr pFocusInfo, IntPtr pImageData);

        /// <summary>
        /// 焦点合成画像を取得します。
        /// </summary>
        /// <param name="pFocusComp">焦点合成オブジェクトのアドレス</param>
        /// <param name="ppImageData">画素配列へのポインタのアドレスを返却します</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusExtractCompImage(IntPtr pFocusComp, ref IntPtr ppImageData);

        /// <summary>
        /// 高さ画像を16ビットデータで取得します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="ppImageData">画素配列へのポインタのアドレスを返却します</param>
        /// <param name="pResult">処理結果</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusGetHeightImage16Bit(IntPtr pFocusInfo, ref IntPtr ppImageData, ref VsfFocusGetHeight16BitResult pResult);

        /// <summary>
        /// ノイズカット処理済みの高さ画像を取得します。
        /// </summary>
        /// <param name="pFocusInfo">焦点合成オブジェクトのアドレス</param>
        /// <param name="ppImageData">画素配列へのポインタのアドレスを返却します</param>
        /// <param name="pResult">処理結果</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusGetCuttedAntNoiseHeightImage16Bit(IntPtr pFocusInfo, ref IntPtr ppImageData, ref VsfFocusGetHeight16BitResult pResult);

        /// <summary>
        /// 焦点合成で作成された高さデータを取得します。
        /// </summary>
        /// <param name="pFocusComp">焦点合成オブジェクトのアドレス</param>
        /// <param name="pHeightData">高さデータ</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusGetHeightData(IntPtr pFocusComp, ref VsfHeightData pHeightData);

        /// <summary>
        /// 焦点合成で作成された微分係数マップを取得します。
        /// </summary>
        /// <param name="pFocusComp">焦点合成オブジェクトのアドレス</param>
        /// <param name="pixelFormat">ピクセルフォーマット</param>
        /// <param name="pDifMap">微分係数マップ</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfFocusGetDifferentiationMap(IntPtr pFocusComp, VsiPixelFormat pixelFormat, ref VsfDifferentiationMap pDifMap);

        #endregion

        #region Halation removal

        /// <summary>
        /// ハレーション除去オブジェクトの確保を行います。
        /// </summary>
        /// <returns>確保に成功した場合は確保した領域のアドレスを返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsfAllocHalationRemoval();

        /// <summary>
        /// ハレーション除去オブジェクトの解放を行います。
        /// </summary>
        /// <param name="pHalation">ハレーション除去オブジェクトのアドレス</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfFreeHalationRemoval(IntPtr pHalation);

        /// <summary>
        /// ハレーション除去オブジェクトの初期化を行います。
        /// </summary>
        /// <param name="pHalation">ハレーション除去オブジェクトのアドレス</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfHalationInitialize(IntPtr pHalation);

        /// <summary>
        /// ハレーション除去処理を開始します。
        /// </summary>
        /// <param name="pHalation">ハレーション除去オブジェクトのアドレス</param>
        /// <param name="pParameter">ハレーション除去パラメータ</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfHalationStart(IntPtr pHalation, ref VsfHalationStartParameter pParameter);

        /// <summary>
        /// 画像を追加します(ハレーション除去)。
        /// </summary>
        /// <param name="pHalation">ハレーション除去オブジェクトのアドレス</param>
        /// <param name="pImageData">追加する画像</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfHalationAddImage(IntPtr pHalation, IntPtr pImageData, bool parallelProc, IntPtr pProgress);

        /// <summary>
        /// ハレーション除去処理を終了します。
        /// </summary>
        /// <param name="pHalation">ハレーション除去オブジェクトのアドレス</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfHalationTerminate(IntPtr pHalation);

        /// <summary>
        /// ハレーション除去画像を取得します。
        /// </summary>
        /// <param name="pHalation">ハレーション除去オブジェクトのアドレス</param>
        /// <param name="ppImageData">画素配列へのポインタのアドレスを返却します</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfHalationGetRemovalImage(IntPtr pHalation, ref IntPtr ppImageData);

        #endregion

        #region ファイル焦点合成実行

        /// <summary>
        /// ファイル焦点合成を行います。
        /// </summary>
        /// <param name="pParameter">ファイル焦点合成実行パラメータ</param>
        /// <param name="pResult">ファイル焦点合成実行取得データ</param>
        /// <returns>実行の結果を返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern VsfResult VsfExecuteFileFocusComposition(ref VsfExecuteFileFocusCompositionParameter pParameter, ref VsfFileFocusCompositionResult pResult, bool parallelProc, IntPtr pProgress);

        /// <summary>
        /// ファイル焦点合成の処理結果を取得します。
        /// </summary>
        /// <param name="pFocusComposition">焦点合成オブジェクト</param>
        /// <param name="algType">アルゴリズム</param>
        /// <param name="pParameter">ファイル焦点合成取得パラメータ</param>
        /// <param name="bHasHeightData">高さデータの取得状態</param>
        /// <param name="result">ファイル焦点合成実行取得データ</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfGetFileFocusCompositionResult(IntPtr pFocusComposition, VsfAlgorithmType algType, ref VsfFileFocusCompositionResultParameter pParameter, bool bHasHeightData, ref VsfFileFocusCompositionResult result);

        #endregion

        #region 高さ画像の外部ノイズカット　ユーティリティ関数（ファイル焦点合成用）

        /// <summary>
        /// 外部ノイズカットフィルターを実行します。
        /// </summary>
        /// <param name="pSrcImage">元画像へのポインタ</param>
        /// <param name="pDstImage">結果返却用画像へのポインタ</param>
        /// <param name="pParameter">フィルター処理パラメータ</param>
        /// <param name="pProgress">進行状況へのポインタ</param>
        /// <returns>結果</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsfFilterHeightNoiseCut(IntPtr pSrcImage, IntPtr pDstImage, ref VsfFilterHeightNoiseCutParameter pParameter, IntPtr pProgress);

        /// <summary>
        /// 外部ノイズカットフィルターのプレビューを実行します。
        /// </summary>
        /// <param name="pSrcImage">元画像へのポインタ</param>
        /// <param name="pDstImage">結果返却用画像へのポインタ</param>
        /// <param name="pParameter">フィルター処理パラメータ</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfPreviewFilterHeightNoiseCut(IntPtr pSrcImage, IntPtr pDstImage, ref VsfFilterHeightNoiseCutParameter pParameter);

        #endregion

        #region Progress

        /// <summary>
        /// 進行状況オブジェクトの確保を行います。
        /// </summary>
        /// <param name="pProc">進行状況プロシージャへのポインタ</param>
        /// <param name="pArgs">進行状況への引数</param>
        /// <returns>確保に成功した場合は確保した領域のアドレスを返します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsfAllocProgress(VsfProgressProc pProc, IntPtr pArgs);

        /// <summary>
        /// 進行状況オブジェクトの解放を行います。
        /// </summary>
        /// <param name="pProgress">進行状況オブジェクトのアドレス</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfFreeProgress(IntPtr pProgress);

        /// <summary>
        /// 進行状況となる処理が全て完了したことを通知します。
        /// </summary>
        /// <param name="pProgress">進行状況オブジェクトのアドレス</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfProgressCompleteProc(IntPtr pProgress);

        /// <summary>
        /// VsfAllocProgress関数で指定した値を返します。
        /// </summary>
        /// <param name="pProgress">進行状況オブジェクトのアドレス</param>
        /// <returns>VsfAllocProgress関数の第2引数pArgsで指定した値</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsfProgressGetArgs(IntPtr pProgress);

        /// <summary>
        /// 現在の進捗度を0～100の値で返します。
        /// </summary>
        /// <param name="pProgress">進行状況オブジェクトのアドレス</param>
        /// <returns>現在の進捗度(%)</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int VsfProgressGetPersent(IntPtr pProgress);

        /// <summary>
        /// 現在の進捗度を0～100の値で設定します。
        /// </summary>
        /// <param name="pProgress">進行状況オブジェクトのアドレス</param>
        /// <param name="persent">現在の進捗度(%)</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfProgressSetPersent(IntPtr pProgress, int persent);

        /// <summary>
        /// 指定した数の子進行状況オブジェクトを確保します。
        /// </summary>
        /// <param name="count">作成する進行状況オブジェクトの数</param>
        /// <param name="setProcRatio">true：全体の何％か分からない処理用</param>
        /// <returns>作成された子進行状況が格納された配列へのポインタ</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern IntPtr* VsfProgressCreateSubList(int count, bool setProcRatio);

        /// <summary>
        /// 親進行状況オブジェクトに子進行状況オブジェクトを追加します。
        /// </summary>
        /// <param name="pProgress">親進行状況オブジェクト</param>
        /// <param name="pSubProgress">追加する子進行状況オブジェクトの配列</param>
        /// <param name="subProgressCount">子進行状況オブジェクトの数</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public unsafe static extern void VsfAppendProgress(IntPtr pProgress, IntPtr* pSubProgress, int subProgressCount);

        /// <summary>
        /// 親進行状況オブジェクトを取得します。
        /// </summary>
        /// <param name="pProgress">進行状況オブジェクトのアドレス</param>
        /// <returns>親進行状況オブジェクトのアドレス</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern IntPtr VsfProgressGetParent(IntPtr pProgress);

        #endregion

        #region パラメータ用ヘルパー関数

        /// <summary>
        /// VsfFocusCompositionParameter構造体に、VsfFocusComposition3DSelectionParameterの3次元パラメータを設定します。
        /// </summary>
        /// <param name="pParam">焦点合成パラメータ</param>
        /// <param name="p3DSafeParam">焦点合成３次元セーフパラメータ</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfSet3DSelectionParameter(ref VsfFocusCompositionParameter pParam, ref VsfFocusComposition3DSelectionParameter p3DSafeParam);

        #endregion
    }
}
