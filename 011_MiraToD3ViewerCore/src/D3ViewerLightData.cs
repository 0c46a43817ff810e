/*
 * Holds one light source for the viewer: an enabled flag, a position in x, y and z, and a
 * brightness. Change is raised after any setter or SetPosition writes a value. Clone copies the
 * values into a fresh instance without its Change subscribers. Brightness is the only value
 * checked against a range.
 */
using System;

namespace MiraTo.D3Viewer.Core {
    /// <summary>
    /// 3Dビュワーの光源データを管理するクラスです。
    /// </summary>
    /// <version version="1.0.0">
    /// <history>
    /// <item date="2007-05-08">
    /// プロジェクトリニューアル。旧クラスを新Ver1.0.0対応にリニューアル。
    /// </item>
    /// <item date="2007-08-23">
    /// 光源を５つから１つに変更。
    /// </item>
    /// </history>
    /// </version>
    public class D3ViewerLightData : ICloneable, IDisposable {
        /// <summary>
        /// Light の値が変化したときに発生するイベント
        /// </summary>
        public event EventHandler Change;

        /// <summary>表示の有効フラグ</summary>
        bool m_enabled;

        /// <summary>光源のX座標</summary>
        double m_x;

        /// <summary>光源のY座標</summary>
        double m_y;

        /// <summary>光源のZ座標</summary>
        double m_z;

        /// <summary>明るさ(0～1)</summary>
        double m_brightness;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public D3ViewerLightData() {
            // Defaults are light on, placed at (5, -5, -10), at full brightness 1.0. A Clone also
            // starts from these values before its fields are overwritten.
            this.m_enabled = true;
            this.m_x = 5;
            this.m_y = -5;
            this.m_z = -10;
            this.m_brightness = 1.0d;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        private void Destruct() {
        }


        /// <summary>
        /// オブジェクトの複製を行います。
        /// </summary>
        /// <returns>新しいインスタンス</returns>
        public virtual object Clone() {
            // Fields are copied directly rather than through the property setters, so no Change
            // event fires on either object.
            D3ViewerLightData c = new D3ViewerLightData();

            c.m_enabled = this.m_enabled;
            c.m_x = this.m_x;
            c.m_y = this.m_y;
            c.m_z = this.m_z;
            c.m_brightness = this.m_brightness;

            return c;
        }

        /// <summary>
        /// 光源の位置を設定
        /// </summary>
        /// <param name="x">光源の位置<paramref name="x"/></param>
        /// <param name="y">光源の位置<paramref name="y"/></param>
        /// <param name="z">光源の位置<paramref name="z"/></param>
        public void SetPosition(double x, double y, double z) {
            // All three coordinates are written before a single Change is raised, so handlers
            // never see a half-moved light. Setting X, Y and Z separately would raise three events
            // instead. No range is enforced on the position.
            this.m_x = x;
            this.m_y = y;
            this.m_z = z;
            this.Change?.Invoke(this, EventArgs.Empty);
        }

        #region プロパティ
        /// <summary>表示で有効か否かを参照/設定します</summary>
        public bool Enabled {
            get { return this.m_enabled; }
            // Change fires on every assignment, even when the value is the same.
            set {
                this.m_enabled = value;
                this.Change?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>光源の座標X位置を参照/設定します</summary>
        public double X {
            get { return this.m_x; }
            set {
                this.m_x = value;
                this.Change?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>光源の座標Y位置を参照/設定します</summary>
        public double Y {
            get { return this.m_y; }
            set {
                this.m_y = value;
                this.Change?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>光源の座標Z位置を参照/設定します</summary>
        public double Z {
            get { return this.m_z; }
            set {
                this.m_z = value;
                this.Change?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>光源の明るさを参照/設定します(0～1)</summary>
        public double Brightness {
            get { return this.m_brightness; }
            set {
                // Both ends are allowed, so 0 and 1.0 pass. Values such as 1.01 or -0.1 throw,
                // leaving the old brightness in place with no event raised.
                if(value < 0 || 1.0d < value) {
                    throw new ArgumentOutOfRangeException();
                }
                this.m_brightness = value;
                this.Change?.Invoke(this, EventArgs.Empty);
            }
        }
        #endregion


        #region dispose
        /// <summary>
        /// オブジェクトを破棄します。
        /// </summary>
        protected virtual void Dispose(bool disposing) {
            // Destruct runs only when disposing is true, which the public Dispose passes.
            if(disposing) {
                // リソースの開放
                this.Destruct();
            }
        }

        /// <summary>
        /// IDisposable インターフェースメソッド
        /// </summary>
        public void Dispose() {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
