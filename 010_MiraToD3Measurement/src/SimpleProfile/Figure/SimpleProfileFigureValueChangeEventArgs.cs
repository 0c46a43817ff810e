using System.Linq;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// SimpleProfileFigureValueChanged イベント用のイベント引数データを格納するクラスです。
    /// </summary>
    public class SimpleProfileFigureValueChangeEventArgs : System.EventArgs
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="names">変更された値の名前の一覧。</param>
        public SimpleProfileFigureValueChangeEventArgs(params string[] names)
        {
            // The array is stored as given, and passing an explicit null leaves ValueNames null.
            this.ValueNames = names;
        }

        /// <summary>
        /// 変更されたデータの name が含まれる場合は true, 含まれない場合は false を返します。
        /// </summary>
        /// <param name="name">確認するデータ。</param>
        /// <returns>変更されたデータの情報に指定された値が含まれていたかどうか。</returns>
        public bool ContainsValueName(string name)
        {
            // A null list counts as containing no names, so the empty name raised by
            // SimpleProfileCurve only matches a check for "".
            return this.ValueNames == null ? false : this.ValueNames.Contains(name);
        }
        /// <summary>
        /// 変更された値の名前の一覧。
        /// </summary>
        public string[] ValueNames { get; }
    }
}
