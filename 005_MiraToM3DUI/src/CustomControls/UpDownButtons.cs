/*
 * Names an up button and a down button, implicitly numbered 0 and 1, each with a Description
 * attribute.
 */
using System.ComponentModel;

namespace MiraTo.M3DUI.CustomControls
{
    public enum UpDownButtons
    {
        /// <summary>
        /// UPボタン
        /// </summary>
        [Description("UPボタン")]
        UpButton,

        /// <summary>
        /// DOWNボタン
        /// </summary>
        [Description("Downボタン")]
        DownButton
    }
}
