namespace MiraTo.M3DApp.Common.MeasurementResult
{
    using MiraTo.D3Measurement;
    using MiraTo.D3Viewer.Core;

    /// <summary>
    /// D3コントロール用テキストコレクション.
    /// </summary>
    public class MeasurementResultD3FlagCollection : MeasurementResultTextCollection
    {
        #region フィールド.
        /// <summary>
        /// Read when texts are created, so it must stay valid until the collection is disposed.
        /// </summary>
        private D3ViewerControl d3Control;
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MeasurementResultD3FlagCollection"/> class.
        /// 計測結果テキストリストを初期化する。.
        /// </summary>
        /// <param name="d3Control">計測結果のフラグを表示している<see cref="D3ViewerControl"/>.</param>
        /// <param name="results">計測結果リスト.</param>
        public MeasurementResultD3FlagCollection(D3ViewerControl d3Control, ResultCollection results)
            : base(results)
        {
            this.d3Control = d3Control;
        }

        /// <summary>
        /// リソースを破棄する。.
        /// </summary>
        public override void Dispose()
        {
            // Released before base disposal; CreateText would fail if the base called it during
            // Dispose.
            this.d3Control = null;
            base.Dispose();
        }

        #region protected method
        /// <summary>
        /// テキストインスタンスを生成する.
        /// </summary>
        /// <param name="result">計測結果.</param>
        /// <returns>
        /// <see cref="MeasurementResultText"/>.
        /// </returns>
        protected override IMeasurementResultText CreateText(IMeasurementResult result)
        {
            // The base may return null, in which case no flag initialization is done and null is
            // passed on.
            IMeasurementResultText text = base.CreateText(result);
            if (text != null)
            {
                ((IMeasurementResultD3Flag)text).Initialize(this.d3Control.D3ViewerData, this.d3Control.Renderer, this.Numbering, result);
            }

            return text;
        }
        #endregion
    }
}
