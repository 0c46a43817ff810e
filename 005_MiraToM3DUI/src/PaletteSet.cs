/*
 * Implements IPaletteSet by exposing the panels owned by a MainForm. Most properties read the main
 * form again on each access. The five 3D settings controls are taken from the concrete 3D view
 * control once, in the constructor, and kept in readonly fields. ProfileControl and
 * SurfaceRoughnessControl always return null. BindCommands takes the form's command set and hands
 * each sub-set to the matching control. The two height methods forward to the cached ratio Z
 * control.
 */
using MiraTo.D3Viewer.Core;
using MiraTo.M3DUI.AreaHeight;
using MiraTo.M3DUI.D2View;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Geometry;
using D = MiraTo.M3DUI;
using D2Profile = MiraTo.M3DUI.Profile.D2;
using D3Profile = MiraTo.M3DUI.Profile.D3;
using PHExCircle = MiraTo.M3DUI.PointHeightEx.Circle;
using PHExLineIntersection = MiraTo.M3DUI.PointHeightEx.LineIntersection;
using PHExRelativePoint = MiraTo.M3DUI.PointHeightEx.RelativePoint;

namespace MiraTo.M3DUI
{
  /// <summary>
  /// パレット集の実装クラス
  /// </summary>
  public class PaletteSet : IPaletteSet
  {
    /// <summary>
    /// The form that owns every control this class returns; it is fixed at construction.
    /// </summary>
    private readonly MainForm mainForm;
    /// <summary>
    /// This field and the four below are filled once from the 3D view control and never reassigned.
    /// </summary>
    private readonly RatioZControl ucRatioZ;
    private readonly D3ColorControl ucD3Color;
    private readonly AngleControl ucAngle;
    private readonly LightingControl ucLigting;
    private readonly XYClippingControl ucXYClipping;

    #region コンストラクタ/デストラクタ
    
    /// <summary>
    /// 生成
    /// </summary>
    /// <param name="_mainForm">メインフォーム</param>
    public PaletteSet(MainForm _mainForm)
    {
      this.mainForm = _mainForm;

      // The cast needs the form's 3D view to already exist and to be the concrete D3ViewControl. A
      // different ID3ViewControl implementation throws InvalidCastException, and a null view makes
      // the property reads below throw.
      D3ViewControl d3ViewCtrl = (D3ViewControl)this.mainForm.D3ViewControl;
      this.ucRatioZ = d3ViewCtrl.RatioZControl;
      this.ucD3Color = d3ViewCtrl.D3ColorControl;
      this.ucAngle = d3ViewCtrl.AngleControl;
      this.ucLigting = d3ViewCtrl.LightingControl;
      this.ucXYClipping = d3ViewCtrl.XYClippingControl;
    }
    #endregion

    #region パブリック プロパティ
    /// <summary>
    /// メニュー コントロールを取得します。
    /// </summary>
    public MenuControl MenuControl
    {
      // The value is read from the form on every access, so it reflects whatever the form holds at
      // call time.
      get
      {
        return this.mainForm.MenuControl;
      }
    }

    /// <summary>
    /// 3D ビュー コントロールを取得します。
    /// </summary>
    public ID3ViewControl D3ViewControl
    {
      get
      {
        return this.mainForm.D3ViewControl;
      }
    }

    /// <summary>
    /// 2D ビュー コントロールを取得します。
    /// </summary>
    public ID2ViewControl D2ViewControl
    {
      get
      {
        return this.mainForm.D2ViewControl;
      }
    }

    /// <summary>
    /// 地表高コントロールを取得します。
    /// </summary>
    public PointHeight.IPointHeightControl PointHeightControl
    {
      get
      {
        return this.mainForm.PointHeightControl;
      }
    }

    /// <summary>
    /// 3D プロファイル コントロールを取得します。
    /// </summary>
    public D3Profile.ID3ProfileControl D3ProfileControl
    {
      get
      {
        return this.mainForm.D3ProfileControl;
      }
    }

    /// <summary>
    /// 2D プロファイル コントロールを取得します。
    /// </summary>
    public D2Profile.ID2ProfileControl D2ProfileControl
    {
      get
      {
        return this.mainForm.D2ProfileControl;
      }
    }

    /// <summary>
    /// プロファイル コントロールを取得します。
    /// </summary>
    public Profile.IProfileControl ProfileControl
    {
      get
      {
        // This property always returns null, so callers must check before using it.
        return null;
      }
    }
    /// <summary>
    /// 幾何計測コントロールを取得します。
    /// </summary>
    public IGeometryControl GeometryControl
    {
      get
      {
        return mainForm.GeometryControl;
      }
    }
    /// <summary>
    /// Gets the area height control, read from the main form on each access.
    /// </summary>
    public IAreaHeightControl AreaHeightControl
    {
      get
      {
        return mainForm.AreaHeightControl;
      }
    }
    /// <summary>
    /// 円範囲標高計測コントロールを取得します。
    /// </summary>
    public PHExCircle.ICircleControl CircleControl
    {
      get
      {
        return mainForm.CircleControl;
      }
    }
    /// <summary>
    /// 線交差標高計測コントロールを取得します。
    /// </summary>
    public PHExLineIntersection.ILineIntersectionControl LineIntersectionControl
    {
      get
      {
        return mainForm.LineIntersectionControl;
      }
    }
    /// <summary>
    /// 相対点標高計測コントロールを取得します。
    /// </summary>
    public PHExRelativePoint.IRelativePointControl RelativePointControl
    {
      get
      {
        return mainForm.RelativePointControl;
      }
    }
    /// <summary>
    /// 面荒さコントロールを取得します。
    /// </summary>
    public SurfaceRoughness.ISurfaceRoughnessControl SurfaceRoughnessControl
    {
      get
      {
        // This property always returns null, so callers must check before using it.
        return null;
      }
    }

    /// <summary>
    /// 比率設定コントロールを取得します。
    /// </summary>
    public IRatioZControl RatioZControl
    {
      get
      {
        // Returns the instance captured in the constructor; it is not re-read from the 3D view
        // control.
        return this.ucRatioZ;
      }
    }

    /// <summary>
    /// 色設定コントロールを取得します。
    /// </summary>
    public ID3ColorControl D3ColorControl
    {
      get
      {
        return this.ucD3Color;
      }
    }

    /// <summary>
    /// 角度設定コントロールを取得します。
    /// </summary>
    public IAngleControl AngleControl
    {
      get
      {
        return this.ucAngle;
      }
    }

    /// <summary>
    /// 光源効果設定コントロールを取得します。
    /// </summary>
    public ILightingControl LightingControl
    {
      get
      {
        return this.ucLigting;
      }
    }

    /// <summary>
    /// XY断面表示設定コントロールを取得します。
    /// </summary>
    public IXYClippingControl XYClippingControl
    {
      get
      {
        return this.ucXYClipping;
      }
    }

    #endregion

    #region パブリック メソッド

    /// <summary>
    /// コマンドをバインド
    /// </summary>
    public void BindCommands()
    {
      // The command set is read once, and its sub-sets are handed to each control in turn.
      ICommandSet cmdSet = this.mainForm.CommandSet;
      // The menu receives six command sets: file, measure, 3D view, 2D view, common view and
      // window.
      this.mainForm.MenuControl.BindCommands( cmdSet.FileCommands, cmdSet.MeasureCommands, cmdSet.D3ViewCommands, cmdSet.D2ViewCommands, cmdSet.CommonViewCommands, cmdSet.WindowCommands );
      ((D3ViewControl)this.mainForm.D3ViewControl).BindCommands( cmdSet.D3ViewCommands );
      // Unlike the 3D view above, the 2D view is bound through its interface, with no cast.
      this.mainForm.D2ViewControl.BindCommands( cmdSet.D2ViewCommands );
      this.mainForm.PointHeightControl.BindCommands( cmdSet.PointHeightCommands );
      // The same ProfileChartCommands and ResultListCommands instances go to both profile
      // controls. ResultListCommands is also passed to every measurement control below.
      this.mainForm.D3ProfileControl.BindCommands( cmdSet.D3ProfileCommands, cmdSet.ProfileChartCommands, cmdSet.ResultListCommands );
      this.mainForm.D2ProfileControl.BindCommands( cmdSet.D2ProfileCommands, cmdSet.ProfileChartCommands, cmdSet.ResultListCommands );
      this.mainForm.GeometryControl.BindCommands(cmdSet.GeometryCommands, cmdSet.ResultListCommands);
      this.mainForm.AreaHeightControl.BindCommands(cmdSet.AreaHeightCommands, cmdSet.ResultListCommands);
      // The three extended point-height controls each take their own sub-set from
      // PointHeightExCommands.
      this.mainForm.CircleControl.BindCommands(cmdSet.PointHeightExCommands.CircleCommands, cmdSet.ResultListCommands);
      this.mainForm.LineIntersectionControl.BindCommands(cmdSet.PointHeightExCommands.LineIntersectionCommands, cmdSet.ResultListCommands);
      this.mainForm.RelativePointControl.BindCommands(cmdSet.PointHeightExCommands.RelativePointCommands, cmdSet.ResultListCommands);
    }


    /// <summary>
    /// 標高方向の擬似濃淡色を設定する
    /// </summary>
    /// <param name="pseudoColor">擬似着色の種類</param>
    /// <param name="pseudoColorPalette">標高方向のカラーパレット</param>
    public void SetHeightPseudoColor( PseudoColors pseudoColor, System.Drawing.Color[] pseudoColorPalette )
    {
      // Forwards to the ratio Z control captured at construction, which keeps the colour kind and
      // palette.
      this.ucRatioZ.SetHeightPseudoColor( pseudoColor, pseudoColorPalette );
    }

    /// <summary>
    /// 標高の単位を設定する
    /// </summary>
    /// <param name="unit">標高の単位の文字列</param>
    public void SetHeightUnit( string unit )
    {
      // The unit string is passed unchanged to the ratio Z control.
      this.ucRatioZ.SetHeightUnit( unit );
    }
    #endregion
  }
}
