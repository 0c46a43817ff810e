/*
 * Holds the drawing color for manual measurement figures in a packed struct, read through the
 * internal param field.
 */
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.IpcCommand
{
    /// <summary>
    /// 測定図形描画色設定
    /// </summary>
  public class VsiIpccSetManualMeasureDrawingColorSettingParameter
  {
    public VsiIpccSetManualMeasureDrawingColorSettingParameter()
    {
      // The color starts with every channel at zero, including Reserved.
      this.param.Color.Red = 0;
      this.param.Color.Green = 0;
      this.param.Color.Blue = 0;
      this.param.Color.Reserved = 0;
    }

    public VsiColor Color
    {
      get { return this.param.Color; }
      set { this.param.Color = value; }
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct _VsiIpccSetManualMeasureDrawingColorSettingParameter
    {
      public VsiColor Color;
    }

    internal _VsiIpccSetManualMeasureDrawingColorSettingParameter param;
  }
}
