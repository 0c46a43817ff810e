/*
 * Declares three P/Invoke entry points into the native VSFocus.dll that set the display language
 * and save, load or adjust a VsfFocusCompositionParameter. The structure is passed by ref, so
 * values the native side writes into it are copied back to the caller. File paths are passed as
 * raw IntPtr, so the caller allocates and frees the unmanaged string.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Focus
{
    public static class VSFocusWrapDLL
    {
        /// <summary>
        /// The library is resolved when an entry point is first called, not when the class loads;
        /// if it cannot be found, that call throws DllNotFoundException.
        /// </summary>
        const string DllName = "VSFocus.dll";

        /// <summary>
        /// 表示言語を設定します
        /// </summary>
        /// <param name="languageType">表示言語</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfSetLanguageType(VsfLanguageTypes languageType);

        /// <summary>
        /// 焦点合成パラメータを保存する
        /// </summary>
        /// <param name="pParam">焦点合成パラメータへのポインタ</param>
        /// <param name="strFilePath">フルパスで示すファイル名</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfSaveFocusCompositionParameter(ref VsfFocusCompositionParameter pParam, IntPtr strFilePath);


        /// <summary>
        /// 保存された焦点合成パラメータを読み込む
        /// </summary>
        /// <param name="pParam">焦点合成パラメータへのポインタ</param>
        /// <param name="strFilePath">読み込みフルパスで示すファイル名</param>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void VsfLoadFocusCompositionParameter(ref VsfFocusCompositionParameter pParam, IntPtr strFilePath);

        /// <summary>
        /// 焦点合成パラメータを設定する
        /// </summary>
        /// <param name="pParam">焦点合成パラメータ</param>
        /// <param name="pSettingParam">焦点合成設定パラメータ</param>
        /// <returns>成功時はtrue、失敗時はfalseを返却します。</returns>
        [DllImport(DllName, CallingConvention = CallingConvention.StdCall)]
        public static extern bool VsfSetFocusCompositionParameter(ref VsfFocusCompositionParameter pParam, ref VsfFocusCompositionSettingParameter pSettingParam);
    }
}
