/*
 * Lets the user drag 3D measurement flags with the left mouse button. MouseDown hit-tests the
 * enabled flags in the shared text collection and remembers the chosen flag together with the
 * offset between the click and the flag tip. MouseMove shifts the tip by that offset, but only
 * while the flag is selected. MouseUp sets Selected and ends the operation, so an unselected flag
 * becomes movable after one press-and-release. The three mouse handlers return false while
 * Initialized is false.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;

using MiraTo.D3Viewer.Core.D3Model;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
  public class MeasurementResultD3FlagOperation : MeasurementResultTextOperation
  {
    /// <summary>
    /// Flag grabbed by the last MouseDown that hit a label. It is non-null exactly while
    /// IsOperating is true, and is cleared on MouseUp, on a miss, and in Initialize, Uninitialize
    /// and Dispose.
    /// </summary>
    private IMeasurementResultD3Flag targetText;

    /// <summary>
    /// Offset from the flag tip to the click point; for example, a click at (120, 80) on a tip at
    /// (100, 60) gives (20, 20).
    /// </summary>
    private Point mousePos;

    public MeasurementResultD3FlagOperation( MeasurementResultTextCollection texts )
      : base( texts )
    {
      this.targetText = null;
    }

    public override void Dispose()
    {
      base.Dispose();
      targetText = null;
    }

    #region MeasurementResultOperation メンバ

    /// <summary>
    /// フラグを操作中かどうかを取得します。
    /// </summary>
    /// <value>
    /// 操作中の場合は true 、それ以外は false 。
    /// </value>
    /// <overloads>
    /// copy
    /// </overloads>
    /// <copy />
    public override bool IsOperating
    {
      get { return ( targetText != null ); }
    }

    public override void Initialize( IViewerControlRenderer renderer )
    {
      base.Initialize( renderer );
      targetText = null;
    }

    public override void Uninitialize()
    {
      targetText = null;
      base.Uninitialize();
    }

    /// <summary>
    /// マウスのボタンが押されたときに発生します。
    /// </summary>
    /// <param name="sender">イベント発行元。</param>
    /// <param name="e">MouseEventargs。</param>
    /// <returns>操作判定(true:する false:しない)。</returns>
    /// <overloads>
    /// copy
    /// </overloads>
    /// <copy />
    public override bool MouseDown( object sender, MouseEventArgs e )
    {
      if ( !Initialized )
      {
        return false;
      }

      if ( e.Button != MouseButtons.Left )
      {
        return false;
      }

      IMeasurementResultD3Flag canditateText = GetText( e.Location );
      if ( canditateText == null )
      {
        targetText = null;
        return false;
      }

      targetText = canditateText;

      Point label = targetText.Flag.TipPosOnDisplay;
      mousePos = new Point( e.Location.X - label.X, e.Location.Y - label.Y );

      return true;
    }

    /// <summary>
    /// マウスのボタンが離されたときに発生します。
    /// </summary>
    /// <param name="sender">イベント発行元。</param>
    /// <param name="e">MouseEventargs。</param>
    /// <returns>操作判定(true:する false:しない)。</returns>
    /// <copy />
    public override bool MouseUp( object sender, MouseEventArgs e )
    {
      if ( !Initialized )
      {
        return false;
      }
      // Only a release that follows a hitting MouseDown is claimed; a release with no grabbed flag
      // returns false.
      if ( targetText != null )
      {
        targetText.Selected = true;
        targetText = null;
        return true;
      }
      return false;
    }

    /// <summary>
    /// マウスが移動したときに発生します。
    /// </summary>
    /// <param name="sender">イベント発行元。</param>
    /// <param name="e">MouseEventargs。</param>
    /// <returns>操作判定(true:する false:しない)。</returns>
    /// <copy />
    public override bool MouseMove( object sender, MouseEventArgs e )
    {
      if ( !Initialized )
      {
        return false;
      }
      if ( targetText != null )
      {
        // An unselected flag is held but not moved, and the event is still reported as handled.
        if ( targetText.Selected )
        {
          // Keeps the grab offset: with offset (20, 20), a cursor at (150, 90) places the tip at
          // (130, 70).
          Point p = new Point( e.X - mousePos.X, e.Y - mousePos.Y );
          targetText.Flag.MoveTip( p );
        }
        return true;
      }
      return false;
    }

    /// <summary>
    /// フラグにポイントが重なっているか調べます。
    /// </summary>
    /// <param name="point">ポイント。</param>
    /// <returns>フラグにポイントが重なっている場合は true 、重ならない場合は false 。</returns>
    /// <copy />
    public override bool OnText( Point point )
    {
      return GetText( point ) != null;
    }

    #endregion

    private IMeasurementResultD3Flag GetText( Point pos )
    {
      IMeasurementResultText[] texts = Texts.Texts;

      IMeasurementResultD3Flag rt = null;

      // The foreach casts every collection item to IMeasurementResultD3Flag, so the collection is
      // expected to hold only flags.
      foreach ( IMeasurementResultD3Flag text in texts )
      {
        if ( !text.Enable )
        {
          continue;
        }

        if ( !text.Flag.LabelRectOnDisplay.Contains( pos ) )
        {
          continue;
        }

        if ( rt == null )
        {
          rt = text;
        }
        else
        {
          // Among overlapping labels the smallest LabelDepthOnDisplay wins; when depths are equal,
          // the later item in the collection replaces the earlier one.
          if ( rt.Flag.LabelDepthOnDisplay >= text.Flag.LabelDepthOnDisplay )
          {
            rt = text;
          }
        }
      }

      return rt;
    }
  }
}
