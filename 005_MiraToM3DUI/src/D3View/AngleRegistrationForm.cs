/*
 * A fixed-layout dialog for managing saved angle and zoom presets. It has a six-column details
 * list, a new-name box, four action buttons, and OK and Cancel. The form holds no preset data and
 * has no event handlers of its own. Each action button is added to a command component, and the
 * list is exposed through a GridComponent keyed by ListSubItems. Outside code fills the list,
 * reads NewName and handles the commands. Each column is registered in the grid under its enum key
 * as it is created, so the grid can map every ListSubItems value to its ListView column.
 */
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.CustomControls;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 角度・ズームの登録ダイアログ：登録一覧 (ID、名前、X・Y・Z角度、ズーム) と新しい名前、登録・名前変更・削除・リセット
    /// </summary>
    public class AngleRegistrationForm : Form
    {
        /// <summary>一覧の列</summary>
        public enum ListSubItems
        {
            /// <summary>
            /// Each value names one list column, and AddColumn pairs it with the ColumnHeader it
            /// creates, e.g. AngleY with the "Angle Y" column.
            /// </summary>
            ID,
            Name,
            AngleX,
            AngleY,
            AngleZ,
            Zoom,
        }

        /// <summary>
        /// Assigned in the constructor before the first AddColumn call, because AddColumn registers
        /// each column on it.
        /// </summary>
        private readonly GridComponent<ListSubItems> grid;
        private readonly TextBox txtNewName = new TextBox { Width = 200 };
        private readonly CommandComponent registerCommand = new CommandComponent();
        private readonly CommandComponent renameCommand = new CommandComponent();
        private readonly CommandComponent deleteCommand = new CommandComponent();
        private readonly CommandComponent resetCommand = new CommandComponent();

        public AngleRegistrationForm()
        {
            PaletteLayout.Dialog(this, new Size(480, 330));

            // Single selection with full-row highlighting. HideSelection is false, so the chosen
            // row stays highlighted while focus is in the name box or on a button.
            ListView lvwList = new ListView
            {
                Bounds = new Rectangle(8, 8, 464, 200),
                View = View.Details,
                FullRowSelect = true,
                GridLines = true,
                HideSelection = false,
                MultiSelect = false,
            };
            this.grid = new GridComponent<ListSubItems>(lvwList);
            this.AddColumn(lvwList, ListSubItems.ID, "ID", 40);
            this.AddColumn(lvwList, ListSubItems.Name, "Name", 140);
            this.AddColumn(lvwList, ListSubItems.AngleX, "Angle X", 70);
            this.AddColumn(lvwList, ListSubItems.AngleY, "Angle Y", 70);
            this.AddColumn(lvwList, ListSubItems.AngleZ, "Angle Z", 70);
            this.AddColumn(lvwList, ListSubItems.Zoom, "Zoom", 60);

            FlowLayoutPanel column = new FlowLayoutPanel { Bounds = new Rectangle(8, 214, 464, 72), FlowDirection = FlowDirection.TopDown, WrapContents = false };
            Button btnRegister = PaletteLayout.Button("Register");
            Button btnRename = PaletteLayout.Button("Rename");
            Button btnDelete = PaletteLayout.Button("Delete");
            Button btnReset = PaletteLayout.Button("Reset");
            this.registerCommand.Add(btnRegister);
            this.renameCommand.Add(btnRename);
            this.deleteCommand.Add(btnDelete);
            this.resetCommand.Add(btnReset);
            PaletteLayout.Row(column, "New name", this.txtNewName, btnRegister);
            PaletteLayout.Row(column, null, btnRename, btnDelete, btnReset);

            // Both buttons close the modal dialog through their DialogResult. Only Cancel is tied
            // to Escape through CancelButton, and no AcceptButton is set, so pressing Enter in the
            // name box does not close the form.
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Bounds = new Rectangle(316, 296, 75, 26) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Bounds = new Rectangle(397, 296, 75, 26) };
            this.CancelButton = btnCancel;
            this.Controls.AddRange(new Control[] { lvwList, column, btnOK, btnCancel });
        }

        /// <summary>
        /// ListView.Columns.Add creates the column and returns its ColumnHeader. That header is
        /// what the grid records under the key, so the grid and the ListView refer to the same
        /// column object.
        /// </summary>
        private void AddColumn(ListView list, ListSubItems key, string text, int width)
        {
            this.grid.SetSubItem(key, list.Columns.Add(text, width));
        }

        /// <summary>登録一覧</summary>
        public GridComponent<ListSubItems> Grid
        {
            get { return this.grid; }
        }

        /// <summary>入力された新しい名前</summary>
        public string NewName
        {
            get { return this.txtNewName.Text; }
        }

        public CommandComponent RegisterCommand
        {
            get { return this.registerCommand; }
        }

        public CommandComponent RenameCommand
        {
            get { return this.renameCommand; }
        }

        public CommandComponent DeleteCommand
        {
            get { return this.deleteCommand; }
        }

        public CommandComponent ResetCommand
        {
            get { return this.resetCommand; }
        }
    }
}
