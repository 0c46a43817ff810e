using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 粗さ曲線線図形描画クラス。
    /// </summary>
    internal class SimpleProfileRoughnessCurveDrawer : SimpleProfileCurveDrawerBase<SimpleProfileRoughnessCurve>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SimpleProfileRoughnessCurveDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }
    }
}
