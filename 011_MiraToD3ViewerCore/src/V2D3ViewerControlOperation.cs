/*
 * Turns mouse input on a 3D viewer control into changes to its ModelView. A left-button drag
 * rotates, a right-button drag pans, a Shift move while neither drag is active moves along depth,
 * and the wheel rescales eye distance. MouseDown records the press position and sets a rotate or
 * translate flag, MouseMove applies each step's delta from the previous position, and MouseUp
 * clears the flags. Releasing a left drag with Ctrl held stores per-tick angles. A 50 ms timer
 * created in Initialize keeps applying them until a new left press or StopContinueRotate zeroes
 * them.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core
{
    public class V2D3ViewerControlOperation
        : ID3ViewerControlOperation
    {
        public V2D3ViewerControlOperation(ID3ViewerControl control , V2D3ViewerControlOperationSetting setting)
        {
            m_angleX = m_angleY = 0.0;
            m_isRotate = false;
            m_control = control;
            m_rotateAxis = D3RotateAxis.Free ;
            m_setting = setting ;
        }

        /// <summary>
        /// m_setting stays null with this constructor, so MouseWheel keeps the default wheel
        /// direction unless Ctrl is reported.
        /// </summary>
        public V2D3ViewerControlOperation( ID3ViewerControl control)
        {
            m_angleX = m_angleY = 0.0;
            m_isRotate = false;
            m_control = control;
            m_rotateAxis = D3RotateAxis.Free;
        }

        // For Dispose
        private void ReleaseResources()
        {
            // Tick is unhooked before the timer is dropped so no tick runs against a released
            // control; the Tick handler also checks m_control for null.
            if (null != m_timRotate)
            {
                m_timRotate.Enabled = false;
                m_timRotate.Tick -= timRotate_Tick;
                m_timRotate = null;
            }            

            m_control = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region [Properties]

        public D3RotateAxis RotateAxis
        {
            get { return m_rotateAxis; }
            set { m_rotateAxis = value; }
        }

        /// <summary>
        /// True while either stored angle is nonzero, which is the state in which each timer tick
        /// rotates the view.
        /// </summary>
        public bool IsContinueRotating
        {
            get { return !(m_angleX == 0.0 && m_angleY == 0.0); }
        }

        #endregion

        #region [Methods for Control Operation]

        public virtual void Initialize()
        {
            m_angleX = m_angleY = 0.0;
            m_isRotate = false;
            m_isTranslate = false;
            // Each call creates a fresh timer; Uninitialize or Dispose stops and unhooks it.
            m_timRotate = new Timer();
            m_timRotate.Interval = 50;
            m_timRotate.Enabled = true;
            m_timRotate.Tick += timRotate_Tick;            
        }

        public virtual void Uninitialize()
        {
            if (null != m_timRotate)
            {
                m_timRotate.Enabled = false;
                m_timRotate.Tick -= timRotate_Tick;
                m_timRotate = null;
            }
        }

        public virtual void MouseDown(Object sender, MouseEventArgs e)
        {
            if ( m_control.Ready )
            {
                // The start point serves MouseUp, which measures the whole drag; the old point
                // serves MouseMove, which measures each step.
                m_startX  = e.X; m_startY = e.Y;
                m_oldX = e.X;    m_oldY = e.Y;
                if ( e.Button == MouseButtons.Left )
                {
                    // A new left press cancels any continuous spin before the drag starts.
                    m_angleX = m_angleY = 0;

                    m_isRotate = true;
                }
                else if ( e.Button == MouseButtons.Right )
                {
                    m_isTranslate = true;
                }
            }
        }

        public virtual void MouseUp(Object sender, MouseEventArgs e)
        {
            if (m_control.Ready)
            {
                // Only a Ctrl-held left release sets a spin, with angles taken from the
                // press-to-release distance over the control size. For example, a 200 px drag
                // across an 800 px width gives 3.0 * 200 / 800 = 0.75 per tick.
                if (m_isRotate && (0 != (Control.ModifierKeys & Keys.Control)))
                {
                    Control control_ = (Control)sender;

                    int lWidth_  = e.X - m_startX;
                    int lHeight_ = e.Y - m_startY;

                    double xAngle_ = ContinueRotateXRatio * lWidth_ ;
                    m_angleX = xAngle_ / control_.Width;

                    double yAngle_ = ContinueRotateYRatio * lHeight_ ;
                    m_angleY = yAngle_ / control_.Height;
                }

                m_isRotate = false;
                m_isTranslate = false;
            }
        }

        public virtual void MouseMove(Object sender, MouseEventArgs e)
        {
            if (m_control.Ready)
            {
                Control control_ = (Control)sender;

                int lWidth_  = e.X - m_oldX;
                int lHeight_ = e.Y - m_oldY;

                if (m_isRotate)
                {
                    // A 100 px horizontal step on an 800 px wide control gives 2.4 * 100 / 800 =
                    // 0.3. Vertical motion feeds the first Rotate argument and horizontal motion
                    // the second.
                    double xAngle_ = RotateXRatio * lWidth_;
                    double xAngleRatio_ = xAngle_ / control_.Width;

                    double yAngle_ = RotateYRatio * lHeight_;
                    double yAngleRatio_ = yAngle_ / control_.Height;

                    ModelView view_ = m_control.ModelView;

                    // Locked axes use a single component: X takes vertical motion, while Y and Z
                    // take horizontal motion.
                    switch (m_rotateAxis)
                    {
                    case D3RotateAxis.Free: view_.Rotate(yAngleRatio_, xAngleRatio_) ; break;
                    case D3RotateAxis.X: view_.Rotate(yAngleRatio_, 0.0, 0.0) ; break;
                    case D3RotateAxis.Y: view_.Rotate(0.0, xAngleRatio_, 0.0) ; break;
                    case D3RotateAxis.Z: view_.Rotate(0.0, 0.0, xAngleRatio_) ; break;
                    }                    
                }
                else if (m_isTranslate)
                {
                    ModelView view_ = m_control.ModelView;
                    // The pan per pixel is the tangent of the perspective angle times the matrix's
                    // [2,3] entry, so the step grows with that entry's magnitude. Y is negated
                    // because screen Y grows downward.
                    double delta_ = -System.Math.Tan(m_control.D3ViewerData.ApplicationData.PerspectiveAngle) * view_.TranslateMatrix[2, 3];
                    double deltaX = lWidth_ * delta_ / control_.Width;
                    double deltaY = -lHeight_ * delta_ / control_.Height;

                    view_.Translate(deltaX, deltaY, 0.0);
                }
                else if (0 != (Control.ModifierKeys & Keys.Shift))
                {
                    ModelView view_ = m_control.ModelView;
                    // Vertical motion moves along depth in proportion to the [2,3] entry: 10 px
                    // with [2,3] = -50 on a 500 px tall control gives 3 * 10 * -50 / 500 = -3.
                    double deltaX_ = MoveScaleRatio * lHeight_ ;
                    double deltaY_ = view_.TranslateMatrix[2, 3] * deltaX_;
                    double deltaZ_ = deltaY_ / control_.Height;
                    view_.Translate( 0.0, 0.0, deltaZ_ );
                }

                // Updated on every call, so the next event measures only its own step.
                m_oldX = e.X;
                m_oldY = e.Y;
            }
        }

        public virtual void MouseWheel(Object sender, MouseEventArgs e)
        {
            if (m_control.Ready)
            {
                // m_control must be a D3ViewerControl here, because the cast throws otherwise.
                var control = (D3ViewerControl)m_control;

                var lScale = control.GetShapeRatio(0);

                Boolean downOrUp_;

                {
                    MouseEventArgsEx evArg_ = e as MouseEventArgsEx;

                    // By default a positive Delta divides the scale; Ctrl reported through
                    // MouseEventArgsEx, or WheelZoomDirection in the setting, reverses that.
                    if (null != evArg_ && 0 != (evArg_.Key & Keys.Control))
                    {
                        downOrUp_ = (e.Delta > 0) ? false : true;
                    }
                    else if (null != m_setting && m_setting.WheelZoomDirection)
                    {
                        downOrUp_ = (e.Delta > 0) ? false : true;
                    }
                    else
                    {
                        downOrUp_ = (e.Delta > 0) ? true : false;
                    }
                }

                // Each notch changes the scale by a factor of 1.1, so 2.0 becomes about 1.818 or
                // 2.2.
                if (downOrUp_)
                {
                    lScale /= 1.1;
                }
                else
                {
                    lScale *= 1.1;
                }

                control.AdjustEyeDistance(lScale, 0);
            }
        }

        public void StopContinueRotate()
        {
            if (IsContinueRotating)
            {
                m_angleX = 0.0;
                m_angleY = 0.0;
            }
        }

        #endregion

        #region [Handlers for Events]

        private void timRotate_Tick(object sender, EventArgs e)
        {
            if (null != m_control && m_control.Ready && IsContinueRotating )
            {
                m_control.ModelView.Rotate(m_angleY, m_angleX);
            }

        }

        #endregion

        #region [Fields]

        private ID3ViewerControl m_control;
        private int m_startX;
        private int m_startY;
        private int m_oldX;
        private int m_oldY;
        private double m_angleX;
        private double m_angleY;
        private bool m_isRotate;
        private bool m_isTranslate;
        private Timer m_timRotate;
        private D3RotateAxis m_rotateAxis;
        private V2D3ViewerControlOperationSetting m_setting;

        private static int TimerInterval = 50;
        private static double RotateXRatio = 2.4;
        private static double RotateYRatio = 2.4;
        private static double ContinueRotateXRatio = 3.0;
        private static double ContinueRotateYRatio = 3.0;
        private static double MoveScaleRatio = 3.0;
        private static double WheelScaleRatio = 0.001;

        #endregion
    }
}
