/*
 * Lets the user drag a WinForms control with the left mouse button to move it, or resize it from a
 * 5-pixel band along its edges and corners. It also shares one mouse-wheel hooker per control
 * among several listeners. MouseDown picks a DragMode from where the press lands and records the
 * press point and the control's size. MouseMove applies that mode while the left button stays
 * down. SetCursor repeats the same hit test to pick the cursor shape. MouseEventEx keeps static
 * maps from control to hooker and from hooker to user count. The last user to dispose disposes the
 * hooker, and the hooker's Disposing event removes its entries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.D3Viewer.Core;
public class ControlMoveOperation : ID3ViewerControlOperation
{
    private Control m_control;

    private bool m_allowMove;
    private bool m_allowResize;
    private DragMode m_dragMode;
    private Point m_startLocation;
    private Size m_startSize;

    public ControlMoveOperation(Control control)
    {
        m_control = control;

        m_allowMove = true;
        m_allowResize = true;
        m_dragMode = DragMode.None;
    }

    public bool AllowMove
    {
        get
        {
            return m_allowMove;
        }
        set
        {
            m_allowMove = value;
        }
    }

    public bool AllowResize
    {
        get
        {
            return m_allowResize;
        }
        set
        {
            m_allowResize = value;
        }
    }

    public virtual void Initialize() { }

    public virtual void Uninitialize() { }

    public virtual void MouseDown(object sender,MouseEventArgs e)
    {
        // Other buttons return early and leave m_dragMode as the previous press set it.
        if ((e.Button & MouseButtons.Left) == 0)
            return;

        // Client coordinates of the grab point; MouseMove measures every later mouse position
        // against it.
        var startPos = new Point(e.X,e.Y);
        m_startLocation = startPos;
        m_startSize = new Size(m_control.Width,m_control.Height);

        // Distances to the four edges. For a 100x50 control pressed at (98,3): l=98, t=3, r=2,
        // b=47, so only the top-right corner test passes.
        int l = e.X;
        int t = e.Y;
        int r = m_control.Width - e.X;
        int b = m_control.Height - e.Y;
        // Corners are tested before single edges, so near a corner both dimensions resize. Each
        // band is 6 pixels wide (0 to 5 inclusive).
        if (l <= 5 && t <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeTopLeft;
        }
        else if (l <= 5 && b <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeBottomLeft;
        }
        else if (r <= 5 && t <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeTopRight;
        }
        else if (r <= 5 && b <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeBottomRight;
        }
        else if (l <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeLeft;
        }
        else if (r <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeRight;
        }
        else if (t <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeTop;
        }
        else if (b <= 5 && m_allowResize)
        {
            m_dragMode = DragMode.SizeBottom;
        }
        else if (m_allowMove)
        {
            m_dragMode = DragMode.Move;
        }
        else
        {
            // With None, MouseMove changes nothing until the next left press.
            m_dragMode = DragMode.None;
        }

        var mousePos = new Point(e.X,e.Y);
        SetCursor(mousePos);
    }

    public virtual void MouseUp(object sender,MouseEventArgs e) { }

    public virtual void MouseMove(object sender,MouseEventArgs e)
    {
        // Resizing or moving happens only while the left button is held; the cursor is refreshed
        // on every move either way.
        if ((e.Button & MouseButtons.Left) != 0)
        {
            switch (m_dragMode)
            {
                case DragMode.Move:
                    {
                        // e.X is relative to the control's current left edge, so Left shifts by
                        // e.X - start.X and the grab point stays under the mouse. Left 100, start
                        // 10, mouse at 15 gives Left 105.
                        int dl = m_control.Left - m_startLocation.X;
                        m_control.Left = e.X + dl;
                        int dt = m_control.Top - m_startLocation.Y;
                        m_control.Top = e.Y + dt;
                        break;
                    }
                case DragMode.SizeLeft:
                    {
                        // The left edge follows the mouse as in Move, and Width shrinks by the
                        // same shift. Width 200, start 3, mouse 8 gives Left +5 and Width 3 + 192
                        // = 195.
                        int dl = m_control.Left - m_startLocation.X;
                        m_control.Left = e.X + dl;
                        int w = m_control.Width - e.X;
                        m_control.Width = m_startLocation.X + w;
                        break;
                    }
                case DragMode.SizeTop:
                    {
                        int dt = m_control.Top - m_startLocation.Y;
                        m_control.Top = e.Y + dt;
                        int h = m_control.Height - e.Y;
                        m_control.Height = m_startLocation.Y + h;
                        break;
                    }
                case DragMode.SizeRight:
                    {
                        // The left edge does not move here, so the starting width keeps the grab
                        // distance from the right edge. Start width 200, start 197, mouse 207
                        // gives Width 210.
                        int w = m_startSize.Width - m_startLocation.X;
                        m_control.Width = e.X + w;
                        break;
                    }
                case DragMode.SizeBottom:
                    {
                        // Same as SizeRight on the vertical axis, using the starting height.
                        int h = m_startSize.Height - m_startLocation.Y;
                        m_control.Height = e.Y + h;
                        break;
                    }
                // Both the left-edge and the top-edge steps, each following the same arithmetic as
                // SizeLeft and SizeTop.
                case DragMode.SizeTopLeft:
                    {
                        int l = m_control.Left - m_startLocation.X;
                        m_control.Left = e.X + l;
                        int w = m_control.Width - e.X;
                        m_control.Width = m_startLocation.X + w;
                        int t = m_control.Top - m_startLocation.Y;
                        m_control.Top = e.Y + t;
                        int h = m_control.Height - e.Y;
                        m_control.Height = m_startLocation.Y + h;
                        break;
                    }
                case DragMode.SizeTopRight:
                    {
                        int w = m_startSize.Width - m_startLocation.X;
                        m_control.Width = e.X + w;
                        int t = m_control.Top - m_startLocation.Y;
                        m_control.Top = e.Y + t;
                        int h = m_control.Height - e.Y;
                        m_control.Height = m_startLocation.Y + h;
                        break;
                    }
                case DragMode.SizeBottomLeft:
                    {
                        int l = m_control.Left - m_startLocation.X;
                        m_control.Left = e.X + l;
                        int w = m_control.Width - e.X;
                        m_control.Width = m_startLocation.X + w;
                        int h = m_startSize.Height - m_startLocation.Y;
                        m_control.Height = e.Y + h;
                        break;
                    }
                case DragMode.SizeBottomRight:
                    {
                        int w = m_startSize.Width - m_startLocation.X;
                        m_control.Width = e.X + w;
                        int h = m_startSize.Height - m_startLocation.Y;
                        m_control.Height = e.Y + h;
                        break;
                    }
            }
        }

        var mousePos = new Point(e.X,e.Y);
        SetCursor(mousePos);
    }

    public virtual void MouseWheel(object sender,MouseEventArgs e) { }

    private void SetCursor(Point mouse)
    {
        int l = mouse.X;
        int t = mouse.Y;
        int r = m_control.Width - mouse.X;
        int b = m_control.Height - mouse.Y;
        // Mirrors the MouseDown tests, so the cursor shows the mode a press would start. Top-left
        // and bottom-right use NWSE; the other two corners use NESW.
        if (l <= 5 && t <= 5 && m_allowResize)
        {
            Cursor.Current = Cursors.SizeNWSE;
        }
        else if (l <= 5 && b <= 5 && m_allowResize)
        {
            Cursor.Current = Cursors.SizeNESW;
        }
        else if (r <= 5 && t <= 5 && m_allowResize)
        {
            Cursor.Current = Cursors.SizeNESW;
        }
        else if (r <= 5 && b <= 5 && m_allowResize)
        {
            Cursor.Current = Cursors.SizeNWSE;
        }
        else if ((l <= 5 || r <= 5) && m_allowResize)
        {
            Cursor.Current = Cursors.SizeWE;
        }
        else if ((t <= 5 || b <= 5) && m_allowResize)
        {
            Cursor.Current = Cursors.SizeNS;
        }
        else if (m_allowMove)
        {
            Cursor.Current = Cursors.SizeAll;
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Only the reference is dropped; the control itself is not disposed.
            m_control = null;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

public class MouseEventEx : IDisposable
{
    public event MouseEventHandlerEx MouseWheel;

    private MouseEventHooker m_hooker;
    /// <summary>
    /// Static, so every MouseEventEx in the process shares one hooker per control and one user
    /// count per hooker.
    /// </summary>
    private static Dictionary<Control,MouseEventHooker> m_hookers = new Dictionary<Control,MouseEventHooker>();
    private static Dictionary<MouseEventHooker,int> m_hookerLinkCount = new Dictionary<MouseEventHooker,int>();

    public MouseEventEx(Control target)
    {
        // A control already hooked reuses its hooker and bumps its user count; otherwise a new
        // hooker starts at count 1.
        if (m_hookers.ContainsKey(target))
        {
            var hooker = m_hookers[target];
            m_hooker = hooker;
            var linkCount = m_hookerLinkCount[hooker];
            linkCount = linkCount + 1;
            m_hookerLinkCount[m_hooker] = linkCount;
        }
        else
        {
            var hooker = new MouseEventHooker(target);
            m_hooker = hooker;
            m_hookers.Add(target,hooker);
            m_hookerLinkCount.Add(m_hooker,1);
        }

        // Each instance attaches its own handlers, so one wheel event reaches every MouseEventEx
        // on that control.
        m_hooker.MouseWheel += hooker_MouseWheel;
        m_hooker.Disposing += hooker_Disposing;
    }

    private void ReleaseHooker()
    {
        // The key is gone once hooker_Disposing has run, and then there is nothing left to
        // release.
        if (m_hookerLinkCount.ContainsKey(m_hooker))
        {
            // For the last user, the hooker is disposed here. Unhooking and dictionary cleanup
            // happen in hooker_Disposing when the hooker raises Disposing.
            if (m_hookerLinkCount[m_hooker] <= 1)
            {
                IDisposable hooker = m_hooker;
                hooker?.Dispose();
            }
            else
            {
                // Other users remain, so only the count drops and only this instance's handlers
                // are detached.
                var linkCount = m_hookerLinkCount[m_hooker];
                linkCount = linkCount - 1;
                m_hookerLinkCount[m_hooker] = linkCount;
                m_hooker.MouseWheel -= hooker_MouseWheel;
                m_hooker.Disposing -= hooker_Disposing;
            }
        }
    }

    /// <summary>
    /// Runs in every instance still subscribed when a hooker raises Disposing. The first call
    /// removes both map entries; later calls find the key missing and skip.
    /// </summary>
    private void hooker_Disposing(object sender,EventArgs e)
    {
        ((MouseEventHooker)sender).Disposing -= hooker_Disposing;
        ((MouseEventHooker)sender).MouseWheel -= hooker_MouseWheel;

        if (m_hookers.ContainsKey(((MouseEventHooker)sender).Target))
        {
            m_hookers.Remove(((MouseEventHooker)sender).Target);
            m_hookerLinkCount.Remove((MouseEventHooker)sender);
        }
    }

    private void hooker_MouseWheel(object sender,MouseEventArgsEx e)
    {
        // Copied to a local so an unsubscribe between the null check and the call cannot leave a
        // null delegate. Re-raised with this MouseEventEx as sender.
        MouseEventHandlerEx handler = MouseWheel;
        handler?.Invoke(this,e);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseHooker();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
