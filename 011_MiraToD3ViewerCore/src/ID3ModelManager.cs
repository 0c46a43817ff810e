using System;
using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>３Dモデルを管理するマネージャのインターフェイス</summary>
    public interface ID3ModelManager
    {
        /// <summary>モデル追加に成功した場合に発生する</summary>
        event EventHandler Added;

        /// <summary>モデル数</summary>
        int ModelCount { get; }

        /// <summary>モデルを追加</summary>
        void Add(ID3Model model);

        /// <summary>指定位置にモデルを挿入</summary>
        void Insert(int index, ID3Model model);

        /// <summary>モデルを削除</summary>
        void Remove(ID3Model model);

        /// <summary>モデルを最前面へ</summary>
        void BringToFront(ID3Model model);

        /// <summary>モデルを最背面へ</summary>
        void SendToBack(ID3Model model);

        /// <summary>指定位置のモデルを取得</summary>
        ID3Model GetAt(int index);
    }
}
