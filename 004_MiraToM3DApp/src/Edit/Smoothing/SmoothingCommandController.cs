/*
 * Links a smoothing command set to the dialog so that only one of two point-count selectors is
 * visible, and exposes the current method, dimension and point count. The constructor subscribes
 * to method changes, sets the first visibility and forces the dimension to Two. Each later method
 * change carries the previously shown point value over to the newly shown selector when that
 * selector offers it. SetValueToSettings copies the three values into a SmoothingParameter.
 * Dispose unsubscribes and nulls the command set, so the properties must not be read after it.
 */
using System;
using MiraTo.M3DUI.Edit;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.Smoothing
{
    /// <summary>
    /// SmoothingCommandSetとの相互処理を行うクラス
    /// </summary>
    internal class SmoothingCommandController : IDisposable
    {
        private SmoothingCommandSet command;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="command"></param>
        public SmoothingCommandController(SmoothingCommandSet command)
        {
            this.command = command;
            command.SmoothingMethodCommand.Execute += SmoothingMethodCommand_Execute;
            // Uses the same rule as the change handler: the exponential method shows
            // ExponentialPointCommand, and every other method shows WeightPointCommand.
            if (command.SmoothingMethodCommand.SelectedValue == SmoothingMethods.ExponentialMovingAverage)
            {
                command.ExponentialPointCommand.Visible = true;
                command.WeightPointCommand.Visible = false;
            }
            else
            {
                command.ExponentialPointCommand.Visible = false;
                command.WeightPointCommand.Visible = true;
            }
            // The dimension is reset to Two each time a controller is built, whatever was selected
            // before.
            command.DimensionalCommand.SelectedValue = SmoothingDimensional.Two;
        }

        #region [IDisposable] メンバ

        /// <summary>
        /// リソースの解放処理
        /// </summary>
        public void Dispose()
        {
            if( command != null )
            {
                // Removing the handler stops the command set from calling into this controller
                // after disposal; the null check lets Dispose run twice.
                command.SmoothingMethodCommand.Execute -= SmoothingMethodCommand_Execute;
            }
            command = null;
        }

        #endregion [IDisposable] メンバ

        /// <summary>
        /// 補正モード
        /// </summary>
        public SmoothingMethods SmoothingMethod
        {
            get { return command.SmoothingMethodCommand.SelectedValue; }
        }

        /// <summary>
        /// 補正次元
        /// </summary>
        public SmoothingDimensional SmoothingDimensional
        {
            get { return command.DimensionalCommand.SelectedValue; }
        }

        /// <summary>
        /// ポイント数
        /// </summary>
        public int SmoothingPoints
        {
            get 
            {
                // Chooses the selector from the method, not from visibility; the two agree once
                // the change handler has run.
                if (SmoothingMethod == SmoothingMethods.ExponentialMovingAverage)
                {
                    return command.ExponentialPointCommand.SelectedValue;
                }
                return command.WeightPointCommand.SelectedValue;
            }
        }

        /// <summary>
        /// 値を設定を保持するObjectにコピーする
        /// </summary>
        /// <param name="settings"></param>
        public void SetValueToSettings(SmoothingParameter settings)
        {
            settings.Method = SmoothingMethod;
            settings.Dimensional = SmoothingDimensional;
            settings.Points = SmoothingPoints;
        }

        /// <summary>
        /// 補正モードが変更されたとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void SmoothingMethodCommand_Execute(object sender, EventArgs e)
        {
            int oldValue;
            // Visibility has not been switched yet, so this reads the point value of the method
            // that was active before the change.
            if (command.ExponentialPointCommand.Visible)
            {
                oldValue = command.ExponentialPointCommand.SelectedValue;
            }
            else
            {
                oldValue = command.WeightPointCommand.SelectedValue;
            }

            SelectedCommandComponent<int> visibleCommand;
            SelectedCommandComponent<int> hideCommand;
            if (command.SmoothingMethodCommand.SelectedValue == SmoothingMethods.ExponentialMovingAverage)
            {
                visibleCommand = command.ExponentialPointCommand;
                hideCommand = command.WeightPointCommand;
            }
            else
            {
                hideCommand = command.ExponentialPointCommand;
                visibleCommand = command.WeightPointCommand;
            }
            int[] values = visibleCommand.Values;
            // The first offered value is the fallback. Example: old value 7 and new selector
            // values {3,5,9} give 3; values {3,5,7} give 7. An empty Values array would throw
            // here.
            int newValue = values[0];
            foreach (int value in values)
            {
                if (value == oldValue)
                {
                    newValue = value;
                    break;
                }
            }
            // The value is assigned only when it actually differs.
            if (visibleCommand.SelectedValue != newValue)
            {
                visibleCommand.SelectedValue = newValue;
            }

            // The visibility switch happens last, so the next change reads oldValue from the
            // selector shown here.
            visibleCommand.Visible = true;
            hideCommand.Visible = false;
        }
    }
}
