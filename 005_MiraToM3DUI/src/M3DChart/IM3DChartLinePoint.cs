using Steema.TeeChart.Drawing;
using System.Drawing;

namespace MiraTo.M3DUI.M3DChart
{
    //IM3DChartLinePoint
    public interface IM3DChartLinePoint
    {
        //描画処理
        void Draw(Graphics3D g, Color color, int x, int y);
    }
}
