/*
 * Subclasses the main form's native window so that its messages can be observed, following the
 * form's handle as it is created and destroyed. While attached, it marks the window with a
 * property under the given name and raises its own events after attaching and after detaching.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DApp.Win32API;

namespace MiraTo.M3DApp
{
    public abstract class D3MMainWrapperWindow : NativeWindow
    {
        private readonly Form mainForm;
        private readonly string propName;

        protected D3MMainWrapperWindow(Form _mainForm, string _propName)
        {
            mainForm = _mainForm;
            propName = _propName;

            // An existing handle is attached at once, but the HandleCreated raised then reaches no
            // subscriber, because none can subscribe before construction ends.
            if (_mainForm.IsHandleCreated)
                Asign();

            _mainForm.HandleCreated += new EventHandler(mainForm_HandleCreated);

            _mainForm.HandleDestroyed += new EventHandler(mainForm_HandleDestroyed);
        }

        public event WndProcEventHandler WindowMessage;
        public event EventHandler HandleCreated;
        public event EventHandler HandleDestroyed;

        protected override void WndProc(ref Message m)
        {
            // Default processing runs first, so handlers see the message after the window has
            // handled it and can change it through ref.
            base.WndProc(ref m);

            if (WindowMessage != null)
                WindowMessage(ref m);
        }

        private void mainForm_HandleCreated(object sender, EventArgs e)
        {
            Asign();
        }

        private void Asign()
        {
            AssignHandle(mainForm.Handle);
            User32.SetProp(mainForm.Handle, propName, (IntPtr)1);

            if (HandleCreated != null)
                HandleCreated(this, EventArgs.Empty);
        }

        private void mainForm_HandleDestroyed(object sender, EventArgs e)
        {
            User32.RemoveProp(((Form)sender).Handle, propName);
            ReleaseHandle();

            if (HandleDestroyed != null)
                HandleDestroyed(this, e);
        }
    }
}
