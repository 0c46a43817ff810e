/*
 * Holds a profile polygon as two coordinate arrays and lets it be duplicated or overwritten. Clone
 * and CopyValue both make fresh copies of the arrays and pass them to SetValues. SetValues stores
 * the arrays inside a BeginUpdate/EndUpdate pair and then raises the value-changed notification.
 */
using System;
using MiraTo.D3Viewer;


namespace MiraTo.D3Measurement.SimpleProfile.Figure
{
    /// <summary>
    /// シンプルプロファイル測定結果
    /// </summary>
    public class SimpleProfilePolygon : SimpleProfileFigure, ISimpleProfilePolygon
    {
        /// <summary>
        /// 値数
        /// </summary>
        public int Count
        {
            get
            {
                // The count follows XValues only. A null array counts as zero, and YValues is not
                // consulted.
                if (this.XValues != null)
                {
                    return this.XValues.Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// X値
        /// </summary>
        public double[] XValues { get; private set; }

        /// <summary>
        /// Y値
        /// </summary>
        public double[] YValues { get; private set; }

        /// <summary>
        /// クローン
        /// </summary>
        /// <returns>クローンオブジェクト</returns>
        public override ISimpleProfileFigure Clone ()
        {
            var clone = new SimpleProfilePolygon ();
            {
                // 値をクローン
                double[] xValues = null;
                // Each array is copied element by element into a new array, so the clone and this
                // object never share a buffer. A null array stays null in the clone.
                if (this.XValues != null)
                {
                    xValues = new double[XValues.Length];
                    Array.Copy (this.XValues, xValues, xValues.Length);
                }
                double[] yValues = null;
                if (this.YValues != null)
                {
                    yValues = new double[YValues.Length];
                    Array.Copy (this.YValues, yValues, yValues.Length);
                }
                clone.SetValues (xValues, yValues);
            }
            return clone;
        }

        /// <summary>
        /// 内容のコピー
        /// </summary>
        /// <param name="src">コピー元</param>
        public override void CopyValue (ISimpleProfileFigure src)
        {
            // A source of any other figure type is ignored and leaves this object unchanged.
            if (src is SimpleProfilePolygon)
            {
                var srcObject = (SimpleProfilePolygon)src;
                // 値をコピー
                double[] xValues = null;
                if (srcObject.XValues != null)
                {
                    // For example, a source with three X values gives a new three-element array
                    // holding the same numbers.
                    xValues = new double[srcObject.XValues.Length];
                    Array.Copy (srcObject.XValues, xValues, xValues.Length);
                }
                double[] yValues = null;
                if (srcObject.YValues != null)
                {
                    yValues = new double[srcObject.YValues.Length];
                    Array.Copy (srcObject.YValues, yValues, yValues.Length);
                }
                this.SetValues (xValues, yValues);

            }
        }

        /// <summary>
        /// 値設定
        /// </summary>
        /// <param name="xValues">X値</param>
        /// <param name="yValues">Y値</param>
        public void SetValues (double[] xValues, double[] yValues)
        {
            // The token stays null if BeginUpdate throws, so the finally block then skips
            // EndUpdate.
            object token = null;
            try
            {
                token = this.BeginUpdate ();

                this.XValues = xValues;
                this.YValues = yValues;
            }
            finally
            {
                if (token != null)
                {
                    this.EndUpdate (token);
                }
                // The notification is raised only if IsUpdating reports false once this call's
                // token has been ended.
                if (!IsUpdating)
                {
                    RaiseValueChanged ("");
                }
            }
        }
    }
}
