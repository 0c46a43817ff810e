using System;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>読み取り用ブラストネスデータストリーム</summary>
    public interface IBrightnessDataStream : IDisposable
    {
        /// <summary>開く</summary>
        void Open();

        /// <summary>閉じる</summary>
        void Close();

        /// <summary>指定行に移動</summary>
        void MoveY(int y);

        /// <summary>現在行x座標のデータを読み込む</summary>
        int ReadPixelValue(int x);
    }
}
