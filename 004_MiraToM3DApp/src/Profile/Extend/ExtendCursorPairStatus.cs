/*
 * Holds a pair of cursor positions and the calibration unit they are expressed in. The vertical
 * cursor pair returns it from Status and WidthFixedStatus, and accepts it again in SetStatus or
 * Initialize to restore a saved layout.
 */
using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.M3DUI.M3DChart;

namespace MiraTo.M3DApp.Profile.Extend
{
  /// <summary>
  /// 垂直カーソルペアの状態を表します。
  /// </summary>
  internal class ExtendCursorPairStatus
  {
    private double cursor1Pos;
    private double cursor2Pos;
    private CalibrationUnit unit;

    /// <summary>
    /// カーソル1の位置を取得または設定します。
    /// </summary>
    public double Cursor1Pos { get { return cursor1Pos; } set { cursor1Pos = value; } }

    /// <summary>
    /// カーソル2の位置を取得または設定します。
    /// </summary>
    public double Cursor2Pos { get { return cursor2Pos; } set { cursor2Pos = value; } }

    /// <summary>
    /// 単位を取得または設定します。
    /// </summary>
    public CalibrationUnit Unit { get { return unit; } set { unit = value; } }

    /// <summary>
    /// 複製します。
    /// </summary>
    /// <returns>複製した ExtendCursorPairStatus を返します。</returns>
    public ExtendCursorPairStatus Clone()
    {
      // Assigns the backing fields straight into a new instance. The positions are doubles, so
      // changing one object's positions afterwards leaves the other's unchanged.
      return new ExtendCursorPairStatus() { cursor1Pos = cursor1Pos, cursor2Pos = cursor2Pos, unit = unit };
    }

  }

}
