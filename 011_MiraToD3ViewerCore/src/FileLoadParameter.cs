/*
 * Carries two sizes for loading a file: the area used to show a D2Model and the texture size used
 * for the 3D view. Both are plain settable values, and the Dispose pattern here has no resources
 * to release.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public class FileLoadParameter : IFileLoadParameter
    {
        private Size m_d2ImageSize;
        private int m_d3TextureImageSize;

        public FileLoadParameter()
        {
            // Size.Empty and 0 are the starting values until a caller assigns real sizes.
            m_d2ImageSize = Size.Empty;
            m_d3TextureImageSize = 0;
        }

        /// <summary>
        /// D2Model を使用する場合に D2Model を表示する領域の大きさを取得もしくは設定します。
        /// </summary>
        public virtual Size D2ImageSize
        {
            get { return m_d2ImageSize; }
            set { m_d2ImageSize = value; }
        }

        /// <summary>
        /// テクスチャ画像として生成する際のサイズを取得もしくは設定します。
        /// </summary>
        public virtual Int32 D3TextureImageSize
        {
            get { return m_d3TextureImageSize; }
            set { m_d3TextureImageSize = value; }
        }

        /**
     * <summary>管理しているリソースをすべて解放します。(派生クラスで処理を記述します。)</summary>
     * <remarks>Dispose() から呼ばれます。</remarks>
     */
        protected virtual void Dispose(bool disposing)
        {
            // 派生クラスで Dispose() を実装してください。
            // disposing を判別に使用し、管理しているそれぞれのリソースを開放します。
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // The base Dispose(bool) is empty, so this only matters for derived classes that
            // override it.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
