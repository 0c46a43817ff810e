/*
 * Converts between a measurement document's pseudo-color setting and PseudoColorIndex, and
 * computes a zoom factor from the viewer's shape ratio. Both enum conversions go by member name,
 * so a name present in one enum and missing from the other makes Enum.Parse throw. White is
 * handled apart from the name mapping: it is stored as a one-color user palette and read back from
 * PseudoColors.User. GetZoom clamps the shape ratio to the viewer's translate limits and passes it
 * to GetZoomByShapeRatio. That method divides out the zoom ratio and corrects for how the image's
 * aspect compares with the client area's.
 */
using System;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;
using MiraTo.M3DUI.D3View;
using MiraTo.D3Viewer.Core;
using System.Windows.Forms;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.D2Model.Drawing;

namespace MiraTo.M3DApp.D3View
{
    public static class D3ViewUtility
    {
        //擬似色を設定
        public static void SetPseudoColors(D3MeasurementDocument document, PseudoColorIndex colorIndex)
        {
            D3ViewerData data = document.Data;
            //0～10：輝度表示
            if (colorIndex != PseudoColorIndex.White)
            {
                // The index is matched to PseudoColors by name, so both enums must share the names
                // they map.
                string argName = colorIndex.ToString();
                PseudoColors newPseudoColor =
                    (PseudoColors)Enum.Parse(typeof(PseudoColors), argName);
                data.ApplicationData.PseudoColor = newPseudoColor;
            }
            else//White：プロファイル表示
            {
                // Every User setting reads back as White in ConvertToPseudoColorIndex, whatever
                // palette it holds.
                data.ApplicationData.PseudoPalette = new System.Drawing.Color[] { System.Drawing.Color.White };
                data.ApplicationData.PseudoColor = PseudoColors.User;
            }
        }

        //設定されている擬似色を列挙型に変換
        public static PseudoColorIndex ConvertToPseudoColorIndex(D3MeasurementDocument document)
        {
            PseudoColors pColor = document.Data.ApplicationData.PseudoColor;
            if (pColor == PseudoColors.User)
                return PseudoColorIndex.White;
            string argName = pColor.ToString();
            // PseudoColors names other than User must exist in PseudoColorIndex, or Enum.Parse
            // throws.
            return (PseudoColorIndex)Enum.Parse(typeof(PseudoColorIndex), argName);
        }

        public static double GetZoom(IDocumentForm documentForm, D3ViewConfig d3ViewConfig)
        {
            // 倍率[mm/画素]を求める
            // 設定している遠近感を反映した倍率になる
            double zoom = documentForm.D3ViewerControl.GetShapeRatio(d3ViewConfig.Height);
            // 上下限を超えないように調整してやる
            zoom = Math.Min(-D3ViewerControl.TranslateMin, zoom);
            zoom = Math.Max(-D3ViewerControl.TranslateMax, zoom);
            // mm/画素しか分からないので、ズーム比分を逆算してやる
            return GetZoomByShapeRatio(documentForm, d3ViewConfig.ZoomRatio, zoom);
        }

        public static double GetZoomByShapeRatio(IDocumentForm documentForm, double zoomRatio, double shapeRatio)
        {
            D3ViewerControl viewerControl = documentForm.D3ViewerControl;
            // 画像の大きさ
            Size imageSize = viewerControl.D3ViewerData.ModelData.ImageSize;
            // D3Viewerのクライアント領域の大きさ
            Size viewSize = ((Control)viewerControl).ClientSize;
            // 縦横比を計算
            double xrate = (double)imageSize.Width / viewSize.Width;
            double yrate = (double)imageSize.Height / viewSize.Height;

            // shapeRatioはズーム後の（手前なら指定した大きさに見える）倍率なので、ズーム比を逆算してやる
            double result = shapeRatio / zoomRatio;
            if (xrate > yrate)
            {
                // D3Viewerのクライアント領域が横長だった場合は補正してやる
                result /= (yrate / xrate);
            }
            return result;
        }
    }
}
