/*
 * Holds the normal and selected line drawing settings for line-intersection results. The
 * constructor sets the defaults: white and blue, both width 2. Reload and Save move the settings
 * to and from SettingsWrapper, and Clone and Copy duplicate them.
 */
using System.Drawing;

using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.PointHeightEx.LineIntersection
{

	public class LineIntersectionSetting : System.ICloneable
	{
		/// <summary>
		/// Both objects are created in the constructor and never replaced; Reload and Copy write
		/// into them, so references returned by the getters stay current.
		/// </summary>
		LineDrawingSetting lineDrawingSetting;
		LineDrawingSetting selectedLineDrawingSetting;

		public LineIntersectionSetting()
		{
			lineDrawingSetting = new LineDrawingSetting();
			lineDrawingSetting.Color = Color.White;
			lineDrawingSetting.Width = 2;

            selectedLineDrawingSetting = new LineDrawingSetting();
            selectedLineDrawingSetting.Color = Color.Blue;
            selectedLineDrawingSetting.Width = 2;
        }

    public LineDrawingSetting LineDrawingSetting
		{
			get { return lineDrawingSetting; }
		}
    
        public LineDrawingSetting SelectedLineDrawingSetting
        {
            get { return selectedLineDrawingSetting; }
        }

        /// <summary>
        /// Deserializes into the existing objects rather than replacing them.
        /// </summary>
        public void Reload(SettingsWrapper _setting)
    {
            lineDrawingSetting.Deserialize(_setting.LineIntersection_LineDrawing);
            selectedLineDrawingSetting.Deserialize(_setting.LineIntersection_SelectedLineDrawing);
        }

    public void Save(SettingsWrapper _setting)
    {
            _setting.LineIntersection_LineDrawing = lineDrawingSetting.Serialize();
            _setting.LineIntersection_SelectedLineDrawing = selectedLineDrawingSetting.Serialize();
        }

    #region ICloneable メンバ

    /// <summary>
    /// The clone starts with the constructor defaults, which Copy then overwrites with this
    /// instance's values.
    /// </summary>
    public object Clone()
    {
        LineIntersectionSetting clone = new LineIntersectionSetting();
        clone.Copy(this);
        return clone;
    }

    /// <summary>
    /// Writes into this instance's own setting objects instead of taking src's references.
    /// </summary>
    public void Copy(LineIntersectionSetting src)
    {
        lineDrawingSetting.Copy(src.lineDrawingSetting);
        selectedLineDrawingSetting.Copy(src.selectedLineDrawingSetting);
    }

    #endregion
  }
}
