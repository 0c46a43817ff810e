/*
 * Shows live camera frames in an image view, grabbing each frame either on a UI timer or on a
 * background thread, as ThreadProc selects. Both paths ask the camera for its current size and
 * pixel format, replace the shared ImageData buffer when these differ, capture into it, then call
 * ChangeImage and repaint. Failures are written to the console and raised through FailedCapture.
 * Camera must be set before StartLive, and ThreadProc must stay unchanged until StopLive, because
 * StopLive reads it to choose which path to stop.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using MiraTo.Imaging;
using MiraTo.Imaging.Forms;

namespace MiraTo.Camera
{
	public class LiveView : ImageViewBase
	{
		private VsCamera camera = null;
		/// <summary>
		/// A Forms timer ticks on the UI thread, so the timer path sets ImageData and repaints
		/// without Invoke.
		/// </summary>
		private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
		private bool threadProc = false;
		private Thread captureThread = null;
		private bool cancelCapture = false;
		/// <summary>
		/// Tells timer_Tick whether to restart the timer. It is kept apart from timer.Enabled
		/// because each tick stops the timer while it grabs.
		/// </summary>
		private bool timerLive = false;

		private System.ComponentModel.IContainer components = null;

    public event EventHandler<ExceptionEventArgs> FailedCapture;

		public LiveView()
		{
			// 이 호출은 디자이너에 필요합니다.
      InitializeComponent();

			this.timer.Interval = 80;
			this.timer.Tick += this.timer_Tick;
		}

		public VsCamera Camera
		{
			get { return this.camera; }
			set { this.camera = value; }
		}

    public int Interval
    {
      get { return this.timer.Interval; }
      set { this.timer.Interval = value; }
    }

		public bool IsLive
		{
			// Reads timer.Enabled, so it is false during a timer grab and always false in thread
			// mode, where the timer never starts.
			get { return this.timer.Enabled; }
		}

		public bool ThreadProc
		{
			get { return this.threadProc; }
			set { this.threadProc = value; }
		}

		public void StartLive()
		{
			this.camera.StartLive(this);

			if(!this.threadProc)
			{
				// Overrides the constructor's 80 ms and any Interval set earlier, so a different
				// rate must be set after StartLive.
				this.timer.Interval = 10;
				this.timerLive = true;
				this.timer.Start();
			}
			else
			{
				// A repeated StartLive while the thread runs starts no second thread.
				if(this.captureThread == null)
				{
					this.cancelCapture = false;
					this.captureThread = new Thread(CaptureThread);
					this.captureThread.Start();
				}
			}
		}

		public void StopLive()
		{
			this.camera.StopLive();

			if (!this.threadProc)
			{
				this.timerLive = false;
				this.timer.Stop();
			}
			else
			{
				if (this.captureThread != null)
				{
					this.cancelCapture = true;
					// The capture thread's Invoke waits for the UI thread, so a plain Join here
					// could hang; joining in 10 ms slices and pumping messages lets a pending
					// Invoke finish.
					while (!this.captureThread.Join(10))
						Application.DoEvents();
					this.captureThread.Abort();
					this.captureThread = null;
				}
			}
		}

		private void CaptureThread()
		{
			while(!this.cancelCapture)
			{
				try
				{
					int width = 0;
					int height = 0;
					VsiPixelFormat pixelFormat = VsiPixelFormat.Auto;

					// A false result is treated like an exception, so it reaches FailedCapture and
					// the loop keeps running.
					if (!this.camera.GetSize(out width, out height, out pixelFormat))
						throw new Exception();

					VsiImageData image = (VsiImageData)this.ImageData;
					if (image == null)
					{
						image = new VsiImageData(width, height, pixelFormat);
						// Invoke runs the assignment on the UI thread, which owns the control's
						// members.
						this.Invoke(new MethodInvoker(() => 
            {
							this.ImageData = image;
						}));
					}
					else if (image.Width != width || image.Height != height || image.PixelFormat != pixelFormat)
					{
						image.Dispose();

						image = new VsiImageData(width, height, pixelFormat);
						this.Invoke(new MethodInvoker(() =>
            {
							this.ImageData = image;
						}));
					}

					if (this.camera.Capture(image) == VsCaptureResults.Failure)
						throw new Exception();

					if(!this.cancelCapture)
					{
						// Invoke waits until the UI thread has copied the buffer and repainted, so
						// the next Capture or Dispose cannot touch the buffer it reads. The call may
						// run after StopLive, so each step checks cancelCapture again.
						this.Invoke(new MethodInvoker(() =>
            {
							if (!this.cancelCapture)
								this.ChangeImage();

							if (!this.cancelCapture)
								this.Invalidate();

							if (!this.cancelCapture)
								this.Update();
						}));
					}
				}
				catch (Exception e)
				{
					Console.WriteLine(e.ToString());

          if (this.FailedCapture != null)
          {
            // Handlers run on the capture thread here and on the UI thread in timer mode.
            this.FailedCapture(this, new ExceptionEventArgs(e));
          }
				}

				// Runs after failures too, so a failing camera is retried every Interval ms.
				// StopLive can wait up to one grab plus one Interval for the loop to end.
				Thread.Sleep(this.Interval);
			}
		}

		private void timer_Tick(object sender, EventArgs e)
		{
			// The timer is paused while a frame is grabbed so a slow grab cannot overlap the next
			// tick; unless StopLive ran, the finally block restarts it, so the next grab comes
			// Interval ms after this one ends, even after a failure.
			this.timer.Stop();

			try
			{
				int width = 0;
				int height = 0;
				VsiPixelFormat pixelFormat = VsiPixelFormat.Auto;

				if (!this.camera.GetSize(out width, out height, out pixelFormat))
					throw new Exception();

				VsiImageData image = (VsiImageData)this.ImageData;
				if (image == null)
				{
					image = new VsiImageData(width, height, pixelFormat);
					this.ImageData = image;
				}
				else if (image.Width != width || image.Height != height || image.PixelFormat != pixelFormat)
				{
					image.Dispose();

					image = new VsiImageData(width, height, pixelFormat);
					this.ImageData = image;
				}

				if (this.camera.Capture(image) == VsCaptureResults.Failure)
					throw new Exception();

				this.ChangeImage();
				// Refresh invalidates and repaints at once, so the frame shows before the timer
				// restarts.
				this.Refresh();
			}
			catch (Exception ee)
			{
				Console.WriteLine(ee.ToString());

        if (this.FailedCapture != null)
        {
          this.FailedCapture(this, new ExceptionEventArgs(ee));
        }
			}
			finally
			{
				if (this.timerLive)
					this.timer.Start();
			}
		}

		protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Stops only a running capture, so disposing a view that never went live makes no camera
        // call.
        if (this.timerLive || this.captureThread != null)
          StopLive();
        this.timer.Dispose();
      }
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

		#region DESIGNER
		private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }
    #endregion
	}
}
