/*
 * A text collection for the 2D control. The base class creates each text, and this class then
 * initializes it as a 2D label with its result and the collection's Numbering. Dispose adds no
 * work of its own.
 */
namespace MiraTo.M3DApp.Common.MeasurementResult
{
    using MiraTo.D3Measurement;

    /// <summary>
    /// D2コントロール用ラベルコレクション.
    /// </summary>
    public class MeasurementResultD2LabelCollection : MeasurementResultTextCollection
    {
        /// <summary>
        /// Initializes 計測結果テキストリストを初期化する。
        /// </summary>
        /// <param name="results">計測結果リストの情報.</param>
        public MeasurementResultD2LabelCollection(ResultCollection results)
            : base(results)
        {
        }

        /// <summary>
        /// リソースを破棄する。
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
        }
        #region protected method
        /// <summary>
        /// ラベルを生成して初期化する。.
        /// </summary>
        /// <param name="result">計測結果.</param>
        /// <returns><see cref="MeasurementResultD2Label"/>.</returns>
        protected override IMeasurementResultText CreateText(IMeasurementResult result)
        {
            // When the base returns null, the label initialization is skipped and null is passed
            // on. Otherwise the cast requires the text to implement IMeasurementResultD2Label.
            IMeasurementResultText text = base.CreateText(result);
            if (text != null)
            {
                ((IMeasurementResultD2Label)text).Initialize(result, this.Numbering);
            }

            return text;
        }
        #endregion
    }
}
