/*
 * Holds a label position with separate X and Y units, and supports copying and comparison by
 * value. Clone copies all three fields into a new object. IsSameValue requires an equal position
 * and equal units, so the same numbers in different units count as different.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Profile.ChartDrawing
{
    /// <summary>
    /// ラベルのデータ
    /// </summary>
    public class ChartLabelData
    {
        PointD location;                //位置。
        CalibrationUnit xUnit;          //位置のX軸単位
        CalibrationUnit yUnit;          //位置のY軸単位

        /// <summary>
        /// 設定値
        /// </summary>
        public PointD Location
        {
            get { return location; }
            set { location = value; }
        }

        /// <summary>
        /// 設定値
        /// </summary>
        public CalibrationUnit XUnit
        {
            get { return xUnit; }
            set { xUnit = value; }
        }

        /// <summary>
        /// 設定値
        /// </summary>
        public CalibrationUnit YUnit
        {
            get { return yUnit; }
            set { yUnit = value; }
        }

        /// <summary>
        /// オブジェクトの複製を作成します
        /// </summary>
        /// <returns></returns>
        public ChartLabelData Clone()
        {
            ChartLabelData clonedData = new ChartLabelData()
            {
                //値型はstructureなので、値渡しになる
                location = location,

                //列挙型なので値渡し
                xUnit = xUnit,
                yUnit = yUnit
            };

            return clonedData;
        }

        /// <summary>
        /// 他のオブジェクトと、表示されているものが、同じ値になるかどうかを判定します
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public bool IsSameValue(ChartLabelData data)
        {
            if (data == null)
            {
                //引数が null 値ならfalseになる
                return false;
            }

            // The position is compared first with PointD.Equals; a mismatch returns false before
            // the units are looked at.
            if (!location.Equals(data.location))
            {
                return false;
            }

            // Units matter: a location of (1,2) with a different X or Y unit is a different label
            // value.
            if (xUnit != data.xUnit ||
                yUnit != data.yUnit)
            {
                return false;
            }

            return true;
        }
    }
}
