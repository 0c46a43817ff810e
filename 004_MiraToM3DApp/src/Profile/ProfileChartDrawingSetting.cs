/*
 * Holds the chart drawing settings for the profile screen: a label font owned by each instance,
 * plus a ten-colour line palette and a hot-track highlight colour shared by all instances. Reload
 * and Save move the font to and from a SettingsWrapper. Copy and Clone duplicate it through the
 * LabelFont setter, which always stores its own clone. Equality depends on the font alone.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// 断面画面のグラフ表示に関する設定
    /// </summary>
    public class ProfileChartDrawingSetting
    {
        /// <summary>
        /// Stays null until the LabelFont setter first runs. Equals reads it without a null check,
        /// so it expects Reload or Copy to have run first.
        /// </summary>
        private System.Drawing.Font labelFont;

        #region 公開プロパティ

        /// <summary>
        /// 各軸（Left、Bottom、Right、Top）のラベルの文字フォント
        /// </summary>
        public System.Drawing.Font LabelFont
        {
            get
            {
                return labelFont;
            }
            set
            {
                // The value must not be null, because Clone is called on it. Storing a clone means
                // that disposing the caller's font later leaves this object's copy usable.
                System.Drawing.Font newFont = (System.Drawing.Font)value.Clone();
                // The old font is disposed once the clone exists, because this object owns its
                // copy, unless the caller passed that same instance back in.
                if (labelFont != null && !ReferenceEquals(labelFont, value))
                {
                    labelFont.Dispose();
                }
                labelFont = newFont;
            }
        }

        /// <summary>
        /// ホットトラックで強調される線の色
        /// </summary>
        public System.Drawing.Color LineHighlightColor
        {
            get { return lineHighlightColor; }
        }

        /// <summary>
        /// 線に使われる表示色
        /// </summary>
        public System.Drawing.Color[] LineColors
        {
            get
            {
                // Returns the shared static array itself, so writing into it changes the colours
                // seen by every instance.
                return lineColors;
            }
        }

        /// <summary>
        /// 今回の測定で生成される測定線の色
        /// </summary>
        public System.Drawing.Color MeasuringLineColor
        {
            get
            {
                // The first palette entry, Navy, marks the line produced by the current
                // measurement.
                return LineColors[0];
            }
        }

        #endregion

        #region 公開メソッド
        /// <summary>
        /// 測定設定から本インスタンスを更新する
        /// </summary>
        /// <param name="_setting">測定設定</param>
        public void Reload(SettingsWrapper _setting)
        {
            LabelFont = _setting.ProfileChart_LabelFont;
        }

        public void Save(SettingsWrapper _setting)
        {
            // The wrapper receives this object's own font instance. A later assignment to
            // LabelFont disposes that instance unless the same reference is passed back in.
            _setting.ProfileChart_LabelFont = LabelFont;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Uses "as", so null or any other type returns false and a subclass instance is accepted.
        /// Only the fonts are compared, through Font.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            ProfileChartDrawingSetting dst = obj as ProfileChartDrawingSetting;
            if (dst == null)
            {
                return false;
            }
            else
            {
                return LabelFont.Equals(dst.LabelFont);
            }
        }

        public ProfileChartDrawingSetting Clone()
        {
            ProfileChartDrawingSetting newInstance = new ProfileChartDrawingSetting();
            newInstance.Copy(this);
            return newInstance;
        }

        public void Copy(ProfileChartDrawingSetting src)
        {
            // Goes through the setter, so this instance gets its own clone of the source font and
            // disposes the font it held before.
            LabelFont = src.LabelFont;
        }

        public System.Drawing.Color GetLineColor(int lineIndex)
        {
            // The index wraps around the ten-colour palette. For example, 12 % 10 = 2 gives Green.
            // A negative lineIndex gives a negative remainder and falls outside the array, so
            // lineIndex must be non-negative.
            int idx = lineIndex % lineColors.Length;
            return lineColors[idx];
        }

        #endregion

        // ラインの色
        static System.Drawing.Color[] lineColors = new System.Drawing.Color[]
        {
                System.Drawing.Color.Navy,
                System.Drawing.Color.Fuchsia,
                System.Drawing.Color.Green,
                System.Drawing.Color.Blue,
                System.Drawing.Color.Red,
                System.Drawing.Color.Lime,
                System.Drawing.Color.Teal,
                System.Drawing.Color.Olive,
                System.Drawing.Color.Purple,
                System.Drawing.Color.Aqua,
        };

        // ホットトラック時の色
        static System.Drawing.Color lineHighlightColor = System.Drawing.Color.Orange;

    }
}
