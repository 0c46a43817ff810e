/*
 * Holds the settings of a circle drawn with a radius label: its center and radius, each with its
 * own calibration unit, a label offset, and whether the mouse is over it. The class does no
 * conversion itself. ExtendSerrationCircleDrawer converts these values into chart units and uses
 * IsMousePoint to choose the pointed color.
 */
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile.Extend.Serration
{
    /// <summary>
    /// 設定時などに使う、半径表示付き円の情報を持つクラスです。
    /// </summary>
    class ExtendSerrationCircle
    {
        /// <summary>
        /// 中心座標のX単位を取得または設定します。
        /// </summary>
        public CalibrationUnit XUnit
        {
            get { return xUnit; }
            set { xUnit = value; }
        }
        private CalibrationUnit xUnit;


        /// <summary>
        /// 中心座標のY単位を取得または設定します。
        /// </summary>
        public CalibrationUnit YUnit
        {
            get { return yUnit; }
            set { yUnit = value; }
        }
        private CalibrationUnit yUnit;

        /// <summary>
        /// 半径を取得または設定します。
        /// </summary>
        public decimal Radius
        {
            get { return radius; }
            set { radius = value; }
        }
        private decimal radius;

        /// <summary>
        /// 半径の単位を取得または設定します。
        /// </summary>
        public CalibrationUnit RadiusUnit
        {
            get { return radiusUnit; }
            set { radiusUnit = value; }
        }
        private CalibrationUnit radiusUnit;


        /// <summary>
        /// 中心点を取得または設定します。
        /// </summary>
        public PointF Center
        {
            get { return center; }
            set { center = value; }
        }
        private PointF center;


        /// <summary>
        /// 半径表示線の座標を取得または設定します。
        /// </summary>
        public PointF RadiusLabelLocation
        {
            // This value is an offset from Center rather than an absolute point; the drawer adds
            // the two together.
            get { return radiusLabelLocation; }
            set { radiusLabelLocation = value; }
        }
        private PointF radiusLabelLocation;

        /// <summary>
        /// 半径表示文字列を取得します。
        /// </summary>
        public string RadiusLabelText
        {
            get
            {
                // The unit text comes from the application's display-string table for RadiusUnit,
                // converted to the viewer's unit type. Radius is printed with decimal's default
                // formatting, so a radius of 1.50 prints as "1.50", followed by a space and that
                // unit text.
                string unitString=M3DProperties.AppProperties.CalibrationUnitDisplayString.GetDisplayString(Calibration.ParseToD3ViewerCalibUnit(RadiusUnit));

                return string.Format("{0} {1}", Radius, unitString);
            }
        }


        /// <summary>
        /// マウスポインタと一緒に表示されるかどうかを取得または設定します。
        /// </summary>
        public bool IsMousePoint
        {
            get { return point; }
            set { point = value; }
        }
        /// <summary>
        /// Backing field for IsMousePoint; when set, the drawer uses the pointed color instead of
        /// the circle color.
        /// </summary>
        private bool point;
    }
}
