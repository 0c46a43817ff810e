/*
 * Defines a result model subclass that adds no members and relies entirely on its base class.
 */
namespace MiraTo.M3DApp.Profile.Angle
{
    using MiraTo.D2Model.Roi;
    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Profile.D3;

    internal class D3ProfileAngleResultModel : D3ProfileBasedResultModel
    {
        /// <summary>
        /// Passes the viewer data, renderer and line unchanged to the base constructor.
        /// </summary>
        public D3ProfileAngleResultModel(D3ViewerData data, IRenderer renderer, LineRoi line) : base(data, renderer, line)
        {
        }
    }
}
