/*
 * Connects a MeasurementResultLabelSetting to five WinForms controls for editing. Begin fills the
 * controls from the setting and only then subscribes to their change events, which are forwarded
 * as ValueChanged; End unsubscribes. ApplyValue builds a font from the chosen family and size and
 * writes all values back into the setting through Copy. SetValues reloads the controls from
 * another setting. The editor only borrows the controls and never disposes them.
 */
using System;
using System.Drawing;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
  /// <summary>
  /// <see cref="MeasurementResultLabelSetting"/> の編集器です。
  /// </summary>
  class MeasurementResultLabelSettingEditor : IDisposable
  {
    private MeasurementResultLabelSetting setting;

    private M3DUI.ColorComboBoxCtrl backcolorControl;

    private M3DUI.ColorComboBoxCtrl selectedBackColorControl;

    private M3DUI.FontComboBox fontComboBox;

    private System.Windows.Forms.NumericUpDown fontSizeNumericUpDown;

    private M3DUI.ColorComboBoxCtrl fontColorControl;

    /// <summary>
    /// True between Begin and End; Dispose uses it to unsubscribe only when editing is still
    /// active.
    /// </summary>
    private bool begin = false;

    /// <summary>
    /// <see cref="MeasurementResultLabelSettingEditor"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="setting">設定情報。</param>
    /// <param name="backcolorControl">背景色選択コンボボックス。</param>
    /// <param name="selectedBackColorControl">選択時の背景色選択コンボボックス。</param>
    /// <param name="fontSettingControl">設定情報の編集コンポーネントセット。</param>
    public MeasurementResultLabelSettingEditor( MeasurementResultLabelSetting setting,
      M3DUI.ColorComboBoxCtrl backcolorControl,
      M3DUI.ColorComboBoxCtrl selectedBackColorControl,
      M3DUI.TextPropertySettingCtrl fontSettingControl )
      : this( setting, backcolorControl, selectedBackColorControl,
        fontSettingControl.FontComboBox,
        fontSettingControl.SizeNumericUpDown,
        fontSettingControl.ColorComboBox )
    {
    }

    /// <summary>
    /// <see cref="MeasurementResultLabelSettingEditor"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    /// <param name="setting">設定情報。</param>
    /// <param name="backcolorControl">背景色選択コンボボックス。</param>
    /// <param name="selectedBackColorControl">選択時の背景色選択コンボボックス。</param>
    /// <param name="fontComboBox">フォントファミリー選択コンボボックス。</param>
    /// <param name="fontSizeNumericUpDown">フォントサイズニューメリックアップダウン。</param>
    /// <param name="fontColorControl">フォント色選択コンボボックス。</param>
    public MeasurementResultLabelSettingEditor( MeasurementResultLabelSetting setting,
      M3DUI.ColorComboBoxCtrl backcolorControl,
      M3DUI.ColorComboBoxCtrl selectedBackColorControl,
      M3DUI.FontComboBox fontComboBox,
      System.Windows.Forms.NumericUpDown fontSizeNumericUpDown,
      M3DUI.ColorComboBoxCtrl fontColorControl )
    {
      // References are only stored here; no control is read or subscribed to until Begin.
      this.setting = setting;
      this.backcolorControl = backcolorControl;
      this.selectedBackColorControl = selectedBackColorControl;
      this.fontComboBox = fontComboBox;
      this.fontSizeNumericUpDown = fontSizeNumericUpDown;
      this.fontColorControl = fontColorControl;
    }

    /// <summary>
    /// オブジェクトが破棄される時に発生します。
    /// </summary>
    public void Dispose()
    {
      if ( begin )
      {
        End();
      }

      setting = null;
      backcolorControl = null;
      selectedBackColorControl = null;
      fontComboBox = null;
      fontSizeNumericUpDown = null;
      fontColorControl = null;
    }

    /// <summary>
    /// コントロールの値が変更されたときに発生します。
    /// </summary>
    public event EventHandler ValueChanged;

    /// <summary>
    /// 編集を開始します。
    /// </summary>
    public void Begin()
    {
      M3DUI.FontAlias[] aliases = M3DProperties.AppProperties.FontAliases;

      // The alias list is set on the font combo box before the family from the setting is
      // selected.
      fontComboBox.Alias = aliases;

      backcolorControl.Color = setting.BackColor;
      selectedBackColorControl.Color = setting.SelectedBackColor;
      fontComboBox.SelectedFontFamily = setting.Font.FontFamily;
      // NumericUpDown rejects values outside its Minimum and Maximum, so the stored font size must
      // lie within that range.
      fontSizeNumericUpDown.Value = (decimal) setting.Font.Size;
      fontColorControl.Color = setting.ForeColor;

      // Subscribing after the controls are filled keeps the initial load from raising
      // ValueChanged.
      backcolorControl.ValueChanged += Control_ValueChanged;
      selectedBackColorControl.ValueChanged += Control_ValueChanged;
      fontComboBox.SelectedIndexChanged += Control_ValueChanged;
      fontSizeNumericUpDown.ValueChanged += Control_ValueChanged;
      fontColorControl.ValueChanged += Control_ValueChanged;

      begin = true;
    }

    /// <summary>
    /// 編集を終了します。
    /// </summary>
    public void End()
    {
      backcolorControl.ValueChanged -= Control_ValueChanged;
      selectedBackColorControl.ValueChanged -= Control_ValueChanged;
      fontComboBox.SelectedIndexChanged -= Control_ValueChanged;
      fontSizeNumericUpDown.ValueChanged -= Control_ValueChanged;
      fontColorControl.ValueChanged -= Control_ValueChanged;

      begin = false;
    }

    /// <summary>
    /// 値を適用します。
    /// </summary>
    public void ApplyValue()
    {
      // A temporary setting collects the control values so that Copy can assign them inside one
      // BeginUpdate/EndUpdate pair, raising PropertyChanged only for values that differ.
      MeasurementResultLabelSetting _setting = new MeasurementResultLabelSetting();
      _setting.BackColor = backcolorControl.Color;
      _setting.SelectedBackColor = selectedBackColorControl.Color;

      FontFamily family = fontComboBox.SelectedFontFamily;
      float size = (float) fontSizeNumericUpDown.Value;
      // Only family and size come from the controls; the new Font uses the default style.
      _setting.Font = new Font( family, size );

      _setting.ForeColor = fontColorControl.Color;

      setting.Copy( _setting );
    }

    /// <summary>
    /// 設定情報の値を指定の値に変更します
    /// </summary>
    /// <param name="_setting">最新の設定情報</param>
    public void SetValues( MeasurementResultLabelSetting _setting )
    {
      // Between Begin and End these controls are still subscribed, so any change events these
      // assignments cause are forwarded as ValueChanged.
      backcolorControl.Color = _setting.BackColor;
      selectedBackColorControl.Color = _setting.SelectedBackColor;
      fontComboBox.SelectedFontFamily = _setting.Font.FontFamily;
      fontSizeNumericUpDown.Value = (decimal) _setting.Font.Size;
      fontColorControl.Color = _setting.ForeColor;
    }

    /// <summary>
    /// Every subscribed control feeds this one handler, so listeners learn that something changed
    /// but not which control or value.
    /// </summary>
    private void Control_ValueChanged( object sender, EventArgs e )
    {
      if ( ValueChanged != null )
      {
        ValueChanged( this, EventArgs.Empty );
      }
    }


  }
}
