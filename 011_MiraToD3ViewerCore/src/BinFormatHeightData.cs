/*
 * Holds a 16-bit gray height image together with the size of the measurement grid behind it, a
 * calibration factor, minimum and maximum values, and two lookup tables with one entry per grid
 * column and per grid row. The Dib constructor, resizing and clipping each set the grid size first
 * and then fill both tables with MapUtil.CreateDataLineMap from the grid and image sizes. A raw
 * data block, while held, is exposed through RawData. It is freed by ReleaseRawData or by Dispose,
 * and UpdateRawData needs it to be still held. Scan inversion reverses the row table in step with
 * the image.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Utility;

using Util = MiraTo.D3Viewer.Core.Utility.D3Utility;
namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// BINTransferでデコードしたデータをTIF出力するためのバッファを保持するクラス
    /// </summary>
    public partial class BinFormatHeightData : HeightData
    {
        /// <summary>
        /// データサイズ
        /// </summary>
        Size m_dataSize;
        /// <summary>
        /// データ格納領域
        /// </summary>
        MemoryBlock m_data;
        /// <summary>
        /// 最低値
        /// </summary>
        float m_dataMinValue;
        /// <summary>
        /// 最大値
        /// </summary>
        float m_dataMaxValue;
        /// <summary>
        /// 係数
        /// </summary>
        float m_dataCalib;

        /// <summary>
        /// x方向の画素位置から、ラスター位置を逆算するテーブル。
        /// 使われない可能性があるため、遅延展開する。
        /// </summary>
        int[] m_imageXLineMap;

        /// <summary>
        /// y方向の画素位置から、ラスター位置を逆算するテーブル。
        /// 使われない可能性があるため、遅延展開する。
        /// </summary>
        int[] m_imageYLineMap;

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ（16bitGrayビットマップのデータを監視し、画像を更新する機能を持つ)
        /// </summary>
        /// <param name="dibHeight">画像データ</param>
        private BinFormatHeightData(Dib dibHeight)
            : base(dibHeight)
        {
        }

        /// <summary>
        /// コンストラクタ（16bitGrayビットマップのデータを監視し、画像を更新する機能を持つ)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="dataSize"></param>
        /// <param name="imageSize"></param>
        internal BinFormatHeightData(MemoryBlock data, System.Drawing.Size dataSize, System.Drawing.Size imageSize) : base(new Dib(imageSize.Width, imageSize.Height, ImageTypes.Gray16))
        {
            // Set to true only after every step has finished, so the finally block disposes the
            // base part if AnalyzeData or DibMemoryManager.Free throws.
            bool success = false;

            try
            {
                // データ用のバッファを作成
                m_dataSize = dataSize;
                // Runs before the block is handed to DibMemoryManager.Free below, so it is still
                // given live memory.
                AnalyzeData(data);

                //データバッファは画素データの取り出しを行うだけならいらないので
                //使っていない領域はメモリを解放する
                DibMemoryManager.Free(data);

                success = true;
            }
            finally
            {
                if (!success)
                {
                    // Calls the base implementation directly, so this class's own release step
                    // does not run on a half-built object; only the base part holding the new Dib
                    // is disposed.
                    base.Dispose(true);
                }
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="dibHeight"></param>
        /// <param name="dataSize"></param>
        /// <param name="dataCalib"></param>
        /// <param name="dataMinValue"></param>
        /// <param name="dataMaxValue"></param>
        public BinFormatHeightData(Dib dibHeight, Size dataSize, float dataCalib, float dataMinValue, float dataMaxValue) : base(dibHeight)
        {
            // Same guard as above: a throw while building the tables disposes the base part
            // holding dibHeight.
            bool success = false;
            try
            {
                // データ用のバッファを作成
                m_dataSize = dataSize;
                m_dataMinValue = dataMinValue;
                m_dataMaxValue = dataMaxValue;
                m_dataCalib = dataCalib;

                // マップ生成
                m_imageXLineMap = new int[m_dataSize.Width];
                // Both tables are sized by the grid, not the image; a 400x300 grid gives 400
                // column entries and 300 row entries, whatever the image size.
                m_imageYLineMap = new int[m_dataSize.Height];
                Size imageSize = dibHeight.Size;

                // Fills both arrays in place, so they must already exist at the grid length.
                MapUtil.CreateDataLineMap(m_dataSize, imageSize, m_imageXLineMap, m_imageYLineMap);

                success = true;
            }finally
            {
                if(!success)
                {
                    base.Dispose(true);
                }
            }
        }

        #endregion

        /// <summary>
        /// 自クラスで保持している各種リソースの解放。
        /// </summary>
        private void ReleaseMyResources()
        {
            // 高さ生データバッファ
            ReleaseRawData();

            // マップ
            m_imageXLineMap = null;
            // After this, InvertScanDirection skips the row table because it checks for null.
            m_imageYLineMap = null;
        }

        #region プロパティ

        /// <summary>
        /// データのサイズ
        /// </summary>
        public Size DataSize
        {
            get { return m_dataSize; }
        }

        /// <summary>
        /// 最小値
        /// </summary>
        public float DataMinValue
        {
            get { return m_dataMinValue; }
        }

        /// <summary>
        /// 最大値
        /// </summary>
        public float DataMaxValue
        {
            get{ return m_dataMaxValue; }
        }

        /// <summary>
        /// 係数値
        /// </summary>
        public float DataCalibration
        {
            get{ return m_dataCalib; }
        }

        /// <summary>
        /// 生データ参照。このデータが不要になったら、ReleaseRawDataを呼んで
        /// 解放すること。
        /// </summary>
        public IntPtr RawData
        {
            get
            {
                // Reads the field once into a local, so the null test and the Address read use the
                // same block.
                MemoryBlock blk = m_data;
                if (blk != null)
                {
                    return blk.Address;
                }
                else
                {
                    return IntPtr.Zero;
                }
            }
        }

        #endregion

        #region パブリック関数

        /// <summary>
        /// 複製する。
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            // The private constructor sets no grid fields; the new object gets a blank image of
            // the same pixel size, and Copy then takes over the state from this one.
            var obj = new BinFormatHeightData(new Dib(this.ImageWidth, this.ImageHeight, ImageTypes.Gray16));
            obj.Copy(this);
            return obj;
        }

        /// <summary>
        /// リサイズしたデータを返す。
        /// </summary>
        /// <param name="size">リサイズ後のサイズ</param>
        /// <returns></returns>
        public override HeightData GetResizeData(Size size)
        {
            Size MySize = ImageSize;
            // An equal size skips scaling and returns an independent copy.
            if (size == MySize)
            {
                return (HeightData)Clone();
            }
            else
            {
                // resize後のデータサイズを求める
                double fx = (double)size.Width / this.ImageWidth;
                double fy = (double)size.Height / this.ImageHeight;
                // The cast truncates, so a 400x300 grid becomes 200x150, but a 3-wide grid becomes
                // 1, not 1.5.
                int newDataWidth = (int)(m_dataSize.Width * fx);
                int newDataHeight = (int)(m_dataSize.Height * fy);
                var data = new BinFormatHeightData(Util.Resize(DibHeight, size));

                // サイズとマップを変更
                data.m_dataSize = new Size(newDataWidth, newDataHeight);
                // New tables at the new grid length, filled against the target image size so they
                // match the resized image.
                data.m_imageXLineMap = new int[newDataWidth];
                data.m_imageYLineMap = new int[newDataHeight];
                MapUtil.CreateDataLineMap(data.m_dataSize, size, data.m_imageXLineMap, data.m_imageYLineMap);

                // 他の属性もコピー
                data.m_dataCalib = m_dataCalib;
                data.m_dataMinValue = m_dataMinValue;
                data.m_dataMaxValue = m_dataMaxValue;
                return data;
            }
        }

        /// <summary>
        /// クリッピングした部分を返す
        /// </summary>
        /// <param name="rect">クリッピングする領域</param>
        /// <returns></returns>
        public override HeightData GetClippingData(Rectangle rect)
        {
            BinFormatHeightData data;

            Debug.Assert(this.DibHeight != null);

            //=////// クリッピングした領域を切り出す
            Dib dibHeight = DibHeight.GetClippingData(rect);
            // The clipped object starts with only its image; the grid size, attributes and tables
            // are set below.
            data = new BinFormatHeightData(dibHeight);

            // サイズを計算する
            double fx = (double)rect.Width / ImageWidth;
            double fy = (double)rect.Height / ImageHeight;
            Size size = new Size((int)(m_dataSize.Width * fx), (int)(m_dataSize.Height * fy));
            // Keeps both table lengths at least 1; for example, a 3-pixel-wide clip of a
            // 1000-pixel image with a 100-wide grid gives 0.3, truncated to 0, then raised to 1.
            size.Width = Math.Max(size.Width, 1);
            size.Height = Math.Max(size.Height, 1);

            //=////// 属性をコピー
            data.m_dataSize = size;
            data.m_dataCalib = m_dataCalib;
            data.m_dataMinValue = m_dataMinValue;
            data.m_dataMaxValue = m_dataMaxValue;

            // マップを作り直す
            int[] mapX = new int[size.Width];
            int[] mapY = new int[size.Height];
            Size imageSize = dibHeight.Size;
            MapUtil.CreateDataLineMap(size, imageSize, mapX, mapY);
            data.m_imageXLineMap = mapX;
            data.m_imageYLineMap = mapY;
            return data;
        }

        /// <summary>
        /// 画像データのスキャン方向を反転する。
        /// </summary>
        public override void InvertScanDirection()
        {
            // The image is flipped first; only the row table changes here, and the column table is
            // left as it is.
            base.InvertScanDirection();

            // マッピングを反転（未展開なら何もしない）
            if(m_imageYLineMap != null){
                // j + Length is the mirror index Length-1-i; with 5 entries, 0 swaps with 4 and 1
                // with 3, and the middle entry 2 stays.
                for(int i=0, j=-1; i<m_imageYLineMap.Length / 2; ++i, --j)
                {
                    // ただのスワップ。
                    int a = m_imageYLineMap[i];
                    m_imageYLineMap[i] = m_imageYLineMap[j + m_imageYLineMap.Length];
                    m_imageYLineMap[m_imageYLineMap.Length + j] = a;
                }
            }
        }

        /// <summary>
        /// EndUpdate時に呼び出される。
        /// </summary>
        public override void EndUpdate()
        {
            // Adds nothing to the base behaviour.
            base.EndUpdate();
        }

        /// <summary>
        /// 生画像データを解放する。参照者がまだ居た場合は、メモリ参照問題が
        /// 発生するので注意！
        /// </summary>
        public void ReleaseRawData()
        {
            // The field is cleared only after a successful free, and a second call does nothing
            // because the field is then null.
            MemoryBlock blk = m_data;
            if (blk != null)
            {
                DibMemoryManager.Free(blk);
                m_data = null;
            }
        }

        /// <summary>
        /// 生画像データを再計算する。生データを保持していない場合は、例外を送出する。
        /// </summary>
        public void UpdateRawData()
        {
            MemoryBlock blk = m_data;
            if (blk == null)
            {
                // After ReleaseRawData, or if no block was ever held, there is nothing to
                // recompute from.
                throw new InvalidOperationException();
            }
            AnalyzeData(blk);
        }
        #endregion

        /// <summary>
        /// デストラクタ
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // On the disposing path the table and raw block are released first; the finally block
            // then makes the base Dispose run even if that release throws.
            if (disposing)
            {
                try
                {
                    this.ReleaseMyResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                // On the finalizer path only the base cleanup runs, and this class's own release
                // step is skipped.
                base.Dispose(false);
            }
        }

    }
}
