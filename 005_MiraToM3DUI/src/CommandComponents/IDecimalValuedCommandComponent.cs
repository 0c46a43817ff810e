/*
 * Declares a command component that exposes a settable array of System.ComponentModel Component
 * objects.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.CommandComponents
{
    public interface IDecimalValuedCommandComponent
    {
        //---------------------------------------------------------------------
        // Properties

        Component[] Components { get; set; }
    }
}
