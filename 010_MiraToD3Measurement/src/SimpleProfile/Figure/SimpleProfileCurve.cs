/*
 * Holds a sampled profile curve as parallel X and Y arrays, keeps the smallest and largest Y, and
 * finds the sample index nearest a given X. SetValues is the one write path: it stores the arrays
 * as given, recomputes the Y range inside a BeginUpdate/EndUpdate bracket, and raises a change
 * notification with an empty name. Clone and CopyValue copy each array into a new one before
 * passing it to SetValues, so the copy shares no array with its source.
 */
using System.Linq;

namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// 簡易プロファイル用の、カーブオブジェクトを表すクラスです。
    /// </summary>
    public class SimpleProfileCurve : SimpleProfileFigure, ISimpleProfileCurve
    {
        /// <summary>
        /// 個別数を返す。
        /// </summary>
        public int Count => this.XValues == null ? 0 : this.XValues.Length;

        /// <summary>
        /// X 座標の一覧を返す。
        /// </summary>
        public double[] XValues { get; private set; }

        /// <summary>
        /// Y 座標の一覧を返す。
        /// </summary>
        public double[] YValues { get; private set; }

        /// <summary>
        /// 最小Y座標値を返す。
        /// </summary>
        public double YMin { get; private set; } = double.NaN;

        /// <summary>
        /// 最大Y座標値を返す。
        /// </summary>
        public double YMax { get; private set; } = double.NaN;

        /// <summary>
        /// クローンを返します。
        /// </summary>
        /// <returns>現在のオブジェクトのクローン。</returns>
        public override ISimpleProfileFigure Clone()
        {
            // Creating by runtime type makes a derived curve clone into its own type; that type
            // needs a public parameterless constructor.
            var newObj = (SimpleProfileCurve)System.Activator.CreateInstance(GetType());
            double[] newXValues = null;
            if (XValues != null)
            {
                newXValues = new double[XValues.Length];
                System.Array.Copy(XValues, newXValues, newXValues.Length);
            }

            double[] newYValues = null;
            if (YValues != null)
            {
                newYValues = new double[YValues.Length];
                System.Array.Copy(YValues, newYValues, newYValues.Length);
            }

            // Going through SetValues also computes YMin and YMax for the clone and raises its
            // change notification.
            newObj.SetValues(newXValues, newYValues);
            return newObj;
        }

        /// <summary>
        /// このインスタンスに src の値のコピーを行います。
        /// </summary>
        /// <param name="src">コピー元データ。</param>
        public override void CopyValue(ISimpleProfileFigure src)
        {
            // A source of any other figure type is ignored, and this curve keeps its values.
            if(src is SimpleProfileCurve)
            {
                SimpleProfileCurve curve = (SimpleProfileCurve)src;
                double[] xValues = null;
                if (curve.XValues != null)
                {
                    xValues = new double[curve.XValues.Length];
                    System.Array.Copy(curve.XValues, xValues, xValues.Length);
                }

                double[] yValues = null;
                if(curve.YValues != null)
                {
                    yValues = new double[curve.YValues.Length];
                    System.Array.Copy(curve.YValues, yValues, yValues.Length);
                }
                SetValues(xValues, yValues);
            }
        }

        /// <summary>
        /// 指定された位置値を設定します。
        /// </summary>
        /// <param name="xValues">X座標の値一覧。</param>
        /// <param name="yValues">Y座標の値一覧。</param>
        public void SetValues(double[] xValues, double[] yValues)
        {
            object updateSender = null;
            try
            {
                // The returned token is kept so that the finally block can close the update even
                // if Min or Max throws.
                updateSender = this.BeginUpdate();
                this.XValues = xValues;
                this.YValues = yValues;
                // A null or empty Y array gives NaN for both limits, while Y {2, 5, -1} gives YMin
                // -1 and YMax 5.
                if (yValues == null || yValues.Length == 0)
                {
                    this.YMin = double.NaN;
                    this.YMax = double.NaN;
                }
                else
                {
                    this.YMin = yValues.Min();
                    this.YMax = yValues.Max();
                }
            }
            finally
            {
                if (updateSender != null)
                {
                    this.EndUpdate(updateSender);
                }

                // No event is raised here while an enclosing update is still open.
                if (this.IsUpdating == false)
                {
                    this.RaiseValueChanged("");
                }
            }
        }

        /// <summary>
        /// 指定されたX座標値に最も近いインデックスを返します。
        /// </summary>
        /// <param name="value">対象となるX座標値。</param>
        /// <returns>指定されたX座標値に最も近いインデックス値。</returns>
        public int GetNearXIndex(double value)
        {
            int cnt = this.Count;
            // A single sample is always the answer, and this also keeps the divisor cnt - 1 below
            // from being zero.
            if (cnt == 1)
            {
                return 0;
            }

            double xMin = this.XValues.First();
            // The first guess assumes evenly spaced X from first to last; for X {0,1,2,3,4} and
            // value 2.6, diff is 1 and 2.6 rounds to index 3.
            double diff = (this.XValues.Last() - xMin) / (cnt - 1);
            var i = (int)System.Math.Round((value - xMin) / diff, System.MidpointRounding.AwayFromZero);
            // A guess past either end is clamped to the last or first index without any further
            // search.
            if (i >= cnt)
            {
                return cnt - 1;
            }

            if (i < 0)
            {
                return 0;
            }

            // Walks left and then right while the distance keeps shrinking, which corrects the
            // guess when spacing is uneven; in the example, X[3] is 0.4 away, and neighbours 0.6
            // and 1.4 away stop both walks, so the result is 3.
            int retInt = i;
            double d = System.Math.Abs(this.XValues[i] - value);
            for (int j = i - 1; j >= 0; j--)
            {
                double d2 = System.Math.Abs(this.XValues[j] - value);
                // Using >= stops on a tie, so the index already found is kept.
                if (d2 >= d)
                {
                    break;
                }

                d = d2;
                retInt = j;
            }

            // The right walk compares against d, which may have been lowered by the left walk.
            for (int j = i + 1; j < cnt; j++)
            {
                double d2 = System.Math.Abs(this.XValues[j] - value);
                if (d2 >= d)
                {
                    break;
                }

                d = d2;
                retInt = j;
            }

            return retInt;
        }
    }
}
