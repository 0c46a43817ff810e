/*
 * Declares a disposable number setting form that exposes its XY unit and Z unit combo boxes and a
 * valued command for the number of decimal places, so callers can fill and read these controls.
 */
using System;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI
{
    public interface INumberSettingForm : IDisposable
    {
        #region プロパティ

        /// <summary>
        /// XY単位のコンボボックスを取得します。
        /// </summary>
        ComboBox ComboBoxXYUnit { get; }

        /// <summary>
        /// Z単位のコンボボックスを取得します。
        /// </summary>
        ComboBox ComboBoxZUnit { get; }

        /// <summary>
        /// 小数点以下桁数のコマンドを取得します。
        /// </summary>
        ValuedCommandComponent DecimalDigitsCommand { get; }

        #endregion
    }
}
