using System.Drawing.Design;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.IpcCommand
{
  /// <summary>
  /// 全面パネル表示変更指示(Parameter)
  /// </summary>
  public class VsiIpccRunActiveDocumentTransPlaneParameter
  {

    /// <summary>
    /// Both planes start at BinaryImage, so a command sent without setting either property
    /// transfers the binary plane onto itself.
    /// </summary>
    public VsiIpccRunActiveDocumentTransPlaneParameter()
    {
      this.param.SrcPlane = VsiIpccSrcPlanes.BinaryImage;
      this.param.DstPlane = VsiIpccDestPlanes.BinaryImage;
    }

    public VsiIpccSrcPlanes SrcPlane
    {
      get { return this.param.SrcPlane; }
      set { this.param.SrcPlane = value; }
    }

    public VsiIpccDestPlanes DstPlane
    {
      get { return this.param.DstPlane; }
      set { this.param.DstPlane = value; }
    }

    /// <summary>
    /// Values are sent to the native side as-is through the packed struct, so existing numbers must
    /// not be renumbered.
    /// </summary>
    public enum VsiIpccDestPlanes
    {
      /// <summary>
      /// 二値平面
      /// </summary>
      BinaryImage = 0,
      /// <summary>
      /// 峻別図形平面
      /// </summary>
      SeparatedFigure = 1,
      /// <summary>
      /// 計測値文字付図形平面
      /// </summary>
      TextMeasureFigure = 2,
      /// <summary>
      /// 文字図形平面
      /// </summary>
      TextFigure = 3,
      /// <summary>
      /// 計測図形平面
      /// </summary>
      MeasureFigure = 4,
      /// <summary>
      /// ワークイメージ
      /// </summary>
      WorkImage = 5,
      /// <summary>
      /// プレーン数
      /// </summary>
      NumOfPlanes = 6,
    }

    /// <summary>
    /// Mirrors VsiIpccDestPlanes value for value; keep the two enums in step when a plane is added.
    /// </summary>
    public enum VsiIpccSrcPlanes
    {
      /// <summary>
      /// 二値平面
      /// </summary>
      BinaryImage = 0,
      /// <summary>
      /// 峻別図形平面
      /// </summary>
      SeparatedFigure = 1,
      /// <summary>
      /// 計測値文字付図形平面
      /// </summary>
      TextMeasureFigure = 2,
      /// <summary>
      /// 文字図形平面
      /// </summary>
      TextFigure = 3,
      /// <summary>
      /// 計測図形平面
      /// </summary>
      MeasureFigure = 4,
      /// <summary>
      /// ワークイメージ
      /// </summary>
      WorkImage = 5,
      /// <summary>
      /// プレーン数
      /// </summary>
      NumOfPlanes = 6,
    }

    /// <summary>
    /// Pack = 1 with sequential layout fixes the byte layout the native command reads; field order
    /// and types must not change.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct _VsiIpccRunActiveDocumentTransPlaneParameter
    {
      public VsiIpccSrcPlanes SrcPlane;
      public VsiIpccDestPlanes DstPlane;
    }

    /// <summary>
    /// Kept as a struct field so the properties write straight into the buffer that is marshalled.
    /// </summary>
    internal _VsiIpccRunActiveDocumentTransPlaneParameter param;
  }
}
