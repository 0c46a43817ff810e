using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// Default D3 Viewer control operation management.
    /// </summary>
    public class DefaultD3ViewerControlOperation: ID3ViewerControlOperation
    {
        /// <summary>
        /// its control
        /// </summary>
        private ID3ViewerControl m_control;
        /// <summary>
        /// M drag start point x-coordinate value
        /// </summary>
        private int m_startX;
        /// <summary>
        /// M drag start point y-coordinate value
        /// </summary>
        private int m_startY;
        /// <summary>
        /// Mouse up or down move before the Mouse x coordinate
        /// </summary>
        private int m_oldX;
        /// <summary>
        /// Mouse up or down move before the Mouse y coordinate
        /// </summary>
        private int m_oldY;
        /// <summary>
        /// continue X-axis rotation angle
        /// </summary>
        private double m_angleX;
        /// <summary>
        /// continue Y-axis rotation angle
        /// </summary>
        private double m_angleY;
        /// <summary>
        /// Camera z value
        /// </summary>
        private double m_cameraZ;
        /// <summary>
        /// Timer to continue operation processed.
        /// </summary>
        private Timer m_timer;
        /// <summary>
        /// m continue action mode
        /// </summary>
        private OperationMode m_mode;
        /// <summary>
        /// Default action information class.
        /// </summary>
        /// <param name="control">control info</param>
        public DefaultD3ViewerControlOperation(ID3ViewerControl control)
        {
            m_angleX = (0.0);
            m_angleY = (0.0);
            m_mode = OperationMode.None;
            m_control = control;
        }
        /// <summary>
        /// Release resources.
        /// </summary>
        private void Release()
        {
            if (m_timer != null)
            {
                m_timer.Enabled = false;
                // A new delegate for the same instance and method compares equal, so this removes
                // the handler that Initialize added.
                m_timer.Tick -= new System.EventHandler(timer_Tick);
                m_timer = null;
            }
            // Unlike Uninitialize, Release also drops the control, so the operation can't be
            // initialized again after disposal.
            m_control = null;
        }
        /// <summary>
        /// Initialize.
        /// </summary>
        public virtual void Initialize()
        {
            m_timer = new Timer();
            // A 50 ms interval gives about 20 rotation steps per second. The timer runs all the
            // time, and ticks do nothing while both angles are zero.
            m_timer.Interval = 50;
            m_timer.Enabled = true;
            m_timer.Tick += new System.EventHandler(timer_Tick);
        }
        /// <summary>
        /// Release. 
        /// </summary>
        public virtual void Uninitialize()
        {
            if (m_timer != null)
            {
                m_timer.Enabled = false;
                m_timer.Tick -= new System.EventHandler(timer_Tick);
                m_timer = null;
            }
        }
        /// <summary>
        /// Mouse down process.
        /// </summary>
        /// <param name="sender">
        /// An System.Object that contains the event data.
        /// </param>
        /// <param name="e">
        /// Standards when MouseDown event occurs in the occurred event send one 
        /// are passed in a parameter of type System.Windows.Forms.MouseEventArgs.
        /// </param>
        public virtual void MouseDown(object sender, MouseEventArgs e)
        {
            if (!m_control.FixedModelView && m_control.Ready)
            {
                m_startX = e.X;
                m_startY = e.Y;
                m_oldX = e.X;
                m_oldY = e.Y;
                if (e.Button == MouseButtons.Left)
                {
                    // A left press starts translating only when no spin is running, so a left drag
                    // never moves the model while it keeps rotating.
                    if (m_angleX == 0.0 && m_angleY == 0.0)
                    {
                        m_mode = OperationMode.Translate;
                    }
                }
                else if (e.Button == MouseButtons.Right)
                {
                    // A right press stops any spin left over from an earlier Ctrl release, so the
                    // drag starts from a still model.
                    m_angleX = 0.0;
                    m_angleY = 0.0;
                    m_mode = OperationMode.Rotate;
                }
            }
        }
        /// <summary>
        /// Mouse up process.
        /// </summary>
        /// <param name="sender">
        /// An System.Object that contains the event data.
        /// </param>
        /// <param name="e">
        /// Standards when MouseUp event occurs in the occurred event send one 
        /// are passed in a parameter of type System.Windows.Forms.MouseEventArgs.
        /// </param>
        public virtual void MouseUp(object sender, MouseEventArgs e)
        {
            if (!m_control.FixedModelView && m_control.Ready)
            {
                // The sender must be a Control, because its size scales the drag.
                Control control = (Control)sender;
                if (m_mode == OperationMode.Rotate)
                {
                    // Ctrl at release turns the whole drag, measured from the press point rather
                    // than the last move, into a per-tick angle. For example, a 100 px horizontal
                    // drag on a 400 px wide control gives ContinueRotateXRatio * 0.25 each tick.
                    if ((Control.ModifierKeys & Keys.Control) != 0)
                    {
                        int x = e.X - m_startX;
                        int y = e.Y - m_startY;
                        double dx = D3ViewerConstants.ContinueRotateXRatio * x;
                        m_angleX = (dx / control.Width);
                        double dy = D3ViewerConstants.ContinueRotateYRatio * y;
                        m_angleY = (dy / control.Height);
                    }
                }
                // Every release ends the drag, but any angles set above stay and keep the timer
                // spinning the model.
                m_mode = OperationMode.None;
            }
        }
        /// <summary>
        /// Mouse move process.
        /// </summary>
        /// <param name="sender">
        /// An System.Object that contains the event data.
        /// </param>
        /// <param name="e">
        /// Standards when MouseMove event occurs in the occurred event send one 
        /// are passed in a parameter of type System.Windows.Forms.MouseEventArgs.
        /// </param>
        public virtual void MouseMove(object sender, MouseEventArgs e)
        {
            if (!m_control.FixedModelView && m_control.Ready)
            {
                Control control = (Control)sender;
                if (m_mode == OperationMode.Translate)
                {
                    double dz;
                    int z = e.Y - m_oldY;
                    ModelView modelView = m_control.ModelView;
                    dz = D3ViewerConstants.TranslateRatio * z;
                    modelView.Translate(0, 0, (dz / control.Height));
                    // The anchor moves with each event, so the model shifts by the increment since
                    // the last move, not by the total drag.
                    m_oldY = e.Y;
                }
                if (m_mode == OperationMode.Rotate)
                {
                    double dx;
                    double dy;
                    // The names are crossed: y holds the horizontal delta and x the vertical one.
                    // Horizontal movement goes to the second argument of Rotate, the same place
                    // the timer passes m_angleX.
                    int y = e.X - m_oldX;
                    int x = e.Y - m_oldY;
                    ModelView modelView = m_control.ModelView;
                    dx = D3ViewerConstants.RotateYRatio * y;
                    dy = D3ViewerConstants.RotateXRatio * x;
                    modelView.Rotate((dy / control.Width), (dx / control.Height));
                    m_oldX = e.X;
                    // Both old coordinates are updated, so each move applies only the step since
                    // the previous event.
                    m_oldY = e.Y;
                }
            }
        }
        /// <summary>
        /// MouseWheel process.
        /// </summary>
        /// <param name="sender">
        /// An System.Object that contains the event data.
        /// </param>
        /// <param name="e">
        /// Standards when MouseWheel event occurs in the occurred event send one 
        /// are passed in a parameter of type System.Windows.Forms.MouseEventArgs.
        /// </param>
        public virtual void MouseWheel(object sender, MouseEventArgs e)
        {
        }
        private void timer_Tick(System.Object sender, System.EventArgs e)
        {
            // A local copy is taken because Release sets m_control to null, and a tick that comes
            // after that is skipped.
            ID3ViewerControl control = m_control;
            if (control != null)
            {
                if (control.Ready)
                {
                    if (m_angleX != 0.0 || m_angleY != 0.0)
                    {
                        m_control.ModelView.Rotate(m_angleY, m_angleX);
                    }
                }
            }

        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
