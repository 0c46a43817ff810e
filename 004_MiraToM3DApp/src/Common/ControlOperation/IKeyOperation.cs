/*
 * Adds key-down and key-up handlers with the WinForms KeyEventHandler shape to the Initialize and
 * Uninitialize pair it inherits.
 */
using System;
using System.Windows.Forms;


namespace MiraTo.M3DApp.Common.ControlOperation
{
    /// <summary>
    /// キーボード操作用インターフェース。
    /// </summary>
    internal interface IKeyOperation : IControlOperation
    {
        void KeyDown(Object sender, KeyEventArgs e);
        void KeyUp(Object sender, KeyEventArgs e);
    }
}
