/*
 * Converts between an image Y pixel position and a calibrated display value for a functional-value
 * input component. CalcDisplayValue passes the pixel through the coordinate data's Y mapping and
 * then the calibration, and CalcOrgValue runs the same two steps in reverse. Both objects are
 * taken in the constructor and used on every call, so neither may be left unset.
 */
using MiraTo.D3Measurement;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DApp.Common.Forms
{
    /// <summary>
    /// 関数値の入力部品内部で保持されている関数（画像座標系Y単位系関数）
    /// </summary>
    public class FunctionalValuedCommYCoordinateFunction : IFunctionalValuedCommandComponentFunction
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FunctionalValuedCommYCoordinateFunction(Calibration calib, ImageCoordinateData coordinate)
        {
            this.calib = calib;
            this.coordinate = coordinate;
        }

        #region IFunctionalValuedCommandComponentFunction メンバ

        /// <summary>
        /// orgValueをディスプレイの単位の数値に変換し、それを返します。
        /// </summary>
        /// <param name="orgValue">変換対象の数値（画素）</param>
        /// <returns>変換した数値（単位系）</returns>
        public double CalcDisplayValue(int orgValue)
        {
            // The coordinate mapping runs first, so the calibration works on a coordinate-system
            // value rather than on a raw pixel index.
            int coordinateValue = coordinate.GetCoordinateYValue(orgValue);
            return calib.GetCalibValue(coordinateValue);
        }

        /// <summary>
        /// dispValueをディスプレイの単位から元の数値に戻し、その数値を返します。
        /// </summary>
        /// <param name="dispValue">元に戻す数値（単位系）</param>
        /// <returns>変換した数値（画素）</returns>
        public int CalcOrgValue(double dispValue)
        {
            // This is the reverse order of CalcDisplayValue: the calibration is undone to an
            // integer coordinate value, and that value is then turned back into an image Y pixel.
            int value = calib.CalcOriginalValue(dispValue);
            return coordinate.GetImageY(value);
        }

        #endregion

        private Calibration calib;
        private ImageCoordinateData coordinate;
    }
}
