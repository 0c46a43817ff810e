/*
 * Shows a profile result as seven caption/value rows in a ValueLabelTable, ending with the three
 * roughness values. The constructor keeps each value label so that ShowResult can copy the
 * matching string of a ProfileValueText into it. RoughnessVisible hides or shows the last three
 * rows, caption and value together, through the table.
 */
using System.Windows.Forms;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイル計測の結果を表示するパレット。粗さの行はRoughnessVisibleで表示を切り替えます。
    /// </summary>
    public class ProfileValueControl : UserControl
    {
        private readonly ValueLabelTable table;
        private readonly Label lblHeight;
        private readonly Label lblHorizontalLength;
        private readonly Label lblDiagonalLength;
        private readonly Label lblSurfaceLength;
        private readonly Label lblRoughnessRa;
        private readonly Label lblRoughnessRz;
        private readonly Label lblRoughnessRzjis;
        /// <summary>
        /// Starts true to match the rows, which are visible when created.
        /// </summary>
        private bool roughnessVisible = true;

        public ProfileValueControl()
        {
            this.table = new ValueLabelTable();
            this.lblHeight = this.table.AddRow(MeasurementItemNames.ProfileHeight);
            this.lblHorizontalLength = this.table.AddRow(MeasurementItemNames.ProfileArea);
            this.lblDiagonalLength = this.table.AddRow(MeasurementItemNames.ProfileDiagonalLength);
            this.lblSurfaceLength = this.table.AddRow(MeasurementItemNames.ProfileSurfaceLength);
            this.lblRoughnessRa = this.table.AddRow(MeasurementItemNames.ProfileRoughnessRa);
            this.lblRoughnessRz = this.table.AddRow(MeasurementItemNames.ProfileRoughnessRz);
            this.lblRoughnessRzjis = this.table.AddRow(MeasurementItemNames.ProfileRoughnessRzjis);
            this.Controls.Add(this.table);
        }

        /// <summary>
        /// 粗さ（Ra、Rz、Rz-JIS）の行を表示する場合はtrue
        /// </summary>
        public bool RoughnessVisible
        {
            get { return this.roughnessVisible; }
            set
            {
                this.roughnessVisible = value;
                // ShowResult still writes hidden rows, so showing them again displays the latest
                // result without another call.
                this.table.SetRowVisible(this.lblRoughnessRa, value);
                this.table.SetRowVisible(this.lblRoughnessRz, value);
                this.table.SetRowVisible(this.lblRoughnessRzjis, value);
            }
        }

        /// <summary>
        /// 計測結果を表示します。
        /// </summary>
        public void ShowResult(ProfileValueText value)
        {
            // All seven strings are copied as they are, with no null check on value.
            this.lblHeight.Text = value.Height;
            this.lblHorizontalLength.Text = value.HorizontalLength;
            this.lblDiagonalLength.Text = value.DiagonalLength;
            this.lblSurfaceLength.Text = value.SurfaceLength;
            this.lblRoughnessRa.Text = value.RoughnessRa;
            this.lblRoughnessRz.Text = value.RoughnessRz;
            this.lblRoughnessRzjis.Text = value.RoughnessRzjis;
        }
    }
}
