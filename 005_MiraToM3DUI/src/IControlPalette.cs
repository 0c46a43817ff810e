/*
 * Shared palette contract made of settable Enabled and Visible flags.
 */
namespace MiraTo.M3DUI
{
    public interface IControlPalette
    {
        bool Enabled { get; set; }

        bool Visible { get; set; }
    }
}
