using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DApp.Common.WindowLayout;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DApp.Special;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Profile;

namespace MiraTo.M3DApp.Common
{
	/// <summary>
	/// Owns the main window, its palettes and the two sub windows inside its MDI area (the profile
	/// chart palette and the result list), and lines them up by the layout of the current
	/// measurement mode.
	/// </summary>
	public class WindowController
	{
		/// <summary>
		/// Document manager whose current form and mode the layouts follow.
		/// </summary>
		protected readonly DocumentManager documentManager;

		/// <summary>
		/// Profile chart palette; a ProfileChartForm shown as an MDI child of the main form.
		/// </summary>
		protected readonly IProfileChartPalette chartControlPalette;

		private readonly IMainForm mainForm;
		private readonly IPaletteSet palettes;
		private readonly IProfileChartControl profileChartControl;
		private readonly ResultListControl resultListControl;
		private readonly Form resultListForm;

		/// <summary>
		/// Layouts set for single modes; every other mode uses defaultLayout.
		/// </summary>
		private readonly Dictionary<D3MeasurementMode, IWindowLayout> windowLayouts = new Dictionary<D3MeasurementMode, IWindowLayout>();
		private readonly IWindowLayout defaultLayout = new StandardWindowLayout();

		private bool autoLineUp;

		/// <summary>
		/// Builds the main window and its palettes through the factory, and the chart and result
		/// list windows inside it. M3DFactory must be initialized first.
		/// </summary>
		public WindowController(DocumentManager _documentManager)
		{
			this.documentManager = _documentManager;

			IM3DFactory factory = M3DFactory.Instance;
			this.mainForm = factory.CreateMainForm();
			this.palettes = factory.CreatePaletteSet(this.mainForm);
			Form main = (Form)this.mainForm;

			this.profileChartControl = factory.CreateProfileChartControl(this.mainForm.CommandSet.ProfileChartCommands);
			this.profileChartControl.BindCommands(this.mainForm.CommandSet.ProfileChartCommands, this.mainForm.CommandSet.ResultListCommands, this.mainForm.CommandSet.EditCommands);
			ProfileChartForm chartForm = new ProfileChartForm();
			chartForm.SetChartControl(this.profileChartControl);
			chartForm.MdiParent = main;
			this.chartControlPalette = chartForm;

			this.resultListControl = new ResultListControl { Dock = DockStyle.Fill };
			this.resultListForm = new Form
			{
				ShowIcon = false,
				ShowInTaskbar = false,
				StartPosition = FormStartPosition.Manual,
				Text = "Result list",
			};
			this.resultListForm.Controls.Add(this.resultListControl);
			this.resultListForm.MdiParent = main;

			// Closing a sub window only hides it; the window commands follow its visibility.
			FormClosingEventHandler hideOnClose = (sender, e) =>
			{
				if (e.CloseReason == CloseReason.UserClosing)
				{
					e.Cancel = true;
					((Form)sender).Hide();
				}
			};
			chartForm.FormClosing += hideOnClose;
			this.resultListForm.FormClosing += hideOnClose;
			this.chartControlPalette.VisiblePaletteChanged += (sender, e) =>
				this.mainForm.CommandSet.WindowCommands.ProfileChartCommand.Checked = this.chartControlPalette.VisiblePalette;
			this.resultListForm.VisibleChanged += (sender, e) =>
				this.mainForm.CommandSet.WindowCommands.ResultListCommand.Checked = this.resultListForm.Visible;

			this.RestoreSubWindows();
			main.Shown += (sender, e) =>
			{
				this.ProfileChartVisible = this.mainForm.CommandSet.WindowCommands.ProfileChartCommand.Checked;
				this.ResultListVisible = this.mainForm.CommandSet.WindowCommands.ResultListCommand.Checked;
				if (this.autoLineUp)
				{
					this.LineUpAll();
				}
			};
			main.FormClosing += (sender, e) => this.SaveSubWindows();
			main.Resize += (sender, e) =>
			{
				if (this.autoLineUp && main.WindowState != FormWindowState.Minimized)
				{
					this.LineUpAll();
				}
			};
			this.documentManager.CurrentModeChanged += (sender, e) =>
			{
				if (this.autoLineUp)
				{
					this.LineUpAll();
				}
			};
			this.documentManager.CurrentDocumentChanged += (sender, e) =>
			{
				if (this.autoLineUp)
				{
					this.LineUpAll();
				}
			};
		}

		#region プロパティ

		/// <summary>
		/// メインフォーム
		/// </summary>
		public IMainForm MainForm
		{
			get { return this.mainForm; }
		}

		/// <summary>
		/// メインフォームのパレット
		/// </summary>
		public IPaletteSet Palettes
		{
			get { return this.palettes; }
		}

		/// <summary>
		/// プロファイルチャート
		/// </summary>
		public IProfileChartControl ProfileChartControl
		{
			get { return this.profileChartControl; }
		}

		/// <summary>
		/// 測定結果一覧
		/// </summary>
		public ResultListControl ResultListControl
		{
			get { return this.resultListControl; }
		}

		/// <summary>
		/// 測定結果一覧のウインドウ
		/// </summary>
		public Form ResultListForm
		{
			get { return this.resultListForm; }
		}

		/// <summary>
		/// True lines the windows up at once and again whenever the main window is resized or the
		/// current document or mode changes.
		/// </summary>
		public bool AutoLineUp
		{
			get { return this.autoLineUp; }
			set
			{
				this.autoLineUp = value;
				if (value)
				{
					this.LineUpAll();
				}
			}
		}

		/// <summary>
		/// プロファイルチャートの表示
		/// </summary>
		public bool ProfileChartVisible
		{
			get { return this.chartControlPalette.VisiblePalette; }
			set
			{
				if (value)
				{
					this.chartControlPalette.ShowPalette();
				}
				else
				{
					this.chartControlPalette.HidePalette();
				}
			}
		}

		/// <summary>
		/// 測定結果一覧の表示
		/// </summary>
		public bool ResultListVisible
		{
			get { return this.resultListForm.Visible; }
			set { this.resultListForm.Visible = value; }
		}

		#endregion

		#region メソッド

		/// <summary>
		/// Uses the given layout while the current mode is the given one.
		/// </summary>
		public void SetWindowLayout(D3MeasurementMode _mode, IWindowLayout _layout)
		{
			this.windowLayouts[_mode] = _layout;
		}

		/// <summary>
		/// Lines up the sub windows, then fits the current document into the room they leave.
		/// </summary>
		public void LineUpAll()
		{
			this.LineupSubWindows();

			IDocumentForm documentForm = this.documentManager.CurrentForm;
			if (documentForm == null)
			{
				return;
			}
			Form form = documentForm.AsForm;
			form.WindowState = FormWindowState.Normal;
			IWindowLayout layout = this.GetCurrentLayout();
			if (this.ProfileChartVisible)
			{
				layout.FullDocument(this.GetMdiSize(), form, (Form)this.chartControlPalette, this.resultListForm);
			}
			else
			{
				layout.FullDocument(this.GetMdiSize(), form, this.resultListForm);
			}
		}

		/// <summary>
		/// 子ウインドウ (チャートと結果一覧) を整列する。
		/// </summary>
		public virtual void LineupSubWindows()
		{
			IWindowLayout layout = this.GetCurrentLayout();
			if (this.ProfileChartVisible)
			{
				layout.LineupSubWindows(this.GetMdiSize(), (Form)this.chartControlPalette, this.resultListForm);
			}
			else
			{
				layout.LineupSubWindows(this.GetMdiSize(), this.resultListForm);
			}
		}

		/// <summary>
		/// 3D色設定を表示する
		/// </summary>
		public void ShowD3ColorUI()
		{
			this.palettes.D3ViewControl.ShowExtendControl((Control)this.palettes.D3ColorControl);
		}

		/// <summary>
		/// 光源設定を表示する
		/// </summary>
		public void ShowLightingUI()
		{
			this.palettes.D3ViewControl.ShowExtendControl((Control)this.palettes.LightingControl);
		}

		/// <summary>
		/// XY切り抜き設定を表示する
		/// </summary>
		public void ShowXYClippingUI()
		{
			this.palettes.D3ViewControl.ShowExtendControl((Control)this.palettes.XYClippingControl);
		}

		/// <summary>
		/// 高さ倍率設定を表示する
		/// </summary>
		public void ShowRatioZUI()
		{
			this.palettes.D3ViewControl.ShowExtendControl((Control)this.palettes.RatioZControl);
		}

		/// <summary>
		/// 角度設定を表示する
		/// </summary>
		public void ShowAngleUI()
		{
			this.palettes.D3ViewControl.ShowExtendControl((Control)this.palettes.AngleControl);
		}

		/// <summary>
		/// MDI領域のサイズを取得する
		/// </summary>
		protected Size GetMdiSize()
		{
			Form main = (Form)this.mainForm;
			foreach (Control control in main.Controls)
			{
				if (control is MdiClient)
				{
					return control.ClientSize;
				}
			}
			return main.ClientSize;
		}

		private IWindowLayout GetCurrentLayout()
		{
			IWindowLayout layout;
			if (this.windowLayouts.TryGetValue(this.documentManager.CurrentMode, out layout))
			{
				return layout;
			}
			return this.defaultLayout;
		}

		/// <summary>
		/// Puts the sub windows where they were left and sets the window commands from the saved
		/// visibility; the windows themselves are shown with the main form.
		/// </summary>
		private void RestoreSubWindows()
		{
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				Form chartForm = (Form)this.chartControlPalette;
				if (!settings.ChartFormSize.IsEmpty)
				{
					chartForm.Bounds = new Rectangle(settings.ChartFormLocation, settings.ChartFormSize);
				}
				if (!settings.ResultListFormSize.IsEmpty)
				{
					this.resultListForm.Bounds = new Rectangle(settings.ResultListFormLocation, settings.ResultListFormSize);
				}
				this.mainForm.CommandSet.WindowCommands.ProfileChartCommand.Checked = settings.ChartFormVisible;
				this.mainForm.CommandSet.WindowCommands.ResultListCommand.Checked = settings.ResultListFormVisible;
			}
		}

		private void SaveSubWindows()
		{
			using (SettingsWrapper settings = M3DSettings.CreateNew())
			{
				settings.Reload();
				Form chartForm = (Form)this.chartControlPalette;
				Rectangle chartBounds = chartForm.WindowState == FormWindowState.Normal ? chartForm.Bounds : chartForm.RestoreBounds;
				Rectangle listBounds = this.resultListForm.WindowState == FormWindowState.Normal ? this.resultListForm.Bounds : this.resultListForm.RestoreBounds;
				settings.ChartFormLocation = chartBounds.Location;
				settings.ChartFormSize = chartBounds.Size;
				settings.ResultListFormLocation = listBounds.Location;
				settings.ResultListFormSize = listBounds.Size;
				settings.ChartFormVisible = this.ProfileChartVisible;
				settings.ResultListFormVisible = this.ResultListVisible;
				settings.Save();
			}
		}

		#endregion
	}
}
