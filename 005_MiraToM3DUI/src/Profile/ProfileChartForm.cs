/*
 * Hosts one profile chart control in a tool window that is shown and hidden as a palette.
 * SetChartControl docks the chart and sizes the window around the chart's minimum size.
 * ShowPalette and HidePalette also pass visibility to the chart when it is a ProfileChartControl.
 * Every change of the form's visibility is raised again as VisiblePaletteChanged.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	/// プロファイルグラフを画面に表示するためのフォームクラスです。
	/// </summary>
	public class ProfileChartForm : Form, IProfileChartPalette
	{
		#region フィールド
		/// <summary>
		/// Null until SetChartControl assigns it, and never reassigned after that.
		/// </summary>
		private IProfileChartControl chartControl;
		#endregion

		#region プロパティ
		/// <summary>
		/// グラフパレットの表示が切り替わったときに発生します。
		/// </summary>
		public event System.EventHandler VisiblePaletteChanged;
		/// <summary>
		/// プロファイルパレットの表示状態を取得します。
		/// </summary>
		public bool VisiblePalette
		{
			get
			{
				// Reflects the form's own Visible state, so it also changes when the form is
				// hidden by any means other than HidePalette.
				return Visible;
			}
		}
		/// <summary>
		///プロファイルグラフフォームのキャプションを設定します。
		/// </summary>
		public string Caption
		{
			set
			{
				Text = value;
			}
		}
		/// <summary>
		/// プロファイルグラフ画面のコントロールを取得します。
		/// </summary>
		public IProfileChartControl ChartControl
		{
			get
			{
				return chartControl;
			}
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// <see cref="ProfileChartForm"/>クラスのインスタンスを初期化します。
		/// </summary>
		public ProfileChartForm()
		{
			InitializeComponent();

			M3DUIControlFont.SetApplicationFont(this);
			M3DUIScale.AutoFormScale(this);
		}
		#endregion

		#region プロファイルチャート画面
		/// <summary>
		/// プロファイル画面を設定します。
		/// </summary>
		/// <param name="_chart">プロファイル画面コントロールです。</param>
		public void SetChartControl(IProfileChartControl _chart)
		{
			// A second call is rejected, so the form hosts at most one chart control.
			if (chartControl != null)
			{
				throw new System.InvalidOperationException();
			}

			// This is read before the field is assigned, so a null argument throws here and leaves
			// the form without a chart. The local variable hides the form's MinimumSize property,
			// which is why the later lines use this.MinimumSize.
			Size MinimumSize = _chart.AsControl.MinimumSize;

			chartControl = _chart;

			Control TargetControl = _chart.AsControl;

			TargetControl.Dock = DockStyle.Fill;
			ClientSize = MinimumSize;
			// Cleared first so that an earlier minimum cannot clamp the size that
			// AdjustNonClientSize sets. The resulting outer Size then becomes the minimum, so the
			// client area stays no smaller than the chart's minimum.
			this.MinimumSize = Size.Empty;
			M3DUIScale.AdjustNonClientSize(this);
			this.MinimumSize = Size;

			Controls.Add(TargetControl);
		}
		#endregion

		#region IProfileChartPalette メンバ
		/// <summary>
		/// プロファイルグラフフォームを表示します。
		/// </summary>
		public void ShowPalette()
		{
			ShowForm();
		}
		/// <summary>
		/// プロファイルグラフフォームを非表示にします。
		/// </summary>
		public void HidePalette()
		{
			HideForm();
		}

		/// <summary>
		/// プロファイルグラフフォームを表示します。
		/// </summary>
		private void ShowForm()
		{
			(chartControl as ProfileChartControl)?.ShowChartControl();
			// For other IProfileChartControl implementations the cast yields null, and only the
			// form is shown.
			Show();
		}

		/// <summary>
		/// プロファイルグラフフォームを非表示にします。
		/// </summary>
		private void HideForm()
		{
			(chartControl as ProfileChartControl)?.HideChartControl();
			// For other IProfileChartControl implementations the cast yields null, and only the
			// form is hidden.
			Hide();
		}

		#endregion

		#region イベントハンドラ
		/// <summary>
		/// 表示状態が変更したときに発生するイベントを処理します。
		/// </summary>
		/// <param name="e">イベント引数です。</param>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Raised after base handling for every Visible change, including the Show and Hide
			// calls made by ShowForm and HideForm.
			VisiblePaletteChanged?.Invoke(this, e);
		}

		#endregion

		#region デザイナ
		/// <summary>
		/// 使用中のリソースを破棄します。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナーサポートに必要なメソッドです。このメソッドの内容を
		/// コードエディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileChartForm));
			this.SuspendLayout();
			// 
			// $this
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			this.Name = "ProfileChartForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.ResumeLayout(false);

		}

		private System.ComponentModel.IContainer components;

		#endregion
	}
}
