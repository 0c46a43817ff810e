using System;
using System.Windows.Forms;

namespace MiraTo.M3DUI.CustomControls
{
  /// <summary>
  /// 上下ボタンイベント引数
  /// </summary>
  public class UpDownButtonEventArgs : EventArgs
  {
    /// <summary>
    /// ボタンが押されたか
    /// </summary>
    private readonly UpDownButtons button;
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="button">ボタンが押されたか</param>
    public UpDownButtonEventArgs(UpDownButtons button)
    {
      // The pressed button is fixed at construction, so handlers can read it but not change it.
      this.button = button;
    }
    /// <summary>
    /// ボタンが押されたか
    /// </summary>
    public UpDownButtons Button
    {
      get { return this.button; }
    }
  }
}
