/*
 * Defines a result model that adds no behaviour to its profile-based base class.
 */
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Profile.Radius
{
    internal class D3ProfileRadiusResultModel : MiraTo.M3DApp.Profile.D3.D3ProfileBasedResultModel
    {
        /// <summary>
        /// Hands the viewer data, renderer and line straight to the base constructor.
        /// </summary>
        public D3ProfileRadiusResultModel(D3ViewerData data, IRenderer renderer, LineRoi line) : base(data, renderer, line)
        {
        }
    }
}
