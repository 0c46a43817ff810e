/*
 * Declares a command component that raises Execute and has settable Enabled and Visible flags.
 */
using System;

namespace MiraTo.M3DUI.CommandComponents
{
    public interface ICommandComponent
    {
        event EventHandler Execute;

        //---------------------------------------------------------------------
        // Properties

        bool Enabled { get; set; }

        bool Visible { get; set; }
    }
}
