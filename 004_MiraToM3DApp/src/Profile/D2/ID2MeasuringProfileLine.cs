using System.Drawing;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.Profile.D2
{
    /// <summary>
    /// 2Dビューで計測中のプロファイル線です。表示の設定は <see cref="D2ProfileModelDrawer"/> から渡されます。
    /// </summary>
    public interface ID2MeasuringProfileLine : ID2Model
    {
        /// <summary>線の色</summary>
        Color Color { set; }

        /// <summary>選択時の線の色</summary>
        Color SelectedColor { set; }

        /// <summary>線上に描くプロファイル波形の色</summary>
        Color DirectProfileColor { set; }

        /// <summary>線の太さ</summary>
        int LineWidth { set; }

        /// <summary>線上にプロファイル波形を描くかどうか</summary>
        bool VisibleProfile { set; }
    }
}
