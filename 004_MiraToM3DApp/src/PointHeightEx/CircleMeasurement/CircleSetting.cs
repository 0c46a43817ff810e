/*
 * Holds the user-editable styles for circle results: the circle line and the picked element
 * points, each in a normal and a selected variant. Values are loaded from and saved to
 * SettingsWrapper. Clone and Copy let the settings dialog edit a copy before that copy replaces
 * the live instance.
 */
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp.PointHeightEx.CircleMeasurement
{
    /// <summary>
    /// 円の設定管理クラス
    /// </summary>
    public class CircleSetting : System.ICloneable
    {
		private LineDrawingSetting circleDrawingSetting;
		private LineDrawingSetting selectedCircleDrawingSetting;
		private PointDrawingSetting elementDrawingSetting;
		private PointDrawingSetting selectedElementDrawingSetting;


		/// <summary>
		/// Defaults are a white circle of width 2 and white element points with line width 2 and
		/// size 10. The selected variants use the same sizes, in magenta for the circle and blue
		/// for the points.
		/// </summary>
		public CircleSetting()
        {
			circleDrawingSetting = new LineDrawingSetting();
			circleDrawingSetting.Color = Color.White;
			circleDrawingSetting.Width = 2;

			elementDrawingSetting = new PointDrawingSetting();
			elementDrawingSetting.Color = Color.White;
			elementDrawingSetting.LineWidth = 2;
			elementDrawingSetting.Size = 10;

			selectedCircleDrawingSetting = new LineDrawingSetting();
			selectedCircleDrawingSetting.Color = Color.Magenta;
			selectedCircleDrawingSetting.Width = 2;

			selectedElementDrawingSetting = new PointDrawingSetting();
			selectedElementDrawingSetting.Color = Color.Blue;
			selectedElementDrawingSetting.LineWidth = 2;
			selectedElementDrawingSetting.Size = 10;
		}

		/// <summary>
		/// Getter-only: the instances are created once in the constructor, and Reload and Copy act
		/// on them rather than replacing them.
		/// </summary>
		public LineDrawingSetting CircleDrawingSetting
		{
			get { return circleDrawingSetting; }
		}

		public PointDrawingSetting ElementDrawingSetting
		{
			get { return elementDrawingSetting; }
		}

		public LineDrawingSetting SelectedCircleDrawingSetting
		{
			get { return selectedCircleDrawingSetting; }
		}

		public PointDrawingSetting SelectedElementDrawingSetting
		{
			get { return selectedElementDrawingSetting; }
		}

		/// <summary>
		/// Each style is read from its own SettingsWrapper entry; Save writes the same four
		/// entries, so the two methods must stay in step.
		/// </summary>
		public void Reload(SettingsWrapper _setting)
        {
			circleDrawingSetting.Deserialize(_setting.Circle_CircleDrawing);
			elementDrawingSetting.Deserialize(_setting.Circle_ElementDrawing);
			selectedCircleDrawingSetting.Deserialize(_setting.Circle_SelectedCircleDrawing);
			selectedElementDrawingSetting.Deserialize(_setting.Circle_SelectedElementDrawing);
        }

        public void Save(SettingsWrapper _setting)
        {
			_setting.Circle_CircleDrawing = circleDrawingSetting.Serialize();
			_setting.Circle_ElementDrawing = elementDrawingSetting.Serialize();
			_setting.Circle_SelectedCircleDrawing = selectedCircleDrawingSetting.Serialize();
			_setting.Circle_SelectedElementDrawing = selectedElementDrawingSetting.Serialize();
        }

        /// <summary>
        /// この円の設定のコピーを返します。
        /// </summary>
        /// <returns>コピー</returns>
        public object Clone()
        {
            // Starts from defaults and then copies every style from this instance, so the clone's
            // style objects are its own.
            CircleSetting setting = new CircleSetting();
            setting.Copy(this);
            return setting;
        }

        /// <summary>
        /// 円の設定をコピーします。
        /// </summary>
        /// <param name="src">コピー元</param>
        public void Copy(CircleSetting src)
        {
			circleDrawingSetting.Copy(src.circleDrawingSetting);
			elementDrawingSetting.Copy(src.elementDrawingSetting);
			selectedCircleDrawingSetting.Copy(src.selectedCircleDrawingSetting);
			selectedElementDrawingSetting.Copy(src.selectedElementDrawingSetting);
        }
    }
}
