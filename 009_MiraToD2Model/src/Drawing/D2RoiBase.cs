/*
 * Holds the drawing attributes and the ROI shared by ROI shapes, and reports edits through a
 * single Changed event. Each attribute setter raises Changed only when the value differs from the
 * stored one. The ROI's own Changed event is relayed through roi_Changed, so listeners see both
 * style and geometry edits. Setting Roi moves the subscription from the old ROI to the new one,
 * Dispose removes it, and Draw is left to subclasses.
 */
using System.Drawing.Drawing2D;
using System;
using System.Drawing;

using MiraTo.D2Model.Roi;

namespace MiraTo.D2Model.Drawing
{
    /// <summary>
    /// Roi描画の基底クラス
    /// </summary>
    public class D2RoiBase<T> : IRoiDrawing<T> where T : IRoi
    {
        /// <summary>
        /// 変更イベント
        /// </summary>
        public event EventHandler Changed;

        private T roi = default(T);
        private bool enabled = true;
        private Color color = Color.White;
        private Color backColor = Color.Transparent;
        private float width = 1.0f;
        private DashStyle dashStyle;

        /// <summary>
        /// Protected, so only subclasses are created; the dash style starts as Solid.
        /// </summary>
        protected D2RoiBase()
        {
            dashStyle = DashStyle.Solid;
        }

        public virtual void Dispose()
        {
            if(roi != null)
            {
                // Detaching matters because the ROI's event keeps a reference to this drawing and
                // would go on relaying its changes.
                roi.Changed -= roi_Changed;
            }
        }

        public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                if(enabled == value)
                {
                    return;
                }

                enabled = value;

                if(Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        IRoi IRoiDrawing.Roi
        {
            get
            {
                return roi;
            }
            set
            {
                // Forwards to the typed setter so the event subscription moves too; an IRoi of a
                // type other than T throws InvalidCastException.
                Roi = (T)value;
            }
        }

        public T Roi
        {
            get
            {
                return roi;
            }
            set
            {
                // A ROI that Equals the current one is ignored even if it is a different instance,
                // so the old object stays subscribed. Assigning a ROI does not raise Changed
                // itself; only the ROI's later changes do.
                if(roi != null && roi.Equals(value))
                {
                    return;
                }

                if(roi == null && value == null)
                {
                    return;
                }

                if(roi != null)
                {
                    roi.Changed -= roi_Changed;
                }

                roi = value;

                if(roi != null)
                {
                    roi.Changed += roi_Changed;
                }
            }
        }

        /// <summary>
        /// Roiの型
        /// </summary>
        public Type RoiType
        {
            get
            {
                return (typeof(T));
            }
        }

        public Color Color
        {
            get
            {
                return color;
            }
            set
            {
                // Color.Equals also compares known-colour identity, so a named colour and the same
                // ARGB value count as different and raise Changed.
                if(color.Equals(value))
                {
                    return;
                }
                color = value;

                if(Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        public Color BackColor
        {
            get
            {
                return backColor;
            }
            set
            {
                if(backColor.Equals(value))
                {
                    return;
                }
                backColor = value;

                if(Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        public float Width
        {
            get
            {
                return width;
            }
            set
            {
                // This is an exact float comparison, so any differing value, however small the
                // difference, raises Changed.
                if(width == value)
                {
                    return;
                }
                width = value;

                if(Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        public DashStyle DashStyle
        {
            get
            {
                return dashStyle;
            }
            set
            {
                if(dashStyle.Equals(value))
                {
                    return;
                }
                dashStyle = value;

                if(Changed != null)
                {
                    Changed(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Unlike the other attributes, changing Unclip raises no Changed event.
        /// </summary>
        public bool Unclip { get; set; }

        #region Roi変更イベントハンドラ

        /// <summary>
        /// Roi変更イベントハンドラ
        /// </summary>
        private void roi_Changed(object sender, EventArgs e)
        {
            // Re-raises the ROI's event with this drawing as the sender instead of the ROI.
            if(Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }

        #endregion // Roi変更イベントハンドラ

        #region ID2Model メンバ

        /// <summary>
        /// 図形を描画する
        /// </summary>
        /// <param name="g">描画を実行するGraphics</param>
        /// <param name="clipRect">表示領域</param>
        public virtual void Draw(Graphics g, Rectangle clipRect)
        {
            // 継承先で実装
        }

        #endregion // ID2Model メンバ
    }
}
