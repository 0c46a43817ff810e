/*
 * Holds the two user settings for the centre-of-circle profile result: whether points are shown
 * and how many. Reload reads them from a SettingsWrapper and Save writes them back. Equals
 * compares them by value, and Clone builds a new instance filled through Copy. The class does not
 * derive from SettingBase, and its setters assign fields directly, so changing a value raises no
 * notification.
 */
using System;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.Profile
{
    /// <summary>
    /// 円の中心結果断面のユーザー設定
    /// </summary>
    public class CenterOfCircleProfileSettings : ICloneable
    {
        #region 公開プロパティ

        /// <summary>
        /// ポイントを表示するかどうかを取得、設定
        /// </summary>
        public bool PointsEnabled { get => pointsEnabled; set => pointsEnabled = value; }

        /// <summary>
        /// ポイントの数を取得、設定
        /// </summary>
        public int Points{ get => points; set => points = value; }

        #endregion

        #region 公開メソッド

        /// <summary>
        /// Reads both values straight into the fields, so nothing beyond the assignment happens
        /// here.
        /// </summary>
        public void Reload(SettingsWrapper setting)
        {
            pointsEnabled = setting.CenterOfCircleProfilePointsEnabled;
            points = setting.CenterOfCircleProfilePoints;
        }

        public void Save(SettingsWrapper setting)
        {
            setting.CenterOfCircleProfilePoints = points;
            setting.CenterOfCircleProfilePointsEnabled = pointsEnabled;
        }

        /// <summary>
        /// 各プロパティが等しいかを調べる
        /// </summary>
        /// <param name="obj">自クラスのインスタンス、またはnull。</param>
        /// <returns>等しければtrue、でなければfalse</returns>
        public override bool Equals(object obj)
        {
            // Comparing GetType rather than using "is" makes an instance of a derived type unequal
            // to a base instance in both directions, so the check stays symmetric.
            if ((obj == null) || !this.GetType().Equals(obj.GetType()))
            {
                return false;
            }

            CenterOfCircleProfileSettings other = (CenterOfCircleProfileSettings)obj;
            // Only the two stored values decide equality, so two separate instances loaded from
            // the same settings compare equal.
            return this.points == other.points &&
                this.pointsEnabled == other.pointsEnabled;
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
            CenterOfCircleProfileSettings cloneObj = new CenterOfCircleProfileSettings();
            cloneObj.Copy(this);
            return cloneObj;
        }

        /// <summary>
        /// 引数のインスタンスの内容をコピーする。実行しても通知が発行されない。
        /// </summary>
        /// <param name="src">コピー元</param>
        public void Copy(CenterOfCircleProfileSettings src)
        {
            this.pointsEnabled = src.pointsEnabled;
            this.points = src.points;
        }
        #endregion

        #region メンバ変数
        /// <summary>
        /// pointsEnabled starts false and points starts at 0 until Reload or Copy fills them.
        /// </summary>
        private bool pointsEnabled = false;
        private int points;
        
        #endregion
    }
}
