/*
 * Draws the upper-area polygon with the polygon drawing of its base, changing only the default
 * colour.
 */
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 上限エリアポリゴン描画クラス。
    /// </summary>
    internal class SimpleProfileUpperAreaPolygonDrawer : SimpleProfilePolygonDrawerBase<SimpleProfileUpperAreaPolygon>
    {
        public SimpleProfileUpperAreaPolygonDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        {
            // Red with alpha 50 of 255, mostly transparent.
            this.Color = Color.FromArgb(50, Color.Red);
        }
    }
}
