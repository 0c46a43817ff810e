/*
 * Holds the profile chart display settings and raises ValueChanged whenever one of them changes.
 * Each property setter stores its value and raises the event. Reload, Copy and
 * CopyWithoutRangeValue set isUpdating to hold back the per-property events and raise them once at
 * the end. Reload and Save move the values to and from a SettingsWrapper, storing the roughness
 * cutoff as a text pair. The two copy methods differ only in whether the axis range fields are
 * taken; the font and cutoff are cloned, and the drawing settings are copied into the existing
 * object instead of being shared.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.Common.DataPersister;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// プロファイル画面の表示設定管理クラス.
    /// </summary>
    public class ProfileChartSetting : ICloneable
    {
        /// <summary>
        /// Axis range fields; Copy transfers them between instances, while CopyWithoutRangeValue
        /// leaves them untouched.
        /// </summary>
        private bool lockRange;
        private double verticalMinimum;
        private double verticalMaximum;
        private double horizontalMinimum;
        private double horizontalMaximum;
        private bool rangeFirst;
        private int iLineWidth;
        /// <summary>
        /// Owned by this instance: incoming fonts are cloned, and the previous font is disposed on
        /// replacement.
        /// </summary>
        private Font font;
        private bool showMeasureFigure;
        private bool showHistory;
        private bool paintComparisonAreaBounds;
        private Color comparisonUpperAreaColor;
        private int comparisonUpperAreaAlpha;
        private Color comparisonLowerAreaColor;
        private int comparisonLowerAreaAlpha;
        private bool roughnessEnabled;
        /// <summary>
        /// Always a private copy, since the getter, the setter and the copy methods all go through
        /// Clone().
        /// </summary>
        private ProfileRouchnessCutoffValue cutoff;
        /// <summary>
        /// Created once in the constructor, then updated in place by Reload and Copy.
        /// </summary>
        private ProfileChartDrawingSetting drawingSetting;

        /// <summary>
        /// True while Reload or a copy is running; both Invoke methods return early, so a batch
        /// raises its events only once, at the end.
        /// </summary>
        private bool isUpdating;

        /// <summary>
        /// Shared default of (false, 800); instances store clones, so none of them modifies this
        /// object.
        /// </summary>
        private static readonly ProfileRouchnessCutoffValue RouchnessCutoffDefault = new ProfileRouchnessCutoffValue(false, 800);

        /// <summary>
        /// コンストラクター.
        /// </summary>
        public ProfileChartSetting()
        {
            // Cloning keeps each instance's cutoff separate from the shared default.
            cutoff = RouchnessCutoffDefault.Clone();
            drawingSetting = new ProfileChartDrawingSetting();
        }

        /// <summary>
        /// 各設定値が変更されたときのイベント.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// 範囲設定の値以外が変更されたときのイベント
        /// </summary>
        public event EventHandler RangeValueChanged;

        /// <summary>
        /// 縦軸横軸範囲を固定するかどうか.
        /// </summary>
        public bool LockRange
        {
            get
            {
                return lockRange;
            }
            // Like every setter in this class, assigning raises ValueChanged even when the value
            // is unchanged, unless a batch update is running.
            set
            {
                lockRange = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 縦軸範囲の最小値.
        /// </summary>
        public double VerticalMinimumNM
        {
            get
            {
                return verticalMinimum;
            }
            set
            {
                verticalMinimum = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 縦軸範囲の最大値.
        /// </summary>
        public double VerticalMaximumNM
        {
            get
            {
                return verticalMaximum;
            }
            set
            {
                verticalMaximum = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 横軸範囲の最小値.
        /// </summary>
        public double HorizontalMinimumNM
        {
            get
            {
                return horizontalMinimum;
            }
            set
            {
                horizontalMinimum = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 横軸範囲の最大値.
        /// </summary>
        public double HorizontalMaximumNM
        {
            get
            {
                return horizontalMaximum;
            }
            set
            {
                horizontalMaximum = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 範囲調整を優先するかどうか.
        /// </summary>
        public bool RangeFirst
        {
            get
            {
                return rangeFirst;
            }
            set
            {
                rangeFirst = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// データ線の線の太さ.
        /// </summary>
        public int LineWidth
        {
            get
            {
                return iLineWidth;
            }
            set
            {
                iLineWidth = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// データ線の線の太さ(太線用).
        /// </summary>
        public int BoldLineWidth
        {
            // Derived from LineWidth and not stored: a width of 2 gives 4.
            get
            {
                return iLineWidth * 2;
            }
        }

        /// <summary>
        /// 表示フォント.
        /// </summary>
        public Font Font
        {
            get
            {
                return font;
            }
            // value must not be null because it is cloned; the caller keeps ownership of the
            // object it passed.
            set
            {
                if (font != null)
                {
                    font.Dispose();
                }
                font = (Font)value.Clone();
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 比較範囲の境界線を描画するかどうか
        /// </summary>
        public bool PaintComparisonAreaBounds
        {
            get
            {
                return paintComparisonAreaBounds;
            }
            set
            {
                paintComparisonAreaBounds = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 比較上限領域の色
        /// </summary>
        public Color ComparisonUpperAreaColor
        {
            get
            {
                return comparisonUpperAreaColor;
            }
            // Colors and alpha values are stored as given, with no range check here.
            set
            {
                comparisonUpperAreaColor = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 比較上限領域の透過率
        /// </summary>
        public int ComparisonUpperAreaAlpha
        {
            get
            {
                return comparisonUpperAreaAlpha;
            }
            set
            {
                comparisonUpperAreaAlpha = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 比較下限領域の色
        /// </summary>
        public Color ComparisonLowerAreaColor
        {
            get
            {
                return comparisonLowerAreaColor;
            }
            set
            {
                comparisonLowerAreaColor = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 比較下限領域の透過率
        /// </summary>
        public int ComparisonLowerAreaAlpha
        {
            get
            {
                return comparisonLowerAreaAlpha;
            }
            set
            {
                comparisonLowerAreaAlpha = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 計測図形を表示するかどうか
        /// </summary>
        public bool ShowMeasureFigure
        {
            get
            {
                return showMeasureFigure;
            }
            set
            {
                showMeasureFigure = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 測定結果履歴を表示するかどうか
        /// </summary>
        public bool ShowHistory
        {
            get
            {
                return showHistory;
            }
            set
            {
                showHistory = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 表面粗さ測定を有効にするかどうか
        /// </summary>
        public bool RoughnessEnabled
        {
            get
            {
                return roughnessEnabled;
            }
            set
            {
                roughnessEnabled = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 表面粗さの高周波成分カットオフ値設定
        /// </summary>
        public ProfileRouchnessCutoffValue Cutoff
        {
            get
            {
                // Returns a clone, so changing the returned object does not alter this setting;
                // assign the property to change it.
                return cutoff.Clone();
            }
            set
            {
                cutoff = value.Clone();
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 描画設定
        /// </summary>
        public ProfileChartDrawingSetting DrawingSetting
        {
            get
            {
                return drawingSetting;
            }
            private set
            {
                drawingSetting = value;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 設定値を再読み込みする.
        /// </summary>
        /// <param name="_setting">設定値を読み込むユーザー設定クラスのインスタンス</param>
        public void Reload(SettingsWrapper _setting)
        {
            // isUpdating holds back the setters' events; the finally block clears it and raises a
            // single ValueChanged even if reading a value throws. RangeValueChanged is not raised
            // by a reload.
            isUpdating = true;
            try
            {
                LockRange = _setting.ProfileLockRange;
                VerticalMinimumNM = _setting.ProfileRangeVMin;
                VerticalMaximumNM = _setting.ProfileRangeVMax;
                HorizontalMinimumNM = _setting.ProfileRangeHMin;
                HorizontalMaximumNM = _setting.ProfileRangeHMax;
                RangeFirst = _setting.ProfileRangeFirst;
                LineWidth = _setting.ProfileChart_LineWidth;
                Font = _setting.ProfileChart_Font;
                ShowMeasureFigure = _setting.ProfileChart_ShowMeasureFigure;
                ShowHistory = _setting.ProfileChart_ShowHistory;
                RoughnessEnabled = _setting.ProfileChart_RoughnessEnabled;
                // Starts from the default, so a missing or malformed stored cutoff leaves (false,
                // 800).
                Cutoff = RouchnessCutoffDefault;
                if (!string.IsNullOrEmpty(_setting.ProfileChart_Cutoff))
                {
                    // Stored as a bool and a number separated by a comma; both parts must parse or
                    // the default stays. A non-ratio value is stored divided by 1000, so a stored
                    // 0.8 becomes 800 here, the inverse of Save.
                    var param = _setting.ProfileChart_Cutoff.Split(',');
                    bool isRatio;
                    double cutoffValue;
                    if ((param.Length == 2) && bool.TryParse(param[0], out isRatio) && double.TryParse(param[1], out cutoffValue))
                    {
                        if (isRatio)
                        {
                            Cutoff = new ProfileRouchnessCutoffValue(isRatio, cutoffValue);
                        }
                        else
                        {
                            Cutoff = new ProfileRouchnessCutoffValue(isRatio, cutoffValue * 1000);
                        }
                    }
                }
                PaintComparisonAreaBounds = _setting.ProfileCompAreaPaint;
                ComparisonUpperAreaColor = _setting.ProfileCompUpperAreaColor;
                ComparisonUpperAreaAlpha = _setting.ProfileCompUpperAreaAlpha;
                ComparisonLowerAreaColor = _setting.ProfileCompLowerAreaColor;
                ComparisonLowerAreaAlpha = _setting.ProfileCompLowerAreaAlpha;
                // Drawing settings are read into the existing object.
                drawingSetting.Reload(_setting);
            }
            finally
            {
                isUpdating = false;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 設定値を保存する.
        /// </summary>
        /// <param name="_setting">ユーザー設定クラスのインスタンス</param>
        public void Save(SettingsWrapper _setting)
        {
            // Saving only writes to _setting and raises no events.
            _setting.ProfileLockRange = LockRange;
            _setting.ProfileRangeVMin = VerticalMinimumNM;
            _setting.ProfileRangeVMax = VerticalMaximumNM;
            _setting.ProfileRangeHMin = HorizontalMinimumNM;
            _setting.ProfileRangeHMax = HorizontalMaximumNM;
            _setting.ProfileRangeFirst = RangeFirst;
            _setting.ProfileChart_LineWidth = LineWidth;
            _setting.ProfileChart_Font = Font;
            _setting.ProfileChart_ShowMeasureFigure = ShowMeasureFigure;
            _setting.ProfileChart_ShowHistory = ShowHistory;
            _setting.ProfileChart_RoughnessEnabled = RoughnessEnabled;
            // The cutoff is written as the bool text and the number; a non-ratio value is divided
            // by 1000 first, so 800 becomes 0.8, matching the multiplication in Reload.
            if (cutoff.IsRatio)
            {
                _setting.ProfileChart_Cutoff = string.Format("{0},{1}", cutoff.IsRatio.ToString(), DataParser.ParseString(cutoff.Value));
            }
            else
            {
                _setting.ProfileChart_Cutoff = string.Format("{0},{1}", cutoff.IsRatio.ToString(), DataParser.ParseString(cutoff.Value / 1000.0));
            }
            _setting.ProfileCompAreaPaint = PaintComparisonAreaBounds;
            _setting.ProfileCompUpperAreaColor = ComparisonUpperAreaColor;
            _setting.ProfileCompUpperAreaAlpha = ComparisonUpperAreaAlpha;
            _setting.ProfileCompLowerAreaColor = ComparisonLowerAreaColor;
            _setting.ProfileCompLowerAreaAlpha = ComparisonLowerAreaAlpha;
            drawingSetting.Save(_setting);
        }

        /// <summary>
        /// 特定の型のオブジェクトが等値であるかどうかを調べる。
        /// </summary>
        /// <param name="obj">比較する型のオブジェクト</param>
        /// <returns>判定結果</returns>
        public override bool Equals(object obj)
        {
            // Types must match exactly, so an instance of a derived type never equals a base
            // instance.
            if ((obj == null) || (!obj.GetType().Equals(GetType())))
            {
                return false;
            }

            var src = (ProfileChartSetting)obj;
            // Only line width, font and drawing settings are compared; range, flags, colors, alpha
            // values and cutoff do not affect equality.
            return (iLineWidth == src.iLineWidth)
                && font.Equals(src.font)
                && drawingSetting.Equals(src.drawingSetting);
        }

        /// <summary>
        /// ハッシュ・テーブルで使用するための、現在の型のハッシュ値を取得する。
        /// </summary>
        /// <returns>ハッシュ値</returns>
        public override int GetHashCode()
        {
            // Returns the default object hash, not one built from the compared fields.
            return base.GetHashCode();
        }

        /// <summary>
        /// クローンを生成する.
        /// </summary>
        /// <returns>自身のクローン</returns>
        public object Clone()
        {
            // The new instance gets its own font, cutoff and drawing settings through Copy; events
            // raised on the clone reach no one, since nothing has subscribed yet.
            var cloned = new ProfileChartSetting();
            cloned.Copy(this);
            return cloned;
        }

        /// <summary>
        /// 指定した型のオブジェクトをコピーします。
        /// </summary>
        /// <param name="src">コピーする型のインスタンス</param>
        public void Copy(ProfileChartSetting src)
        {
            // Fields are assigned directly instead of through setters, and events are raised only
            // after both parts are done: RangeValueChanged first, then ValueChanged.
            isUpdating = true;
            try
            {
                SetRangeValue(src);
                SetWithoutRangeValue(src);
            }
            finally
            {
                isUpdating = false;
                InvokeRangeValueChanged();
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// 指定した型のオブジェクトをコピーします。(範囲設定の値はコピーしません)
        /// </summary>
        /// <param name="src">コピーする型のインスタンス</param>
        public void CopyWithoutRangeValue(ProfileChartSetting src)
        {
            // Same as Copy but without the five range fields, and only ValueChanged is raised, not
            // RangeValueChanged.
            isUpdating = true;
            try
            {
                SetWithoutRangeValue(src);
            }
            finally
            {
                isUpdating = false;
                InvokeValueChanged();
            }
        }

        /// <summary>
        /// The five range fields that CopyWithoutRangeValue skips.
        /// </summary>
        private void SetRangeValue(ProfileChartSetting src)
        {
            lockRange = src.lockRange;
            verticalMinimum = src.verticalMinimum;
            verticalMaximum = src.verticalMaximum;
            horizontalMinimum = src.horizontalMinimum;
            horizontalMaximum = src.horizontalMaximum;
        }

        private void SetWithoutRangeValue(ProfileChartSetting src)
        {
            rangeFirst = src.rangeFirst;
            iLineWidth = src.iLineWidth;
            // src.font must be non-null; the previous font is disposed before the clone replaces
            // it.
            if (font != null)
            {
                font.Dispose();
            }
            font = (Font)src.font.Clone();
            showMeasureFigure = src.showMeasureFigure;
            showHistory = src.showHistory;
            roughnessEnabled = src.roughnessEnabled;
            cutoff = src.cutoff.Clone();
            paintComparisonAreaBounds = src.paintComparisonAreaBounds;
            comparisonUpperAreaColor = src.comparisonUpperAreaColor;
            comparisonUpperAreaAlpha = src.comparisonUpperAreaAlpha;
            comparisonLowerAreaColor = src.comparisonLowerAreaColor;
            comparisonLowerAreaAlpha = src.comparisonLowerAreaAlpha;
            // Copied into the existing drawing settings object, so references to it held elsewhere
            // stay valid.
            drawingSetting.Copy(src.drawingSetting);
        }

        /// <summary>
        /// Returns silently during a batch; the event is delivered only when isUpdating is false
        /// and there are subscribers.
        /// </summary>
        private void InvokeValueChanged()
        {
            if (isUpdating)
            {
                return;
            }
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Raised only from Copy, after the batch flag is cleared.
        /// </summary>
        private void InvokeRangeValueChanged()
        {
            if (isUpdating)
            {
                return;
            }
            RangeValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
