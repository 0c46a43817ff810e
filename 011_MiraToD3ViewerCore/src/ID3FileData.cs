using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>3Dファイルプラグインが暮らすべきインターフェイス</summary>
    public interface ID3FileData : IDisposable
    {
        /// <summary>ファイル名取得プロパティ</summary>
        string FileName { get; }

        /// <summary>画像サイズ取得プロパティ</summary>
        Size ImageSize { get; }

        /// <summary>空データの有無取得プロパティ</summary>
        bool HasEmptyPoint { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>最小値取得プロパティ（一時的な高さ情報を求めるために使用）</summary>
        double ZMin { get; }

        /// <summary>最大値取得プロパティ（一時的な高さ情報を求めるために使用）</summary>
        double ZMax { get; }

        /// <summary>XY単位取得プロパティ</summary>
        double XYCalibration { get; }

        /// <summary>XY単位文字列取得プロパティ</summary>
        string XYUnit { get; }

        /// <summary>Z単位取得プロパティ</summary>
        double ZCalibration { get; }

        /// <summary>Z単位文字列取得プロパティ</summary>
        string ZUnit { get; }

        /// <summary>指定パラメータから３次元データを生成</summary>
        D3ViewerData CreateD3ViewerData(ID3ViewerDataCreateParameter dataCreateParam);
    }
}
