using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// うねり曲線線図形描画クラス。
    /// </summary>
    internal class SimpleProfileWavinessCurveDrawer : SimpleProfileCurveDrawerBase<SimpleProfileWavinessCurve>
    {
        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public SimpleProfileWavinessCurveDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        { }
    }
}
