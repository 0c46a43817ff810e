/*
 * A read-only dialog that lists facts about a D3ViewerData as name/value rows in a two-column list
 * with the header hidden, closed by a single OK button. SetData clears and refills the rows, so it
 * can be called again to show other data.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI
{
    /// <summary>
    /// 情報の表示ダイアログ。開いているデータのファイル名、コメント、画像サイズ、XY・Z のキャリブレーションと実寸を一覧にする
    /// </summary>
    public class InformationForm : Form
    {
        private readonly ListView lstInformation;

        public InformationForm()
        {
            PaletteLayout.Dialog(this, new Size(420, 260));
            // With the header hidden, the 150 and 250 pixel columns read as a plain name/value
            // table.
            this.lstInformation = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
            this.lstInformation.Columns.Add("Item", 150);
            this.lstInformation.Columns.Add("Value", 250);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Width = 75 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(btnOK);
            this.AcceptButton = btnOK;
            // OK is both the accept and the cancel button, so Enter and Escape both close with OK.
            this.CancelButton = btnOK;
            this.Controls.Add(this.lstInformation);
            // Adding the fill list before the bottom-docked panel lets the panel take its strip
            // first, so the list fills only the space left above it.
            this.Controls.Add(buttons);
        }

        /// <summary>
        /// 表示するデータを設定します。
        /// </summary>
        /// <param name="data">データ</param>
        public void SetData(D3ViewerData data)
        {
            // The data must not be null; it is dereferenced before the old rows are cleared.
            D3ViewerModelData model = data.ModelData;
            this.lstInformation.Items.Clear();
            this.AddItem("File", data.FileName);
            this.AddItem("Comment", model.Comment);
            this.AddItem("Image size", string.Format("{0} x {1}", model.ImageWidth, model.ImageHeight));
            // XY calibration is per pixel: a calibration of 0.5 with unit um shows "0.5 um/pixel".
            // Z calibration has no per-pixel suffix.
            this.AddItem("XY calibration", string.Format("{0} {1}/pixel", model.Calibration, model.CalibrationUnitDisp));
            this.AddItem("Z calibration", string.Format("{0} {1}", model.GCalibration, model.GCalibrationUnitDisp));
            this.AddItem("Z offset", model.Offset.ToString());
            // The size uses the XY unit, while the height range below uses the Z unit.
            this.AddItem("Size (X x Y)", string.Format("{0} x {1} {2}", model.XSize, model.YSize, model.CalibrationUnitDisp));
            this.AddItem("Height range (Z)", string.Format("{0} {1}", model.ZSize, model.GCalibrationUnitDisp));
        }

        private void AddItem(string name, string value)
        {
            // A null value becomes an empty string, so every row has both cells.
            this.lstInformation.Items.Add(new ListViewItem(new string[] { name, value ?? string.Empty }));
        }
    }
}
