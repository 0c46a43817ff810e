/*
 * Holds the text collection, its mouse operation and its renderer for one set of
 * measurement-result texts, and disposes all three together.
 */
using System;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// 測定結果テキスト組み合わせクラス
    /// </summary>
    public class MeasurementResultTextSet : IDisposable
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MeasurementResultTextSet(MeasurementResultTextCollection texts, MeasurementResultTextOperation operation, MeasurementResultTextRenderer renderer)
        {
            this.Texts = texts;
            this.Operation = operation;
            this.Renderer = renderer;
        }
        
        /// <summary>
        /// 終了処理
        /// </summary>
        public void Dispose()
        {
            // The renderer is disposed first so that it detaches from the collection's events
            // before Texts.Dispose removes and disposes every text through RemoveText. The
            // operation follows, and the collection goes last.
            if (this.Renderer != null)
            {
                this.Renderer.Dispose();
                // Each member is set to null after disposal, so a second Dispose call does
                // nothing.
                this.Renderer = null;
            }
            if (this.Operation != null)
            {
                this.Operation.Dispose();
                this.Operation = null;
            }
            if (this.Texts != null)
            {
                this.Texts.Dispose();
                this.Texts = null;
            }
        }

        /// <summary>
        /// 測定結果テキスト
        /// </summary>
        public MeasurementResultTextCollection Texts { get; private set; }

        /// <summary>
        /// 測定結果テキスト操作
        /// </summary>
        public MeasurementResultTextOperation Operation { get; private set; }

        /// <summary>
        /// 測定結果テキストレンダラー
        /// </summary>
        public MeasurementResultTextRenderer Renderer { get; private set; }
    }
}
