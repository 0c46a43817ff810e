/*
 * Turns custom window messages sent to this form's handle into .NET events. WndProc maps three
 * preview message ids to PreviewStart, PreviewTerminate and PreviewUpdate, and a settings message
 * id to OnCloseSettingDialog. Handlers run on the thread that owns the window. Every message then
 * goes on to the base handler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.Camera
{
  internal class MessageHandleForm : Form
  {
    /// <summary>
    /// 0x8001 and 0x8002 lie in the Win32 WM_APP range, which is kept for private messages.
    /// </summary>
    enum VCamWindowMessage
    {
      WM_VCAM_PREVIEW_CAPTURE = 0x8001,
      WM_VCAM_SETTING_DIALOG_CLOSED = 0x8002
    };

    enum CamWindowMessage
    {
      /// <summary>
      /// Win32 WM_USER is 0x0400, so these ids cannot clash with system messages.
      /// </summary>
      WM_CAM_PREVIEW_MAKE = 0x0500,
      WM_CAM_PREVIEW_DESTROY = 0x0501,
      WM_CAM_PREVIEW_UPDATE = 0x0502,

      WM_CAM_PREVIEW_MOVE1 = 0x903,
      WM_CAM_PREVIEW_MOVE2 = 0x904,
      WM_CAM_PREVIEW_MOVE3 = 0x905,
      WM_CAM_PREVIEW_MOVE4 = 0x906,

      WM_CAM_PREVIEW_OPT1 = 0x907,
      WM_CAM_PREVIEW_OPT2 = 0x908,
      WM_CAM_PREVIEW_OPT3 = 0x909,
      WM_CAM_PREVIEW_OPT4 = 0x90A,
    };

    private System.ComponentModel.IContainer components = null;

    public MessageHandleForm()
    {
      InitializeComponent();
    }

    public event EventHandler OnCloseSettingDialog;

    public event EventHandler PreviewStart;

    public event EventHandler PreviewUpdate;

    public event EventHandler PreviewTerminate;

    /// <summary>
    /// The Demand attribute requires full trust from every caller of this override.
    /// </summary>
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name = "FullTrust")]
    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case (int)CamWindowMessage.WM_CAM_PREVIEW_MAKE:
          if (this.PreviewStart != null)
            this.PreviewStart(this, EventArgs.Empty);
          break;

        case (int)CamWindowMessage.WM_CAM_PREVIEW_DESTROY:
          if (this.PreviewTerminate != null)
            this.PreviewTerminate(this, EventArgs.Empty);
          break;

        case (int)CamWindowMessage.WM_CAM_PREVIEW_UPDATE:
          if (this.PreviewUpdate != null)
            this.PreviewUpdate(this, EventArgs.Empty);
          break;

        case (int)VCamWindowMessage.WM_VCAM_SETTING_DIALOG_CLOSED:
          if (this.OnCloseSettingDialog != null)
            this.OnCloseSettingDialog(this, EventArgs.Empty);
          break;
      }

      // Runs for all messages, including the ones mapped above, so the form keeps its default
      // window behaviour.
      base.WndProc(ref m);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Text = "MessageHandleForm";
    }

    #endregion
  }
}
