/*
 * Passes the window Message by reference, so a handler can change fields such as Result.
 */
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Forms
{
    public delegate void WndProcEventHandler(ref Message m);
}
