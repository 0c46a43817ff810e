/*
 * Row-oriented RGB access to an image: Open, MoveY to a row, read or write bytes at x in that
 * current row, then Close. The pointer overloads work on a given row pointer instead.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>書き込み用画像データストリーム</summary>
    public interface IImageStream : IDisposable
    {
        /// <summary>高さ</summary>
        int Height { get; }

        /// <summary>幅</summary>
        int Width { get; }

        /// <summary>開く</summary>
        void Open();

        /// <summary>閉じる</summary>
        void Close();

        /// <summary>指定行の先頭に移動</summary>
        void MoveY(int y);

        /// <summary>現在行x座標にデータを書き込む</summary>
        unsafe void WriteValue(void* pLine, int x, byte r, byte g, byte b);

        /// <summary>現在行x座標にデータを書き込む</summary>
        void WriteValue(int x, byte r, byte g, byte b);

        /// <summary>現在行x座標からデータを読み込む</summary>
        unsafe void ReadValue(void* pLine, int x, byte* r, byte* g, byte* b);

        /// <summary>現在行x座標からデータを読み込む</summary>
        unsafe void ReadValue(int x, byte* r, byte* g, byte* b);

        /// <summary>
        /// Returns a raw pointer to row y, which can be passed as pLine to the pointer overloads of
        /// WriteValue and ReadValue.
        /// </summary>
        unsafe void* GetLine(int y);
    }
}
