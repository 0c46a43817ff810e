/*
 * Declares a disposable smoothing form that exposes its command set.
 */
using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Edit
{
    public interface ISmoothingForm : IDisposable
	{
        #region Properties

        SmoothingCommandSet CommandSet { get; }

        #endregion

	}

}
