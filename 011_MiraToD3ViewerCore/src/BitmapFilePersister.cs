/*
 * Saves a whole Dib by building a rectangle that covers all its pixels from the origin and passing
 * it to the rectangle-taking Save overload.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// ビットマップファイル永続化処理 (Bitmap,TIF)
    /// </summary>
    public partial class BitmapFilePersister
    {
        public BitmapFilePersister() { }

        #region public メソッド

        /// <summary>
        /// 引数で指定されたTIFFデータをファイルに出力
        /// </summary>
        /// <param name="strFileName">ファイル名</param>
        /// <param name="data">出力するデータ</param>
        public void Save(string strFileName, Dib data)
        {
            // The rectangle starts at 0,0 and spans the full width and height, so nothing is
            // clipped.
            Rectangle rect = new Rectangle(0, 0, data.Width, data.Height);
            this.Save(strFileName, data, rect);
        }

        #endregion
    }
}
