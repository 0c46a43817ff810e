/*
 * Draws the lower-area polygon with the polygon drawing of its base, changing only the default
 * colour.
 */
using System.Drawing;
using MiraTo.D3Measurement.SimpleProfile.Figure;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.FigureDrawer
{
    /// <summary>
    /// 下限エリアポリゴン描画クラス。
    /// </summary>
    internal class SimpleProfileLowerAreaPolygonDrawer : SimpleProfilePolygonDrawerBase<SimpleProfileLowerAreaPolygon>
    {
        public SimpleProfileLowerAreaPolygonDrawer(SimpleProfileFigureEditingMarkDrawer editingMarkDrawer)
            : base(editingMarkDrawer)
        {
            // Blue with alpha 50 of 255, mostly transparent.
            this.Color = Color.FromArgb(50, Color.Blue);
        }
    }
}
