/*
 * Declares a height distortion correction form that exposes its command set.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.Edit
{
    public interface IHeightDistortionCorrectionForm
	{
        #region Properties

        HeightDistortionCorrectionCommandSet CommandSet { get; }

        #endregion
	}
}
