/*
 * Keeps how measured height points are drawn, with one style for ordinary points and one for the
 * selected point, and moves these styles to and from the stored settings as serialized strings.
 * Both style objects are created once in the constructor and never replaced. Reload, Copy and
 * Clone change their contents in place.
 */
using System;
using System.Drawing;
using MiraTo.M3DApp.M3DProperties;

namespace MiraTo.M3DApp
{
    public class HeightMeasurementSetting : ICloneable
    {
        private PointDrawingSetting pointHeightDrawing;
        private PointDrawingSetting selectedPointHeightDrawing;

        /// <summary>
        /// 新規インスタンスを生成する
        /// </summary>
        public HeightMeasurementSetting()
        {
            // These defaults hold until Reload or Copy overwrites them: black for points and red
            // for the selected point, both with line width 2 and size 14.
            pointHeightDrawing = new PointDrawingSetting();
            pointHeightDrawing.Color = Color.Black;
            pointHeightDrawing.LineWidth = 2;
            pointHeightDrawing.Size = 14;

            selectedPointHeightDrawing = new PointDrawingSetting();
            selectedPointHeightDrawing.Color = Color.Red;
            selectedPointHeightDrawing.LineWidth = 2;
            selectedPointHeightDrawing.Size = 14;
        }

        /// <summary>
        /// ポイントの描画設定
        /// </summary>
        public PointDrawingSetting PointDrawing
        {
            get { return pointHeightDrawing; }
        }

        /// <summary>
        /// 選択されているポイントの描画設定
        /// </summary>
        public PointDrawingSetting SelectedPointDrawing
        {
            get { return selectedPointHeightDrawing; }
        }

        /// <summary>
        /// 設定情報を再読み込みする
        /// </summary>
        /// <param name="_setting">設定情報</param>
        public void Reload(SettingsWrapper _setting)
        {
            pointHeightDrawing.Deserialize(_setting.HeightMeasuredPointDrawing);
            selectedPointHeightDrawing.Deserialize(_setting.HeightMeasuredPointSelectedDrawing);
        }

        /// <summary>
        /// 現在の設定を設定情報に保存する
        /// </summary>
        /// <param name="_setting">保存先の設定情報</param>
        public void Save(SettingsWrapper _setting)
        {
            _setting.HeightMeasuredPointDrawing = pointHeightDrawing.Serialize();
            _setting.HeightMeasuredPointSelectedDrawing = selectedPointHeightDrawing.Serialize();
        }

        /// <summary>
        /// 複製する
        /// </summary>
        /// <returns>複製された新しいインスタンス</returns>
        public object Clone()
        {
            // The new instance starts with the defaults, which Copy then overwrites with this
            // instance's styles.
            var clone = new HeightMeasurementSetting();
            clone.Copy(this);
            return clone;
        }

        /// <summary>
        /// 設定情報の複製
        /// </summary>
        /// <param name="src">設定元</param>
        public void Copy(HeightMeasurementSetting src)
        {
            // Copies into the existing style objects rather than replacing them, so references
            // obtained earlier from PointDrawing or SelectedPointDrawing still point at the styles
            // in use.
            pointHeightDrawing.Copy(src.pointHeightDrawing);
            selectedPointHeightDrawing.Copy(src.selectedPointHeightDrawing);
        }
    }
}
