/*
 * Holds a measurement result, the measurement items shown from it, a default alignment and an
 * optional default origin, plus a display position the user can set. Setting that position raises
 * a change notification through RaiseValueChanged only when the value really differs. Clone
 * rebuilds a label from the four constructor values only, so the copy starts with no Location;
 * CopyValue then copies just Location from another label. CreateWithSameConfiguration moves the
 * same item selection onto a new result by matching item positions, and it keeps the current
 * Location.
 */
using System.Drawing;

using MiraTo.D3Measurement;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D3Measurement.SimpleProfile.Measurement;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Figure {
    /// <summary>
    ///結果ラベルオブジェクトです。
    /// </summary>
    class SimpleProfileResultLabel : SimpleProfileFigure {
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="result">測定結果オブジェクト</param>
        /// <param name="measurementItems">測定項目配列</param>
        /// <param name="defaulaAlignment">標準アライメント</param>
        /// <param name="defaultOrgLocation">標準オリジン位置</param>
        public SimpleProfileResultLabel(ISimpleProfileResult result, MeasurementItem[] measurementItems,
                                        ContentAlignment defaulaAlignment, Point? defaultOrgLocation = null) {
            // The array reference is stored as given and is not copied. The single-item
            // constructor wraps its item in a one-element array and chains to this one.
            this.Result = result;
            this.MeasurementItems = measurementItems;
            this.DefaultAlignment = defaulaAlignment;
            this.DefaultOrgLocation = defaultOrgLocation;
        }

        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="result">測定結果オブジェクト</param>
        /// <param name="measurementItem">測定項目</param>
        /// <param name="defaulaAlignment">標準アライメント</param>
        /// <param name="defaultOrgLocation">標準オリジン位置</param>
        public SimpleProfileResultLabel(ISimpleProfileResult result, MeasurementItem measurementItem,
                                        ContentAlignment defaulaAlignment, Point? defaultOrgLocation = null)
            : this(result, new MeasurementItem[] { measurementItem }, defaulaAlignment, defaultOrgLocation) {
        }

        /// <summary>
        /// 標準アライメント
        /// </summary>
        public ContentAlignment DefaultAlignment { get; }

        /// <summary>
        /// 標準オリジン位置
        /// </summary>
        public Point? DefaultOrgLocation { get; }

        /// <summary>
        /// ラベルの表示位置を取得、設定します。
        /// </summary>
        public Point? Location {
            get { return this.location; }
            set {
                // Nullable Equals checks HasValue first and then compares the Point. So null to
                // null raises nothing, while null to (0,0) counts as a change and notifies.
                if (!value.Equals(this.location)) {
                    this.location = value;
                    RaiseValueChanged(nameof(Location));
                }
            }
        }
        Point? location;

        /// <summary>
        /// 結果オブジェクト
        /// </summary>
        public ISimpleProfileResult Result { get; }

        /// <summary>
        /// 測定オブジェクト
        /// </summary>
        public MeasurementItem[] MeasurementItems { get; }

        /// <summary>
        /// オブジェクトのクローンを生成します。
        /// </summary>
        /// <returns>オブジェクト</returns>
        public override ISimpleProfileFigure Clone()
            => new SimpleProfileResultLabel(this.Result, this.MeasurementItems, this.DefaultAlignment, this.DefaultOrgLocation);

        /// <summary>
        /// オブジェクトの内容を他オブジェクトの値から複写します。
        /// </summary>
        /// <param name="src">複写元オブジェクト</param>
        public override void CopyValue(ISimpleProfileFigure src) {
            // A source of any other figure type is ignored, and this label stays unchanged.
            if (src is SimpleProfileResultLabel) {
                var resultLabel = (SimpleProfileResultLabel)src;
                this.Location = resultLabel.Location;
            }
        }

        /// <summary>
        /// オブジェクトの設定を複製して、結果オブジェクトを変更したオブジェクトを生成します。
        /// </summary>
        /// <param name="result">結果オブジェクト</param>
        /// <returns>生成したオブジェクト</returns>
        public SimpleProfileResultLabel CreateWithSameConfiguration(ISimpleProfileResult result) {
            var items = new System.Collections.Generic.List<MeasurementItem>();
            foreach (var item in this.MeasurementItems) {
                // Items are mapped by position, not by identity. An item found at index 2 of the
                // old result's Items is replaced by result.Items[2]. An item missing from the old
                // result (index -1), or one whose index is past the end of the new result's Items,
                // is dropped. The new label can therefore carry fewer items, or none.
                var index = System.Array.IndexOf(this.Result.Items, item);
                if ((0 <= index) && (index < result.Items.Length)) {
                    items.Add(result.Items[index]);
                }
            }
            // Location is assigned through the property. The new label raises one change
            // notification when the copied location is non-null, and none when it is null.
            return new SimpleProfileResultLabel(result, items.ToArray(), this.DefaultAlignment, this.DefaultOrgLocation) {
                Location = this.Location,
            };
        }
    }
}
