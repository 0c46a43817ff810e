/*
 * Assembles the main 3D view palette. A header holds the 2D switch button, the axes check box, the
 * resolution drop-down and three display-mode radio buttons. Below it, a tab control holds the
 * five extend palettes. The sub-palettes exist as soon as this control is created and are exposed
 * through properties. BindCommands wires the header controls to a D3ViewCommandSet and then passes
 * each sub-command set to its palette. ShowExtendControl changes tabs by finding the page that
 * contains a given control.
 */
using System.Windows.Forms;

namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 3D表示のパレット：2D表示への切り替え、表示モード、座標軸、解像度、
    /// および拡張設定（Z比率、色、角度、照明、XYクリップ）のタブ
    /// </summary>
    public class D3ViewControl : UserControl, ID3ViewControl, IControlPalette
    {
        private readonly Button btnD2View;
        private readonly RadioButton radTexture;
        private readonly RadioButton radSurface;
        private readonly RadioButton radWireframe;
        private readonly CheckBox chkVisibleAxes;
        private readonly CustomControls.CustomComboBox cmbResolution;
        private readonly TabControl tabExtend;
        private readonly TabPage[] extendPages;
        /// <summary>
        /// Field initializers run before the constructor body, so these palettes already exist when
        /// the loop below puts them into tab pages.
        /// </summary>
        private readonly RatioZControl ratioZControl = new RatioZControl { Dock = DockStyle.Fill };
        private readonly D3ColorControl d3ColorControl = new D3ColorControl { Dock = DockStyle.Fill };
        private readonly AngleControl angleControl = new AngleControl { Dock = DockStyle.Fill };
        private readonly LightingControl lightingControl = new LightingControl { Dock = DockStyle.Fill };
        private readonly XYClippingControl xyClippingControl = new XYClippingControl { Dock = DockStyle.Fill };

        public D3ViewControl()
        {
            this.btnD2View = PaletteLayout.Button("2D");
            this.radTexture = PaletteLayout.RadioButton("Texture");
            this.radSurface = PaletteLayout.RadioButton("Pseudo color");
            this.radWireframe = PaletteLayout.RadioButton("Wireframe");
            this.chkVisibleAxes = PaletteLayout.CheckBox("Axes");
            this.cmbResolution = new CustomControls.CustomComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 90 };
            // Listed in the same order as the ResolutionIndex values passed to AddControl in
            // BindCommands. Reordering one list means reordering the other.
            this.cmbResolution.Items.AddRange(new object[] { "High", "Middle", "Low" });

            // One tab per extend control, in the order of D3ExtendControlIndex.
            this.tabExtend = new TabControl { Dock = DockStyle.Fill };
            // Parallel arrays: index i gives page i its content and caption, e.g. index 2 puts the
            // angle palette under "Angle". The loop runs over extendControls.Length only, so
            // captions needs at least as many entries.
            Control[] extendControls = { this.ratioZControl, this.d3ColorControl, this.angleControl, this.lightingControl, this.xyClippingControl };
            string[] captions = { "Z ratio", "Color", "Angle", "Lighting", "XY clipping" };
            this.extendPages = new TabPage[extendControls.Length];
            for (int i = 0; i < extendControls.Length; i++)
            {
                this.extendPages[i] = new TabPage(captions[i]);
                this.extendPages[i].Controls.Add(extendControls[i]);
            }
            // AddRange keeps the array order, so tab i is extendPages[i].
            this.tabExtend.TabPages.AddRange(this.extendPages);

            FlowLayoutPanel header = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown, WrapContents = false };
            PaletteLayout.Row(header, null, this.btnD2View, this.chkVisibleAxes, this.cmbResolution);
            PaletteLayout.Row(header, null, this.radTexture, this.radSurface, this.radWireframe);
            // The tab control is added before the header on purpose. WinForms docks the last-added
            // control first, so the Top-docked header takes the top strip and the Fill-docked tabs
            // take what is left. Reversing the two Add calls would put the tabs underneath the
            // header.
            this.Controls.Add(this.tabExtend);
            this.Controls.Add(header);
        }

        public RatioZControl RatioZControl
        {
            get { return this.ratioZControl; }
        }

        public D3ColorControl D3ColorControl
        {
            get { return this.d3ColorControl; }
        }

        public AngleControl AngleControl
        {
            get { return this.angleControl; }
        }

        public LightingControl LightingControl
        {
            get { return this.lightingControl; }
        }

        public XYClippingControl XYClippingControl
        {
            get { return this.xyClippingControl; }
        }

        /// <summary>
        /// 指定した拡張設定のコントロールを表示します（そのタブを選択します）。
        /// パレットにないコントロールなら何もしません。
        /// </summary>
        public void ShowExtendControl(Control _extendControl)
        {
            // Pages are checked in order, and the first one whose control tree holds the argument
            // is selected. Contains also searches nested children, so a control inside a palette
            // selects that palette's tab. Contains returns false for null, so passing null leaves
            // the tab unchanged.
            foreach (TabPage page in this.extendPages)
            {
                if (page.Contains(_extendControl))
                {
                    this.tabExtend.SelectedTab = page;
                    return;
                }
            }
        }

        /// <summary>
        /// 3D表示のコマンドを部品に結び付けます。
        /// </summary>
        public void BindCommands(D3ViewCommandSet _commands)
        {
            // The mode radio buttons and the extend pages are passed together with enum values in
            // the same order as the controls. For example, radSurface goes with Surface, and the
            // second page goes with D3Color.
            _commands.D2ViewCommand.Add(this.btnD2View);
            _commands.ModeCommand.AddControl(new RadioButton[] { this.radTexture, this.radSurface, this.radWireframe },
                D3DispModeIndex.Texture, D3DispModeIndex.Surface, D3DispModeIndex.Wireframe);
            _commands.VisibleAxesCommand.Add(this.chkVisibleAxes);
            _commands.ResolutionCommand.AddControl(this.cmbResolution, ResolutionIndex.High, ResolutionIndex.Middle, ResolutionIndex.Low);
            _commands.ExtendControlCommands.ExtendControlCommand.AddControl(this.extendPages,
                D3ExtendControlIndex.RatioZ, D3ExtendControlIndex.D3Color, D3ExtendControlIndex.Angle,
                D3ExtendControlIndex.Lighting, D3ExtendControlIndex.XYClipping);
            // Each sub-palette's BindCommands is internal, and these calls are where the palettes
            // receive their parts of the same D3ViewCommandSet.
            this.ratioZControl.BindCommands(_commands.RatioZCommands);
            this.d3ColorControl.BindCommands(_commands.D3ColorCommands);
            this.angleControl.BindCommands(_commands.AngleCommands);
            this.lightingControl.BindCommands(_commands.LightingCommands);
            this.xyClippingControl.BindCommands(_commands.XYClippingCommands);
        }
    }
}
