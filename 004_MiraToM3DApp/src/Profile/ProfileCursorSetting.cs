/*
 * Holds the colours of the cursor lines on the profile screen: vertical, horizontal, the step base
 * and step measure lines, and the two width lines. Reload takes them from a SettingsWrapper and
 * Save writes them back. Each setter stores and raises RaisePropertyChanged only when the colour
 * actually changes. Reload and Copy assign all six values inside a BeginUpdate/EndUpdate bracket,
 * which they open only when none is already open. Clone creates a new instance and fills it
 * through Copy. Equals compares all six colours and requires an exact type match.
 */
using System;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// 断面画面のカーソルの基本の色の説設定モデル
    /// </summary>
    public class ProfileCursorSetting : SettingBase, ICloneable
    {
        #region 公開プロパティ

        /// <summary>
        /// 垂直線の色を取得、設定
        /// </summary>
        public System.Drawing.Color VerticalColor
        {
            get => verticalColor;
            set
            {
                // Color equality also compares the name and known-colour state. A known colour
                // replaced by a FromArgb colour with the same ARGB is therefore still treated as a
                // change.
                if (verticalColor != value)
                {
                    verticalColor = value;
                    RaisePropertyChanged(nameof(VerticalColor));
                }
            }
        }

        /// <summary>
        /// 水平線の色を取得、設定
        /// </summary>
        public System.Drawing.Color HorizontalColor
        {
            get => horizontalColor;
            set
            {
                if (horizontalColor != value)
                {
                    horizontalColor = value;
                    RaisePropertyChanged(nameof(HorizontalColor));
                }
            }

        }

        /// <summary>
        /// 段差の基準の水平線の色を取得、設定
        /// </summary>
        public System.Drawing.Color StepHighBaseColor
        {
            get => stepHighBaseColor;
            set
            {
                if (stepHighBaseColor != value)
                {
                    stepHighBaseColor = value;
                    RaisePropertyChanged(nameof(StepHighBaseColor));
                }
            }
        }

        /// <summary>
        /// 段差の測定対象の水平線の色を取得、設定
        /// </summary>
        public System.Drawing.Color StepHighMeasureColor
        {
            get => stepHighMeasureColor;
            set
            {
                if (stepHighMeasureColor != value)
                {
                    stepHighMeasureColor = value;
                    RaisePropertyChanged(nameof(StepHighMeasureColor));
                }
            }
        }

        /// <summary>
        /// 幅の片方の垂直線の色を取得、設定
        /// </summary>
        public System.Drawing.Color Width1Color
        {
            get => width1Color;
            set
            {
                if (width1Color != value)
                {
                    width1Color = value;
                    RaisePropertyChanged(nameof(Width1Color));
                }
            }
        }

        /// <summary>
        /// 幅のもう片方の垂直線の色を取得、設定
        /// </summary>
        public System.Drawing.Color Width2Color
        {
            get => width2Color;
            set
            {
                if (width2Color != value)
                {
                    width2Color = value;
                    RaisePropertyChanged(nameof(Width2Color));
                }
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
            // callend is true only when this call started the update. Then only this call ends it,
            // and a caller that is already batching keeps control of the bracket.
            bool callend = false;
            if (!IsUpdating)
            {
                BeginUpdate();
                callend = true;
            }

            // The finally block makes EndUpdate run even if a setter or handler throws partway
            // through the six assignments.
            try
            {
                // Assigning through the properties means only colours that differ from the current
                // ones raise a change.
                VerticalColor = _setting.ProfileCursor_VerticalColor;
                HorizontalColor = _setting.ProfileCursor_HorizontalColor;
                StepHighBaseColor = _setting.ProfileCursor_StepHighBaseColor;
                StepHighMeasureColor = _setting.ProfileCursor_StepHighMeasureColor;
                Width1Color = _setting.ProfileCursor_Width1Color;
                Width2Color = _setting.ProfileCursor_Width2Color;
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
        /// 測定設定に本インスタンスの状態を保存する
        /// </summary>
        /// <param name="_setting">測定設定</param>
        public void Save(SettingsWrapper _setting)
        {
            // Writes each colour back to the wrapper member that Reload reads it from. No update
            // bracket is used because this object's properties are only read.
            _setting.ProfileCursor_VerticalColor = VerticalColor;
            _setting.ProfileCursor_HorizontalColor = HorizontalColor;
            _setting.ProfileCursor_StepHighBaseColor = StepHighBaseColor;
            _setting.ProfileCursor_StepHighMeasureColor = StepHighMeasureColor;
            _setting.ProfileCursor_Width1Color = Width1Color;
            _setting.ProfileCursor_Width2Color = Width2Color;
        }

        /// <summary>
        /// 各プロパティが等しいかを調べる
        /// </summary>
        /// <param name="obj">自クラスのインスタンス、またはnull。</param>
        /// <returns>等しければtrue、でなければfalse</returns>
        public override bool Equals(object obj)
        {
            // Because the exact type must match, a derived instance never equals a base instance
            // in either direction.
            if ((obj == null) || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }

            ProfileCursorSetting other = (ProfileCursorSetting)obj;
            // Both sides are read through their properties, so equality covers exactly the six
            // stored colours.
            return VerticalColor == other.VerticalColor &&
                HorizontalColor == other.HorizontalColor &&
                StepHighBaseColor == other.StepHighBaseColor &&
                StepHighMeasureColor == other.StepHighMeasureColor &&
                Width1Color == other.Width1Color &&
                Width2Color == other.Width2Color;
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
            // The new instance starts with Color.Empty for every field, so Copy's setters treat
            // each non-empty source colour as a change.
            ProfileCursorSetting cloneObj = new ProfileCursorSetting();
            cloneObj.Copy(this);
            return cloneObj;
        }

        /// <summary>
        /// 引数のインスタンスの内容をコピーする。実行前後で更新通知の状態を確認し自動でBeginUpdate/EndUpdateを呼び出す。
        /// </summary>
        /// <param name="src">コピー元</param>
        public void Copy(ProfileCursorSetting src)
        {
            // Uses the same ownership rule for the update bracket as Reload, so Copy can run on
            // its own or inside a caller's batch.
            bool callend = false;
            if (!IsUpdating)
            {
                BeginUpdate();
                callend = true;
            }

            try
            {
                // Source values come through src's getters, which return the stored fields
                // unchanged.
                VerticalColor = src.VerticalColor;
                HorizontalColor = src.HorizontalColor;
                StepHighBaseColor = src.StepHighBaseColor;
                StepHighMeasureColor = src.StepHighMeasureColor;
                Width1Color = src.Width1Color;
                Width2Color = src.Width2Color;
            }
            finally
            {
                if (callend)
                {
                    EndUpdate();
                }
            }
        }

        #endregion

        #region メンバ変数
        /// <summary>
        /// Every colour stays Color.Empty until Reload or Copy assigns it.
        /// </summary>
        private System.Drawing.Color verticalColor;         // 断面画面に表示する垂直線の色
        private System.Drawing.Color horizontalColor;       // 断面画面に表示する水平線の色
        private System.Drawing.Color stepHighBaseColor;     // 断面画面に表示する段差の基準の水平線の色
        private System.Drawing.Color stepHighMeasureColor;  // 断面画面に表示する段差の測定対象の水平線の色
        private System.Drawing.Color width1Color;           // 断面画面に表示する幅の片方の垂直線の色
        private System.Drawing.Color width2Color;           // 断面画面に表示する幅のもう片方の垂直線の色

        #endregion
    }
}
