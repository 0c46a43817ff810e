/*
 * Static wrapper around the native trace-log functions: a folder setter, an on/off switch, and
 * PutTraceLog overloads that copy up to three messages into unmanaged Unicode strings for each
 * call. The begin and end helpers put "Class::Method" in the first message and "{ BEGIN" or "}
 * END" in the second, so that a pair of entries brackets one method call. The overloads without a
 * line number pass -1.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace MiraTo
{
	public class TraceLog
	{
		/// <summary>
		/// デバッグトレースログを出力します。
		/// デバッグトレースログはバッチ実行時の不具合解析用です。
		/// バッチ起動アプリ(VSApplicationDLL.dll)から出力フォルダ名を指定しない場合は、何もしません。
		/// アプリケーションのカレントフォルダ配下にサブフォルダを作成してデバッグトレースファイルを作成します。
		/// </summary>
		/// <param name="sourceFileName">ソースファイル名 例：__FILE__　マクロ</param>
		/// <param name="lineNo">ソース行番号　メソッド呼出し戻しアドレス [MethodImpl(MethodImplOptions.NoInlining)] で使用可</param>
		/// <param name="message1">ログメッセージ１ 例：{$Target Name$::$Ope Name$}　ツールバーやメニューから実行する場合は、"GUI"</param>
		/// <param name="message2">ログメッセージ２ 例：コネクションストリング</param>
		/// <param name="message3">ログメッセージ３ 例：画像ファイル名</param>
		[DllImport(VSImaginDLL.DllName)]
		static extern void	VsiPutTraceLog(String sourceFileName, Int32 lineNo, IntPtr message1, IntPtr message2, IntPtr message3);

		/// <summary>
		/// デバッグトレースログを出力するディレクトリを指定する
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		private static extern void	VsiSetTraceLogFolder(IntPtr folderName);
		public static String	TraceLogFolder {
			set {
				// The folder name is copied to unmanaged memory and freed in finally, so the
				// native side can use the pointer only during this call.
				IntPtr		stringPtr = Marshal.StringToHGlobalUni(value);
				try {
					VsiSetTraceLogFolder(stringPtr);
				} finally {
					Marshal.FreeHGlobal(stringPtr);
				}
			}
		}

		/// <summary>
		/// VsiPutTraceLog()がファイルに書き込み中かどうかを返します。
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		private static extern bool	VsiIsPuttingTraceLog();

		/// <summary>
		/// デバッグトレースログを出力する処理を開始／停止する
		/// value==true ファイルに書き込む	false 書き込まない
		/// 実装上必要な場合があります。普段は使わないように
		/// </summary>
		[DllImport(VSImaginDLL.DllName)]
		private static extern void	VsiSetPuttingTraceLog(bool value);
		/// <summary>
		/// Each get and set goes straight to the native functions, and no value is cached on the
		/// managed side.
		/// </summary>
		public static bool	IsPuttingTraceLog {
			get{ return VsiIsPuttingTraceLog();}
			set{ VsiSetPuttingTraceLog(value);}
		}

		/// <summary>
		/// The private constructor keeps callers from creating instances, since every member is
		/// static.
		/// </summary>
		private TraceLog(){}

		public static void PutTraceLog(String sourceFileName, Int32 lineNo, string message1, string message2, string message3)
		{
			IntPtr		ptr1 = IntPtr.Zero;
			IntPtr		ptr2 = IntPtr.Zero;
			IntPtr		ptr3 = IntPtr.Zero;
			// A null message stays IntPtr.Zero and is passed as a null pointer. The finally block
			// frees only the pointers that were allocated, so an exception partway through still
			// releases the strings already copied.
			try {
				if (message1 != null) {
					ptr1 = Marshal.StringToHGlobalUni(message1);
				}
				if (message2 != null) {
					ptr2 = Marshal.StringToHGlobalUni(message2);
				}
				if (message3 != null) {
					ptr3 = Marshal.StringToHGlobalUni(message3);
				}
				VsiPutTraceLog(sourceFileName, lineNo, ptr1, ptr2, ptr3);
			} finally {
				if (ptr1 != IntPtr.Zero) Marshal.FreeHGlobal(ptr1);
				if (ptr2 != IntPtr.Zero) Marshal.FreeHGlobal(ptr2);
				if (ptr3 != IntPtr.Zero) Marshal.FreeHGlobal(ptr3);
			}
		}
		public static void PutTraceLog(String sourceFileName, string message1, string message2, string message3)
		{
			// Passes -1 as the line number to the full overload.
			TraceLog.PutTraceLog(sourceFileName, -1, message1, message2, message3);
		}

		public static void PutBeginMethodLog(String sourceFileName, Int32 lineNo, string className, string methodName, string message)
		{
			// For className "Reader" and methodName "Load", message1 becomes "Reader::Load".
			String message1 = String.Format("{0}::{1}", className, methodName);
			TraceLog.PutTraceLog(sourceFileName, lineNo, message1, "{ BEGIN", message);
		}
		public static void PutBeginMethodLog(String sourceFileName, string className, string methodName, string message)
		{
			TraceLog.PutBeginMethodLog(sourceFileName, -1, className, methodName, message);
		}

		public static void PutEndMethodLog(String sourceFileName, Int32 lineNo, string className, string methodName, string message)
		{
			String message1 = String.Format("{0}::{1}", className, methodName);
			TraceLog.PutTraceLog(sourceFileName, lineNo, message1, "} END", message);
		}
		public static void PutEndMethodLog(String sourceFileName, string className, string methodName, string message)
		{
			TraceLog.PutEndMethodLog(sourceFileName, -1, className, methodName, message);
		}
	}
}
