using System.Drawing;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>Tdvファイルなどの３次元ファイルの読み込み・書き込みを提供するクラスが実装するインターフェイス</summary>
    public interface IFilePersister
    {
        /// <summary>テクスチャが必要か判定プロパティ</summary>
        /// <remarks>D3ViewerDataを作成するには通常必要となるが、必要ないロード処理の場合その旨を知らせるために用いる。</remarks>
        bool IsNeedsTexture { [return: MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>指定ファイルを読み込みD3ViewerDataオブジェクトを作成する</summary>
        D3ViewerData Load(string strFileName, IFileLoadParameter parameter);

        /// <summary>指定ファイルにD3ViewerDataの矩形を保存する</summary>
        void Save(string strFileName, D3ViewerData data, Rectangle rect);

        /// <summary>指定ファイルにD3ViewerDataの矩形を保存する、バックグラウンドワーカ可</summary>
        void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker);

        /// <summary>指定ファイルにD3ViewerDataを保存する</summary>
        void Save(string strFileName, D3ViewerData data);
    }
}
