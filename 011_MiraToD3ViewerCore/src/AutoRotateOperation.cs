/*
 * Spins the model continuously while the viewer shows it. Initialize starts a WinForms timer that
 * fires every 50 ms. On each tick, if the control reports Ready, the control's ModelView is
 * rotated by the three per-axis speeds scaled to that interval. Mouse input is ignored.
 * Uninitialize or Dispose stops, unhooks and disposes the timer, and Dispose also clears the
 * control reference.
 */
using System;
using System.Windows.Forms;


namespace MiraTo.D3Viewer.Core
{
    public class AutoRotateOperation : ID3ViewerControlOperation
    {
        ID3ViewerControl m_control;
        double m_speedX;
        double m_speedY;
        double m_speedZ;
        double m_cameraZ;
        /// <summary>
        /// Exists only between Initialize and Uninitialize or Dispose, and is null at all other
        /// times.
        /// </summary>
        Timer m_timer;

        /// <summary>
        /// All three speeds start at zero, so nothing turns until a speed is set.
        /// </summary>
        public AutoRotateOperation(ID3ViewerControl control)
        {
            m_speedX = 0;
            m_speedY = 0;
            m_speedZ = 0;

            m_control = control;
        }

        /// <summary>
        /// Tears the timer down the same way Uninitialize does. The timer must not outlive this
        /// call, because timer_Tick dereferences m_control, which is cleared here.
        /// </summary>
        private void Release()
        {
            m_control = null;
            if(m_timer != null) {
                m_timer.Tick -= new EventHandler(timer_Tick);
                m_timer.Enabled = false;
                m_timer.Dispose();
                m_timer = null;
            }
        }

        /// <summary>
        /// Speeds are per second: each tick applies speed × 50 / 1000, so a SpeedX of 90 rotates
        /// 4.5 per tick, in whatever unit ModelView.Rotate takes.
        /// </summary>
        public double SpeedX
        {
            set
            {
                m_speedX = value;
            }
            get
            {
                return m_speedX;
            }
        }
        public double SpeedY
        {
            set
            {
                m_speedY = value;
            }
            get
            {
                return m_speedY;
            }
        }
        public double SpeedZ
        {
            set
            {
                m_speedZ = value;
            }
            get
            {
                return m_speedZ;
            }
        }

        #region ID3ViewerControlOperation メンバ

        public virtual void Initialize()
        {
            m_timer = new Timer();
            // This 50 ms must stay equal to the 50 used to scale the speeds in timer_Tick, or the
            // per-second rate drifts.
            m_timer.Interval = 50;
            m_timer.Enabled = true;
            m_timer.Tick += new EventHandler(timer_Tick);
        }

        public virtual void Uninitialize()
        {
            if(m_timer != null) {
                // Removing a newly built delegate works because delegates compare equal when their
                // target and method match.
                m_timer.Tick -= new EventHandler(timer_Tick);
                m_timer.Enabled = false;
                m_timer.Dispose();
                m_timer = null;
            }
        }

        public virtual void MouseDown(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseUp(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseMove(object sender, MouseEventArgs e)
        {
        }

        public virtual void MouseWheel(object sender, MouseEventArgs e)
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if(disposing) {
                Release();
            }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // While the control isn't Ready the tick does nothing, so rotation pauses and missed
            // ticks aren't made up later.
            if(m_control.Ready) {
                m_control.ModelView.Rotate(m_speedX * 50 / 1000, m_speedY * 50 / 1000, m_speedZ * 50 / 1000);
            }
        }

        #endregion
        #region IDisposable メンバ

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
