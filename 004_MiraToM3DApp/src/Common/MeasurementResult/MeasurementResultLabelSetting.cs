/*
 * Holds the four display settings of measurement result labels (background, selected background,
 * font and text colour) and raises PropertyChanged for each value that actually changes. The
 * instance owns its Font: replacing it disposes the previous one, so Reload, Save, Clone and Copy
 * hand over clones rather than shared instances. Reload and Copy wrap their assignments in a
 * BeginUpdate/EndUpdate pair from SettingBase.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using MiraTo.M3DUI.CustomControls.PropertyGridComponent;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
  /// <summary>
  /// 計測結果ラベルの設定を扱うクラスです。
  /// </summary>
  public class MeasurementResultLabelSetting : SettingBase, ICloneable
  {
    /// <summary>
    /// <see cref="MeasurementResultLabelSetting"/> クラスの新しいインスタンスを初期化します。
    /// </summary>
    public MeasurementResultLabelSetting()
    {
    }

    /// <summary>
    /// 背景色
    /// </summary>
    [PropertyOrder( 1 )]
    [Color_ARGBProperty]
    [DescriptionEx( "P_MeasurementResult_BackColor", true )]
    public Color BackColor
    {
      get { return backColor; }
      set
      {
        // An equal value returns before the field is written, so no PropertyChanged is raised for
        // it.
        if ( backColor.Equals( value ) )
        {
          return;
        }

        backColor = value;
        RaisePropertyChanged( "BackColor" );
      }
    }

    /// <summary>
    /// 選択時の背景色
    /// </summary>
    [PropertyOrder( 2 )]
    [Color_ARGBProperty]
    [DescriptionEx( "P_MeasurementResult_SelectedBackColor", true )]
    public Color SelectedBackColor
    {
      get { return selectedBackColor; }
      set
      {
        if ( selectedBackColor.Equals( value ) )
        {
          return;
        }

        selectedBackColor = value;
        RaisePropertyChanged( "SelectedBackColor" );
      }
    }

    /// <summary>
    /// フォント
    /// </summary>
    [PropertyOrder( 3 )]
    [FontProperty( false, true, false )]
    [DescriptionEx( "P_MeasurementResult_Font", true )]
    public Font Font
    {
      get { return font; }
      set
      {
        // Null replacing null is ignored; a non-null font replaced by null is disposed and the
        // change is raised.
        if ( font == null )
        {
          if ( value == null )
          {
            return;
          }
        }
        else
        {
          if ( font.Equals( value ) )
          {
            return;
          }

          // The old font is disposed as soon as a different one is set, so a caller must not keep
          // using a Font read from this property after replacing it.
          font.Dispose();
        }

        font = value;
        RaisePropertyChanged( "Font" );
      }
    }

    /// <summary>
    /// 文字色
    /// </summary>
    [PropertyOrder( 4 )]
    [Color_ARGBProperty]
    [DescriptionEx( "P_MeasurementResult_ForeColor", true )]
    public Color ForeColor
    {
      get { return foreColor; }
      set
      {
        if ( foreColor.Equals( value ) )
        {
          return;
        }

        foreColor = value;
        RaisePropertyChanged( "ForeColor" );
      }
    }

    /// <summary>
    /// 設定情報を再読み込みします。
    /// </summary>
    /// <param name="_setting">設定情報。</param>
    public void Reload( M3DProperties.SettingsWrapper _setting )
    {
      bool endUpdate = false;

      // Only the call that started the update ends it, so calling this inside an outer BeginUpdate
      // leaves that outer batch open.
      if ( !IsUpdating )
      {
        BeginUpdate();
        endUpdate = true;
      }

      try
      {
        BackColor = _setting.MeasurementResultLabel_BackColor;
        SelectedBackColor = _setting.MeasurementResultLabel_SelectedBackColor;
        // The font from the settings is cloned, so a later replacement does not dispose
        // the instance held by the settings.
        Font = ( _setting.MeasurementResultLabel_Font == null ? null : (Font) _setting.MeasurementResultLabel_Font.Clone() );
        ForeColor = _setting.MeasurementResultLabel_ForeColor;
      }
      finally
      {
        if ( endUpdate )
        {
          EndUpdate();
        }
      }
    }

    /// <summary>
    /// 設定情報を保存します。
    /// </summary>
    /// <param name="_setting">設定情報。</param>
    public void Save( M3DProperties.SettingsWrapper _setting )
    {
      _setting.MeasurementResultLabel_BackColor = BackColor;
      _setting.MeasurementResultLabel_SelectedBackColor = SelectedBackColor;
      // The settings store gets its own copy, so disposing this instance's font later does not
      // affect the stored value.
      _setting.MeasurementResultLabel_Font = (Font) Font.Clone();
      _setting.MeasurementResultLabel_ForeColor = ForeColor;
    }

    /// <summary>
    /// 設定情報の複製を生成します。
    /// </summary>
    /// <returns>複製された設定情報。</returns>
    public object Clone()
    {
      // The initializer goes through the setters, so the copy receives its own font clone and the
      // original keeps its instance.
      return new MeasurementResultLabelSetting()
      {
        BackColor = backColor,
        SelectedBackColor = selectedBackColor,
        Font = ( font == null ? null : (Font) font.Clone() ),
        ForeColor = foreColor,
      };
    }

    /// <summary>
    /// 設定情報をコピーします。
    /// </summary>
    /// <param name="src">コピー元の設定情報。</param>
    public void Copy( MeasurementResultLabelSetting src )
    {
      bool endUpdate = false;

      if ( !IsUpdating )
      {
        BeginUpdate();
        endUpdate = true;
      }

      try
      {
        BackColor = src.backColor;
        SelectedBackColor = src.selectedBackColor;
        // Cloned because the setter takes ownership; without the clone both settings would share
        // one Font, and the next replacement in either would dispose it for both.
        Font = ( src.font == null ? null : (Font) src.font.Clone() );
        ForeColor = src.foreColor;
      }
      finally
      {
        if ( endUpdate )
        {
          EndUpdate();
        }
      }
    }

    #region - Field -

    private Color backColor;

    private Color selectedBackColor;

    /// <summary>
    /// Owned by this instance and disposed when replaced through Font.
    /// </summary>
    private Font font;

    private Color foreColor;

    #endregion
  }
}
