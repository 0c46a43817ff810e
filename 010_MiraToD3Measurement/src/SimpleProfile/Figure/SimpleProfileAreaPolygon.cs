namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// 簡易プロファイル用の、面積測定用の多角形オブジェクトを表すクラスです。
    /// </summary>
    public abstract class SimpleProfileAreaPolygon : SimpleProfileFigure, ISimpleProfilePolygon
    {
        /// <summary>
        /// The polygon state lives in this inner object and this class only forwards to it, so its
        /// values are read and written through core.
        /// </summary>
        private SimpleProfilePolygon core = new SimpleProfilePolygon();

        /// <summary>
        /// インスタンスを初期化します。
        /// </summary>
        public SimpleProfileAreaPolygon()
        {
            // The constructor replaces the instance made by the field initializer, so the handler
            // below is attached to the object actually kept.
            this.core = new SimpleProfilePolygon();
            this.core.ValueChanged += Core_ValueChanged;
        }

        /// <summary>
        /// クローンを返します。
        /// </summary>
        /// <returns>現在のオブジェクトのクローン。</returns>
        public override ISimpleProfileFigure Clone()
        {
            // CreateInstance uses the runtime type, so subclasses get a copy of their own type,
            // and each one needs a public parameterless constructor.
            var newObj = (SimpleProfileAreaPolygon)System.Activator.CreateInstance(GetType());
            // The clone's constructor subscribed to its own fresh core, but that object is
            // replaced here by a clone that has no handler, so the handler is attached again.
            newObj.core = (SimpleProfilePolygon)this.core.Clone();
            newObj.core.ValueChanged += newObj.Core_ValueChanged;
            return newObj;
        }

        /// <summary>
        /// このインスタンスに src の値のコピーを行います。
        /// </summary>
        /// <param name="src">コピー元データ。</param>
        public override void CopyValue(ISimpleProfileFigure src)
        {
            core.CopyValue(src);
        }

        /// <summary>
        /// 断面位置データを設定する。
        /// </summary>
        /// <param name="sectionData">断面位置データ。</param>
        public override void SetSectionData(SectionDataNm sectionData)
        {
            // The section data is set on both this object and the inner polygon so that they stay
            // in step.
            base.SetSectionData(sectionData);
            this.core.SetSectionData(sectionData);
        }

        /// <summary>
        /// 指定された頂点の値を設定します。
        /// </summary>
        /// <param name="xValues">X座標の値一覧。</param>
        /// <param name="yValues">Y座標の値一覧。</param>
        public void SetValues(double[] xValues, double[] yValues)
        {
            core.SetValues(xValues, yValues);
        }

        /// <summary>
        /// 頂点の個別数を返す。
        /// </summary>
        public int Count => core.Count;

        /// <summary>
        /// X座標の一覧を返す。
        /// </summary>
        public double[] XValues => core.XValues;

        /// <summary>
        /// Y座標の一覧を返す。
        /// </summary>
        public double[] YValues => core.YValues;

        /// <summary>
        /// Core_ValueChanged イベントハンドラです。
        /// </summary>
        /// <param name="sender">イベント送信元。</param>
        /// <param name="e">イベント引数データ。</param>
        private void Core_ValueChanged(object sender, SimpleProfileFigureValueChangeEventArgs e)
        {
            // The value names from the inner polygon are passed up unchanged, so listeners of this
            // figure see the same names.
            this.RaiseValueChanged(e.ValueNames);
        }
    }
}
