using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 比較基準曲線図形描画クラス。
    /// </summary>
    internal class SimpleProfileComparisonBaseCurveDrawer
        : SimpleProfileCurveDrawerBase<SimpleProfileComparisonBaseCurve>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SimpleProfileComparisonBaseCurveDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }
    }
}
