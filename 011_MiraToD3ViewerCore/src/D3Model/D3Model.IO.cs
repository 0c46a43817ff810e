/*
 * Lists the three orthogonal planes used to slice XYZ data.
 */
namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>XYZから3Dモデルへの投影方法を指定</summary>
    public enum SlicerPlane
    {
        OrthogonalXY,
        OrthogonalXZ,
        OrthogonalYZ
    }
}
