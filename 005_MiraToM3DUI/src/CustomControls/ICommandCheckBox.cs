/*
 * Declares a check box contract with a settable Checked state and separate click and
 * checked-changed events.
 */
using System;

namespace MiraTo.M3DUI.CustomControls
{
    public interface ICommandCheckBox
    {
        event EventHandler CheckBoxClick;

        event EventHandler CheckedChanged;

        //---------------------------------------------------------------------
        // Properties

        bool Checked { get; set; }
    }
}
