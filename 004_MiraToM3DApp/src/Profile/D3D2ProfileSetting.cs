/*
 * Holds the display settings for the D3 and D2 profile views: the slicer colour and alpha, plus
 * colours and widths for the profile, angle, radius, step and width lines. Reload takes these
 * values from a SettingsWrapper and Save writes them back. Every setter assigns only when the new
 * value differs, and then calls RaisePropertyChanged from SettingBase with the property name. Copy
 * and Reload set all fourteen values through those setters inside a BeginUpdate/EndUpdate bracket.
 * They open that bracket themselves only when no update is already in progress, so they can also
 * run inside a caller's larger batch. Clone builds a fresh instance and fills it through Copy.
 */
using System;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// D3,D2断面の表示に関する設定
    /// </summary>
    public class D3D2ProfileSetting : SettingBase, ICloneable
    {
        #region 公開プロパティ

        /// <summary>
        /// D3断面スライサーの色
        /// </summary>
        public System.Drawing.Color SlicerColor 
        { 
            get => slicerColor; 
            set 
            {
                // System.Drawing.Color equality compares the name and known-colour state as well
                // as ARGB. So Color.Red and Color.FromArgb(255, 255, 0, 0) count as different
                // here, and assigning one over the other still stores the value and raises a
                // change.
                if (value != slicerColor)
                {
                    slicerColor = value;
                    RaisePropertyChanged(nameof(SlicerColor));
                }
            }
        }

        /// <summary>
        /// D3断面スライサーの透明度
        /// </summary>
        public int SlicerAlpha 
        { 
            get => iSlicerAlpha; 
            set 
            {
                // Any int is stored as given; no clamping to an alpha range happens in this
                // setter.
                if (value != iSlicerAlpha)
                {
                    iSlicerAlpha = value;
                    RaisePropertyChanged(nameof(SlicerAlpha));
                }
            }

        }

        /// <summary>
        /// D2断面における線の幅
        /// </summary>
        public int LineWidth 
        { 
            get => iLineWidth; 
            set
            {
                // The width properties follow the same rule as the colours: an equal value is
                // ignored and raises nothing.
                if (value != iLineWidth)
                {
                    iLineWidth = value;
                    RaisePropertyChanged(nameof(LineWidth));
                }
            }
        }

        /// <summary>
        /// プロファイル線の色
        /// </summary>
        public System.Drawing.Color LineColor 
        { 
            get => lineColor; 
            set
            {
                if (value != lineColor)
                {
                    lineColor = value;
                    RaisePropertyChanged(nameof(LineColor));
                }
            }
        }

        /// <summary>
        /// 選択されたプロファイル線の色
        /// </summary>
        public System.Drawing.Color SelectedLineColor 
        { 
            get => selectedLineColor; 
            set
            {
                if (value != selectedLineColor)
                {
                    selectedLineColor = value;
                    RaisePropertyChanged(nameof(SelectedLineColor));
                }
            }
        }

        /// <summary>
        /// 断面形状の色
        /// </summary>
        public System.Drawing.Color ProfileColor 
        { 
            get => profileColor; 
            set
            {
                if (value != profileColor)
                {
                    profileColor = value;
                    RaisePropertyChanged(nameof(ProfileColor));
                }
            }
        }

        /// <summary>
        /// 角度の表示に使う線の色
        /// </summary>
        public System.Drawing.Color AngleColor 
        { 
            get => angleColor; 
            set
            {
                if (value != angleColor)
                {
                    angleColor = value;
                    RaisePropertyChanged(nameof(AngleColor));
                }
            }
        }

        /// <summary>
        /// 角度の表示に使う線の太さ
        /// </summary>
        public int AngleWidth 
        { 
            get => angleWidth; 
            set
            {
                if (value != angleWidth)
                {
                    angleWidth = value;
                    RaisePropertyChanged(nameof(AngleWidth));
                }
            }
        }

        /// <summary>
        /// 円半径の表示に使う線の色
        /// </summary>
        public System.Drawing.Color RadiusColor 
        { 
            get => radiusColor; 
            set
            {
                if (value != radiusColor)
                {
                    radiusColor = value;
                    RaisePropertyChanged(nameof(RadiusColor));
                }
            }
        }

        /// <summary>
        /// 円半径の表示に使う線の太さ
        /// </summary>
        public int RadiusWidth 
        { 
            get => radiusWidth; 
            set
            {
                if (value != radiusWidth)
                {
                    radiusWidth = value;
                    RaisePropertyChanged(nameof(RadiusWidth));
                }
            }
        }

        /// <summary>
        /// 段差表示を表示に使う線の色
        /// </summary>
        public System.Drawing.Color StepHighColor 
        { 
            get => stepHighColor; 
            set
            {
                if (value != stepHighColor)
                {
                    stepHighColor = value;
                    RaisePropertyChanged(nameof(StepHighColor));
                }
            }

        }

        /// <summary>
        /// 段差表示に使う線の太さ
        /// </summary>
        public int StepHighWidth 
        { 
            get => stepHighWidth; 
            set
            {
                if (value != stepHighWidth)
                {
                    stepHighWidth = value;
                    RaisePropertyChanged(nameof(StepHighWidth));
                }
            }

        }

        /// <summary>
        /// 幅の表示に使う線の色
        /// </summary>
        public System.Drawing.Color WidthLineColor 
        { 
            get => widthLineColor; 
            set
            {
                if (value != widthLineColor)
                {
                    widthLineColor = value;
                    RaisePropertyChanged(nameof(WidthLineColor));
                }
            }
        }

        /// <summary>
        /// 幅の表示に使う線の太さ
        /// </summary>
        public int WidthLineWidth 
        { 
            get => widthLineWidth; 
            set
            {
                if (value != widthLineWidth)
                {
                    widthLineWidth = value;
                    RaisePropertyChanged(nameof(WidthLineWidth));
                }
            }
        }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// 各プロパティが等しいかを調べる
        /// </summary>
        /// <param name="obj">自クラスのインスタンス、またはnull。</param>
        /// <returns>等しければtrue、でなければfalse</returns>
        public override bool Equals(object obj)
        {
            // An exact type match is required, so a subclass instance never equals a base
            // instance, whichever side the call is made from.
            if ((obj == null) || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }

            D3D2ProfileSetting other = (D3D2ProfileSetting)obj;
            // The left side is read through properties and the right side through fields, which
            // return the same stored values. The result therefore compares all fourteen settings
            // by value, with Color compared as described at the setter.
            return SlicerColor == other.slicerColor &&
                SlicerAlpha == other.iSlicerAlpha &&
                LineWidth == other.iLineWidth &&
                LineColor == other.lineColor &&
                SelectedLineColor == other.selectedLineColor &&
                ProfileColor == other.profileColor &&
                AngleColor == other.angleColor &&
                AngleWidth == other.angleWidth &&
                RadiusColor == other.radiusColor &&
                RadiusWidth == other.radiusWidth &&
                StepHighColor == other.stepHighColor &&
                StepHighWidth == other.stepHighWidth &&
                WidthLineColor == other.widthLineColor &&
                WidthLineWidth == other.widthLineWidth;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 別オブジェクトとしてコピーする。コピーには通知が発行されない。
        /// </summary>
        /// <returns>コピーされた値</returns>
        public object Clone()
        {
            // The new instance starts with Color.Empty and zero widths. Copy's setters therefore
            // treat every source value that differs from those defaults as a change.
            D3D2ProfileSetting cloneObj = new D3D2ProfileSetting();
            cloneObj.Copy(this);
            return cloneObj;
        }

        /// <summary>
        /// 引数のインスタンスの内容をコピーする。コピー中は通知が発行されない。
        /// </summary>
        /// <param name="src">コピー元</param>
        public void Copy(D3D2ProfileSetting src)
        {
            // callend records whether this call opened the update bracket, so that only the call
            // that opened it closes it. When the caller is already updating, the caller keeps
            // ownership of the bracket and closes it later.
            bool callend = false;
            if (!IsUpdating)
            {
                BeginUpdate();
                callend = true;
            }

            // The finally block makes sure EndUpdate runs even if a setter or a change handler
            // throws, so the object is not left in the updating state.
            try
            {
                // Source values are read from fields but assigned through the properties. Only
                // values that actually differ reach RaisePropertyChanged.
                SlicerColor = src.slicerColor;
                SlicerAlpha = src.iSlicerAlpha;
                LineWidth = src.iLineWidth;
                LineColor = src.lineColor;
                SelectedLineColor = src.selectedLineColor;
                ProfileColor = src.profileColor;
                AngleColor = src.angleColor;
                AngleWidth = src.angleWidth;
                RadiusColor = src.radiusColor;
                RadiusWidth = src.radiusWidth;
                StepHighColor = src.stepHighColor;
                StepHighWidth = src.stepHighWidth;
                WidthLineColor = src.widthLineColor;
                WidthLineWidth = src.widthLineWidth;
            }
            finally
            {
                if (callend)
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// Uses the same bracket as Copy. The D3Profile_ wrapper values feed the two slicer
        /// properties, and the D2Profile_ values feed the other twelve.
        /// </summary>
        public void Reload(SettingsWrapper _setting)
        {
            bool callend = false;
            if (!IsUpdating)
            {
                BeginUpdate();
                callend = true;
            }

            try
            {
                SlicerColor = _setting.D3Profile_SlicerColor;
                SlicerAlpha = _setting.D3Profile_SlicerAlpha;
                LineWidth = _setting.D2Profile_LineWidth;
                LineColor = _setting.D2Profile_LineColor;
                SelectedLineColor = _setting.D2Profile_SelectedLineColor;
                ProfileColor = _setting.D2Profile_ProfileColor;
                AngleColor = _setting.D2Profile_AngleColor;
                AngleWidth = _setting.D2Profile_AngleWidth;
                RadiusColor = _setting.D2Profile_RadiusColor;
                RadiusWidth = _setting.D2Profile_RadiusWidth;
                StepHighColor = _setting.D2Profile_StepHighColor;
                StepHighWidth = _setting.D2Profile_StepHighWidth;
                WidthLineColor = _setting.D2Profile_WidthLineColor;
                WidthLineWidth = _setting.D2Profile_WidthLineWidth;
            }
            finally
            {
                if (callend)
                {
                    EndUpdate();
                }
            }
        }

        /// <summary>
        /// This mirrors Reload: each property is written back to the wrapper member it is read
        /// from. No update bracket is needed because this object's own properties are only read.
        /// </summary>
        public void Save(SettingsWrapper _setting)
        {
            _setting.D3Profile_SlicerColor = SlicerColor;
            _setting.D3Profile_SlicerAlpha = SlicerAlpha;
            _setting.D2Profile_LineWidth = LineWidth;
            _setting.D2Profile_LineColor = LineColor;
            _setting.D2Profile_SelectedLineColor = SelectedLineColor;
            _setting.D2Profile_ProfileColor = ProfileColor;
            _setting.D2Profile_AngleColor = AngleColor;
            _setting.D2Profile_AngleWidth = AngleWidth;
            _setting.D2Profile_RadiusColor = RadiusColor;
            _setting.D2Profile_RadiusWidth = RadiusWidth;
            _setting.D2Profile_StepHighColor = StepHighColor;
            _setting.D2Profile_StepHighWidth = StepHighWidth;
            _setting.D2Profile_WidthLineColor = WidthLineColor;
            _setting.D2Profile_WidthLineWidth = WidthLineWidth;
        }

        #endregion

        #region メンバ変数（プロパティに対応するもの）
        /// <summary>
        /// Until Reload or Copy runs, every colour field is Color.Empty and every width or alpha is
        /// 0.
        /// </summary>
        private System.Drawing.Color slicerColor;           // スライサーの色
        private int iSlicerAlpha;                           // スライサーの透明度
        private int iLineWidth;                             // 測定の線の幅
        private System.Drawing.Color lineColor;             // 測定の線の色
        private System.Drawing.Color selectedLineColor;     // 選択された測定の線の色
        private System.Drawing.Color profileColor;          // 断面形状の色
        private System.Drawing.Color angleColor;            // 角度の表示に使う線の色
        private int angleWidth;                             // 角度の表示に使う線の太さ
        private System.Drawing.Color radiusColor;           // 円半径の表示に使う線の色
        private int radiusWidth;                            // 円半径の表示に使う線の太さ
        private System.Drawing.Color stepHighColor;         // 段差表示を表示に使う線の色
        private int stepHighWidth;                          // 段差表示に使う線の太さ
        private System.Drawing.Color widthLineColor;        // 幅の表示に使う線の色
        private int widthLineWidth;                         // 幅の表示に使う線の太さ
        #endregion
    }
}
