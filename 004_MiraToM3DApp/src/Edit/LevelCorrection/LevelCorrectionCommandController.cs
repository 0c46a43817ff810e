/*
 * Copies saved level-correction settings into a UI command set on construction and reads the
 * current command state back through properties. SetValueToSettings writes those properties into a
 * settings object, so it must be called before Dispose clears the command set. The display-method
 * and base-area commands may be null, and a hidden base-height command always reads as unset.
 */
using System;

using MiraTo.M3DUI.Edit;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
  internal class LevelCorrectionCommandController : IDisposable
  {
    private LevelCorrectionCommandSet commands;

    public LevelCorrectionCommandController(LevelCorrectionCommandSet commands, LevelCorrectionSetting settings)
    {
      this.commands = commands;

      this.commands.PeekSizeCommand.Value = settings.PeekSize;
      this.commands.LevelCorrectionXyz.Checked = settings.LevelCorrectionXyz;
      if (this.commands.SetBaseHeightCommand.Visible)
      {
        // 製品の設定で SetBaseHeight を避けている場合は Visible が false で更新しない
        this.commands.SetBaseHeightCommand.Checked = settings.IsBaseHeightSet;
      }

      // When the saved display method is null, the command keeps its current selection.
      if (this.commands.DisplayMethodCommand != null)
      {
        // DisplayMethodを選択可能にしている場合は更新
        if (settings.DisplayMethod.HasValue)
        {
          this.commands.DisplayMethodCommand.SelectedValue = settings.DisplayMethod.Value;
        }
      }

      if (this.commands.BaseAreaCommand != null)
      {
        // 基準面の取得方法を選択可能にしている場合は更新
        this.commands.BaseAreaCommand.SelectedValue = settings.BaseAreaMethod;
      }
    }

    public void Dispose()
    {
      this.commands = null;
    }

    /// <summary>
    /// The command's Value is cast to int.
    /// </summary>
    public int PeekSize { get { return (int)this.commands.PeekSizeCommand.Value; } }
    /// <summary>
    /// A hidden command reads as false regardless of its Checked state.
    /// </summary>
    public bool IsBaseHeightSet { get { return this.commands.SetBaseHeightCommand.Visible && this.commands.SetBaseHeightCommand.Checked; } }
    
    public bool LevelCorrectionXyz { get { return this.commands.LevelCorrectionXyz.Checked; } }

    /// <summary>
    /// Null when no display-method command exists.
    /// </summary>
    public DisplayMethods? DisplayMethod { get { return this.commands.DisplayMethodCommand?.SelectedValue; } }

    /// <summary>
    /// With no base-area command the method falls back to Points3.
    /// </summary>
    public LevelCorrectionBaseAreaMethod BaseAreaMethod { get { return this.commands.BaseAreaCommand?.SelectedValue ?? LevelCorrectionBaseAreaMethod.Points3; } }

    /// <summary>
    /// All five values are overwritten, so a null DisplayMethod replaces any stored value.
    /// </summary>
    public void SetValueToSettings(LevelCorrectionSetting settings)
    {
      settings.PeekSize = this.PeekSize;
      settings.IsBaseHeightSet = this.IsBaseHeightSet;
      settings.LevelCorrectionXyz = this.LevelCorrectionXyz;
      settings.DisplayMethod = this.DisplayMethod;
      settings.BaseAreaMethod = this.BaseAreaMethod;
    }
  }
}
