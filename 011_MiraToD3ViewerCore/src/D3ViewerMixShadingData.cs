/*
 * Holds an on/off flag and a mixing ratio for shading, and derives ambient and diffuse weights
 * from the ratio. Setting either property raises Change every time, even when the value is the
 * same. Clone copies both fields directly, so the copy has no Change subscribers and nothing is
 * raised.
 */
using System;
namespace MiraTo.D3Viewer.Core
{
    public class D3ViewerMixShadingData : ICloneable
    {
        #region メンバ変数
        // 有効性
        private bool m_enabled;
        // 混合比率
        private float m_ratio;
        #endregion
        #region コンストラクタ
        public D3ViewerMixShadingData()
        {
            m_enabled = false;
            m_ratio = 0.0F;
        }
        #endregion
        #region イベント
        // Change 
        public event EventHandler Change;
        /// <summary>
        /// Lets derived classes raise Change with any sender and arguments; the setters here invoke
        /// the event themselves.
        /// </summary>
        protected void raise_Change(object value0, System.EventArgs value1)
        {
            EventHandler Change = this.Change;
            if (Change != null)
                Change(value0, value1);
        }
        #endregion
        #region プロパティ
        // 有効性
        public bool Enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                EventHandler Change;
                EventArgs e;
                e = EventArgs.Empty;
                // The handler is copied to a local before the null check, so an unsubscribe
                // between the check and the call cannot cause a null invocation.
                Change = this.Change;
                if (Change != null)
                    Change(this, e);
            }
        }
        // 混合比率
        public float Ratio
        {
            get { return m_ratio; }
            set
            {
                m_ratio = value;
                EventHandler Change;
                EventArgs e;
                e = EventArgs.Empty;
                Change = this.Change;
                if (Change != null)
                    Change(this, e);
            }
        }
        // 環境光
        public float AmbientPower
        {
            // Ratio 0.3 gives AmbientPower 0.7 and DiffusePower 0.3; Ratio is not clamped, so 1.5
            // gives -0.5.
            get { return (float)(1.0 - m_ratio); }
        }
        // 散乱光
        public float DiffusePower
        {
            get { return m_ratio; }
        }
        #endregion
        #region メソッド
        // ICloneable実装
        public virtual object Clone()
        {
            D3ViewerMixShadingData other = new D3ViewerMixShadingData();
            other.m_enabled = m_enabled;
            other.m_ratio = m_ratio;
            return other;
        }
        #endregion
    }
}
