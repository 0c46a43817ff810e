/*
 * Rotates a 3D viewer's model view by mouse drag, with a short delayed start and an optional
 * continuous spin. MouseDown enters WaitRotate and starts a 100 ms one-shot timer. While waiting,
 * moves only record the offset from the press point; startRotateTimer_Tick applies that offset in
 * one step and switches to Rotate, after which each move rotates by its own increment. Releasing
 * with Ctrl held sets per-tick spin angles from the whole drag, and the 50 ms rotationTimer keeps
 * applying them until StopRotation or the next press clears them. Initialize creates both timers
 * and must run before MouseDown, and RotateAxis chooses how drag amounts map onto Rotate.
 */
using System;
using MiraTo.D3Viewer.Core;
using TW = System.Windows.Forms;

namespace MiraTo.M3DApp.D3View
{
    /// <summary>
    /// D3ビューの回転オペレーション。
    /// </summary>
    class D3ViewRotationOperation
    {
        /// <summary>
        /// Spin period: each tick applies rotationAngleX/Y once, so the spin rate per second is 20
        /// times those values.
        /// </summary>
        const int TimerInterval = 50;
        /// <summary>
        /// Delay between the press and the first applied rotation.
        /// </summary>
        const int StartRotateTimerInterval = 100;

        /// <summary>
        /// A drag across the full control width or height yields 2.40 rotation units.
        /// </summary>
        const double RotateXRatio = 2.40;
        const double RotateYRatio = 2.40;

        /// <summary>
        /// For the spin, a drag across the full width or height yields 3.00 units per tick.
        /// </summary>
        const double ContinueRotateXRatio = 3.00;
        const double ContinueRotateYRatio = 3.00;

        /// <summary>
        /// None is idle, WaitRotate runs from the press until the start timer fires, and Rotate
        /// runs after that until release.
        /// </summary>
        enum State { None, WaitRotate, Rotate }

        ID3ViewerControl control;                       //対象コントロール
        int startX;                                     //開始時のマウスX座標
        int startY;                                     //開始時のマウスY座標
        int oldX;                                       //前回のマウスX座標
        int oldY;                                       //前回のマウスY座標
        /// <summary>
        /// Per-tick spin amounts; any nonzero value means the spin timer is rotating the view.
        /// </summary>
        double rotationAngleX;                          //X回転量
        double rotationAngleY;                          //Y回転量
        State state;                                    //状態
        TW.Timer rotationTimer;							//一定時間回転させ続けるためのタイマー
        /// <summary>
        /// Gates only the Ctrl-release spin; drag rotation in MouseMove does not check it.
        /// </summary>
        bool rotationEnabled = true;          			//回転が有効かどうか
        D3RotateAxis rotateAxis;

        TW.Timer startRotateTimer;   	//回転開始用のタイマー
        /// <summary>
        /// These are overwritten on each wait-phase move with the offset from the press point, not
        /// summed.
        /// </summary>
        double firstRotateX;            //先行して回転している量
        double firstRotateY;            //先行して回転している量


        public D3ViewRotationOperation(ID3ViewerControl control)
        {
            this.rotationAngleX = 0;
            this.rotationAngleY = 0;
            this.state = State.None;
            this.control = control;
            this.rotateAxis = D3RotateAxis.Free;
        }

        //Disposeされた時
        public void Dispose()
        {
            //タイマーを破棄
            if (rotationTimer != null)
            {
                // Disabling and unhooking the timer before disposing it stops any further Tick
                // from reaching this object.
                rotationTimer.Enabled = false;
                rotationTimer.Tick -= new EventHandler(rotationTimer_Tick);
                rotationTimer.Dispose();
                rotationTimer = null;
            }
            if (startRotateTimer != null)
            {
                startRotateTimer.Enabled = false;
                startRotateTimer.Tick -= new EventHandler(startRotateTimer_Tick);
                startRotateTimer.Dispose();
                startRotateTimer = null;
            }
            // This repeats Uninitialize's timer teardown and also drops the control, which
            // rotationTimer_Tick checks for null.
            control = null;
        }

        /// <summary>
        /// 回転軸
        /// </summary>
        public D3RotateAxis RotateAxis
        {
            get { return rotateAxis; }
            set { rotateAxis = value; }
        }

        /// <summary>
        /// 回転中？
        /// </summary>
        public bool IsInRotation
        {
            // True only for the Ctrl-release spin, not for an ordinary drag.
            get { return (rotationAngleX != 0 || rotationAngleY != 0); }
        }

        // 回転を有効/無効にするプロパティ
        public bool RotationEnabled
        {
            get { return this.rotationEnabled; }
            set { this.rotationEnabled = value; }
        }

        public bool IsOperating
        {
            // True from the press until release or BeginMouseUp ends the drag.
            get { return this.state != State.None; }
        }


        //このオペレーションが初期化された時
        public void Initialize()
        {
            this.rotationAngleX = 0;
            this.rotationAngleY = 0;
            this.state = State.None;
            // The null checks make Initialize safe to call again without creating a second timer
            // or a second Tick subscription. This timer runs continuously but does nothing while
            // both angles are zero.
            if (rotationTimer == null)
            {
                rotationTimer = new TW.Timer();
                rotationTimer.Interval = TimerInterval;
                rotationTimer.Enabled = true; //有効
                rotationTimer.Tick += new EventHandler(rotationTimer_Tick);
            }
            if (this.startRotateTimer == null)
            {
                this.startRotateTimer = new TW.Timer();
                this.startRotateTimer.Interval = StartRotateTimerInterval;
                // The start timer is created stopped; MouseDown starts it.
                this.startRotateTimer.Enabled = false;
                this.startRotateTimer.Tick += new EventHandler(startRotateTimer_Tick);
            }
        }

        //このオペレーションが解除された時
        public void Uninitialize()
        {
            this.state = State.None;
            if (rotationTimer != null)
            {
                rotationTimer.Enabled = false;
                rotationTimer.Tick -= new EventHandler(rotationTimer_Tick);
                rotationTimer.Dispose();
                rotationTimer = null;
            }
            if (this.startRotateTimer != null)
            {
                this.startRotateTimer.Enabled = false;
                this.startRotateTimer.Tick -= new EventHandler(startRotateTimer_Tick);
                this.startRotateTimer.Dispose();
                this.startRotateTimer = null;
            }
        }

        //コントロールにマウスが押下した時
        public void MouseDown(object sender, TW.MouseEventArgs e)
        {
            if (!control.Ready)
                return;
            // startX/startY anchor the wait offset and the spin calculation, while oldX/oldY
            // anchor the per-step Rotate deltas.
            startX = e.X;
            startY = e.Y;
            oldX = e.X;
            oldY = e.Y;
            this.firstRotateX = 0;
            this.firstRotateY = 0;
            // A new press cancels any running spin.
            this.rotationAngleX = 0;
            this.rotationAngleY = 0;

            //回転開始用タイマーを起動
            this.startRotateTimer.Start();
            this.state = State.WaitRotate;
        }

        //コントロールでマウスのボタンが上がった時（つまり回転の終端）
        public void BeginMouseUp(object sender, TW.MouseEventArgs e)
        {
            // Without Ctrl the drag ends here at once. With Ctrl the state is left alone so
            // MouseUp can still compute the spin.
            if ((TW.Control.ModifierKeys & TW.Keys.Control) == 0)
            {
                this.state = State.None;
                this.startRotateTimer.Stop();
            }
        }

        //コントロールでマウスのボタンが上がった時（つまり回転の終端）
        public void MouseUp(object sender, TW.MouseEventArgs e)
        {
            // The finally resets the state and stops the start timer even when the control isn't
            // Ready and the method returns early.
            try
            {
                if (!control.Ready)
                    return;
                // A quick flick released during WaitRotate, before the first rotation, can still
                // start a spin.
                if (this.state == State.Rotate || this.state == State.WaitRotate)
                {
                    if (rotationEnabled && (TW.Control.ModifierKeys & TW.Keys.Control) != 0)
                    {
                        TW.Control senderControl = (TW.Control)sender;
                        // The spin uses the whole drag from the press point. For example, 200 px
                        // right on an 800 px wide control gives rotationAngleX = 3.0*200/800 =
                        // 0.75 per tick, which is 15 per second.
                        int dx = e.X - startX;
                        int dy = e.Y - startY;
                        //回転率変更
                        rotationAngleX = ContinueRotateXRatio * dx / senderControl.Width;
                        rotationAngleY = ContinueRotateYRatio * dy / senderControl.Height;
                    }
                }
            }
            finally
            {
                this.state = State.None;
                this.startRotateTimer.Stop();
            }
        }

        //コントロールでマウスが移動した時
        public void MouseMove(object sender, TW.MouseEventArgs e)
        {
            if (!control.Ready)
                return;

            TW.Control senderControl = (TW.Control)sender;
            switch (this.state)
            {
                case State.WaitRotate:
                    // Nothing rotates yet. For example, 60 px right on a 600 px wide control
                    // stores firstRotateX = 2.4*60/600 = 0.24.
                    int dx = e.X - this.startX;
                    int dy = e.Y - this.startY;
                    this.firstRotateX = RotateXRatio * dx / senderControl.Width;
                    this.firstRotateY = RotateYRatio * dy / senderControl.Height;
                    break;
                case State.Rotate:
                    dx = e.X - oldX;
                    dy = e.Y - oldY;
                    double valueX = RotateXRatio * dx / senderControl.Width;
                    double valueY = RotateYRatio * dy / senderControl.Height;
                    //回転方法変更
                    ModelView rc = control.ModelView;
                    // Free passes the vertical amount first and the horizontal amount second. X
                    // uses only the vertical drag, Y and Z use only the horizontal drag, and any
                    // other value does nothing.
                    switch (RotateAxis)
                    {
                        case D3RotateAxis.Free:
                            rc.Rotate(valueY, valueX); break; //X and Y Dis
                        case D3RotateAxis.X:
                            rc.Rotate(valueY, 0.0, 0.0); break; //X Dis
                        case D3RotateAxis.Y:
                            rc.Rotate(0.0, valueX, 0.0); break; //Y Dis
                        case D3RotateAxis.Z:
                            rc.Rotate(0.0, 0.0, valueX); break; //Rotate2D
                        default:
                            break;
                    }
                    break;
            }
            // This runs in every state, so the first Rotate step measures from the last wait-phase
            // move. That prevents re-applying the offset the start timer already applied.
            oldX = e.X;
            oldY = e.Y;
        }

        /// <summary>
        /// 回転を止める。
        /// </summary>
        public void StopRotation()
        {
            // Only the spin amounts are cleared; rotationTimer keeps ticking but does nothing
            // while they are zero.
            if (!this.IsInRotation)
                return;
            this.rotationAngleX = 0;
            this.rotationAngleY = 0;
        }

        void startRotateTimer_Tick(object sender, EventArgs e)
        {
            // Stopping first makes the timer one-shot per press.
            this.startRotateTimer.Stop();
            // If the drag already ended, the recorded wait offset is discarded.
            if (this.state != State.WaitRotate)
                return;

            double rotateX = this.firstRotateX;
            double rotateY = this.firstRotateY;

            // Movement made during the delay is applied in one step, so it isn't lost.
            ModelView rc = control.ModelView;
            switch (RotateAxis)
            {
                case D3RotateAxis.Free:
                    rc.Rotate(rotateY, rotateX); break; //X and Y Dis
                case D3RotateAxis.X:
                    rc.Rotate(rotateY, 0.0, 0.0); break; //X Dis
                case D3RotateAxis.Y:
                    rc.Rotate(0.0, rotateX, 0.0); break; //Y Dis
                case D3RotateAxis.Z:
                    rc.Rotate(0.0, 0.0, rotateX); break; //Rotate2D
                default:
                    break;
            }
            this.state = State.Rotate;
        }

        void rotationTimer_Tick(object sender, EventArgs e)
        {
            // This guard covers ticks that fire after Dispose has cleared the control.
            if (this.control == null || !this.control.Ready)
                return;
            if (IsInRotation)
            {
                ModelView mv = control.ModelView;
                switch (RotateAxis)
                {
                    case D3RotateAxis.Free:
                        mv.Rotate(rotationAngleY, rotationAngleX); break; //X and Y Dis
                    case D3RotateAxis.X:
                        mv.Rotate(rotationAngleY, 0.0, 0.0); break; //X Dis
                    case D3RotateAxis.Y:
                        mv.Rotate(0.0, rotationAngleX, 0.0); break; //Y Dis
                    case D3RotateAxis.Z:
                        mv.Rotate(0.0, 0.0, rotationAngleX); break; //Rotate2D
                    default:
                        break;
                }
            }
        }
    }
}
