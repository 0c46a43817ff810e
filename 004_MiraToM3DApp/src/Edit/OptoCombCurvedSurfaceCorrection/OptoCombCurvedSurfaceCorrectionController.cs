/*
 * Runs the curved-surface correction as a modeless edit dialog over a measurement document.
 * Initialize opens an edit session through MultipleEditHelper and wires the form's commands.
 * form_Load then builds the 2D ROI operation and the 3D renderer and drawers, and all of them read
 * the one rois list that the filter also uses. Each Execute wraps a filter run in BeginFilter and
 * EndFilter so Undo can revert it. DocumentModeChanged swaps the 2D view operation and the 3D ROI
 * overlay as the document switches views. A user close restores the viewer and cancels the edit
 * unless the result is OK, and Uninitialize releases the raw height buffers and ends the session.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MiraTo.D2Model.Roi;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.ControlOperation;
using MiraTo.M3DApp.Common.Roi;
using MiraTo.M3DUI;
using MiraTo.M3DUI.Edit.OptoComb;
using System.Drawing;
using System.Drawing.Drawing2D;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.M3DUI.Resources;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp.Edit.OptoCombCurvedSurfaceCorrection
{
	/// <summary>
	/// 曲面補正コントローラクラス
	/// </summary>
	internal class OptoCombCurvedSurfaceCorrectionController : IDocumentOperationEditController, IEditController
	{
		// 編集筋のRoi描画設定
		private static readonly RoiDrawingSettings EditingRoiDrawingSettings;
		// 選択中のRoi描画設定
		private static readonly RoiDrawingSettings SelectedRoiDrawingSettings;
		// Roi描画設定
		private static readonly RoiDrawingSettings RoiDrawingSettings;
		/// <summary>
		/// Supplied through SetSetting, which must run before Initialize because Initialize reads
		/// Order from it; each Execute writes the form's Order back into this shared object.
		/// </summary>
		private OptoCombCurvedSurfaceCorrectionSettings settings;
		// フォーム
		private OptoCombCurvedSurfaceCorrectionForm form;
		/// <summary>
		/// Edit session wrapper created in Initialize; the document, its views and filter undo are
		/// all reached through it in this class.
		/// </summary>
		private MultipleEditHelper dataEditController;

		// D2ビューレンダラ
		private D2ViewerControlRenderer d2Renderer;
		// D3ビューレンダラ
		private RoiD3ViewerControlRenderer d3Renderer;
		// Roi選択レンダラ
		private D2MultipleRoiOperation d2Operation;
		// 編集前のビューコントロールのオペレーション
		private ID2ViewerControlOperation oldD2Operation;
		// D3ビュー領域表示用のRoiドクロー
		private D3RoiDrawer d3RoiDrawer;
		// RoiテクスチャプラグインRoi
		private RoiTexturePlugin d3RoiTexturePlugin;


		/// <summary>
		/// All three styles are dashed and 1 pixel wide. The ROI being drawn has a transparent fill
		/// and a black outline. The selected ROI has a black fill at alpha 128 and a red outline.
		/// Other ROIs have the same fill with a white outline, and form_Load also uses that fill
		/// colour for the 3D texture.
		/// </summary>
		static OptoCombCurvedSurfaceCorrectionController()
		{
			// 編集中
			EditingRoiDrawingSettings = new RoiDrawingSettings();
			EditingRoiDrawingSettings.BackColor = Color.Transparent;
			EditingRoiDrawingSettings.Color = Color.Black;
			EditingRoiDrawingSettings.Width = 1.0f;
			EditingRoiDrawingSettings.DashStyle = DashStyle.Dash;

			// 選択中
			SelectedRoiDrawingSettings = new RoiDrawingSettings();
			SelectedRoiDrawingSettings.BackColor = Color.FromArgb(128, 0, 0, 0);
			SelectedRoiDrawingSettings.Color = Color.Red;
			SelectedRoiDrawingSettings.Width = 1.0f;
			SelectedRoiDrawingSettings.DashStyle = DashStyle.Dash;

			// 地
			RoiDrawingSettings = new RoiDrawingSettings();
			RoiDrawingSettings.BackColor = Color.FromArgb(128, 0, 0, 0);
			RoiDrawingSettings.Color = Color.White;
			RoiDrawingSettings.Width = 1.0f;
			RoiDrawingSettings.DashStyle = DashStyle.Dash;
		}


		/// <summary>
		/// Passed by reference to the 2D ROI operation in form_Load, copied into the 3D plugin and
		/// drawer on a switch to 3D, and handed to the filter on Execute; when it is empty the
		/// filter fits the whole image.
		/// </summary>
		private List<IRoi> rois = new List<IRoi>();


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public OptoCombCurvedSurfaceCorrectionController()
		{
		}


		#region IDocumentOperationEditController メンバ

		/// <summary>
		/// ドキュメントの凍結が必要か?
		/// </summary>
		public bool IsNeedFreezeDocument
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// モードレスダイアログ?
		/// </summary>
		public bool ModelessDialog
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// 起動するモード
		/// </summary>
		public D3DocumentFormMode? StartupMode
		{
			get
			{
				return D3DocumentFormMode.ShowD3;
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		/// <param name="_form">"フォーム"</param>
		/// <param name="dataEditController">"実際のデータ編集を行うクラス"</param>
		/// <returns>"成功?"</returns>
		public bool Initialize(Form _form, DataEditController dataEditController)
		{
			// Throws ArgumentException for a form of another type. Throws
			// InvalidOperationException on a second call, because form is cleared only by
			// Uninitialize.
			if (!(_form is OptoCombCurvedSurfaceCorrectionForm) )
			{
				throw new ArgumentException();
			}
			if (this.form != null)
			{
				throw new InvalidOperationException();
			}
			this.dataEditController = new MultipleEditHelper(dataEditController);
			// The checker's AllocMemory reloads the raw height buffer and turns any exception into
			// false. If BeginEdit fails, Initialize returns false with no handler attached and
			// form still null.
			if (!this.dataEditController.BeginEdit(new MemorySizeChecker(this.AllocMemory), false, true, false))
			{
				return false;
			}

			this.form = _form as OptoCombCurvedSurfaceCorrectionForm;

			form.ExecuteCommand.Execute += ExecuteCommand_Execute;
			form.UndoCommand.Execute += UndoCommand_Execute;
			form.OKCommand.Execute += OKCommand_Execute;
			form.CancelCommand.Execute += CancelCommand_Execute;
			this.form.FormClosing += form_FormClosing;
			this.form.Load += form_Load;
			form.RoiCommand.Execute += RoiCommand_Execute;
			form.RemoveArea.Execute += RemoveArea_Execute;
			form.RemoveAllArea.Execute += RemoveAllArea_Execute;
			// Throws NullReferenceException if SetSetting was not called first.
			form.Order.Value = settings.Order;

			return true;
		}

		/// <summary>
		/// 終了処理
		/// </summary>
		public void Uninitialize()
		{
			// データの終了処理
			if (this.dataEditController != null)
			{
				// Frees the raw buffers of both the current height data and the backup before the
				// session ends; the current height data is assumed to be BinFormatHeightData.
				D3MeasurementDocument doc = this.dataEditController.Document;
				(doc.Data.ModelData.HeightData as BinFormatHeightData).ReleaseRawData();
				BinFormatHeightData backup = doc.GetBackupHeightData() as BinFormatHeightData;
				if (backup != null)
				{
					backup.ReleaseRawData();
				}

				this.dataEditController.EndEdit();
			}
			// Detaches the same nine handlers that Initialize attached and drops the form
			// reference, which lets Initialize run again.
			if (this.form != null)
			{
				form.ExecuteCommand.Execute -= ExecuteCommand_Execute;
				form.UndoCommand.Execute -= UndoCommand_Execute;
				form.OKCommand.Execute -= OKCommand_Execute;
				form.CancelCommand.Execute -= CancelCommand_Execute;
				this.form.FormClosing -= form_FormClosing;
				this.form.Load -= form_Load;
				form.RoiCommand.Execute -= RoiCommand_Execute;
				form.RemoveArea.Execute -= RemoveArea_Execute;
				form.RemoveAllArea.Execute -= RemoveAllArea_Execute;
				this.form = null;
			}
		}
		/// <summary>
		/// ドキュメントのモード変更時の処理
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">空引数</param>
		public void DocumentModeChanged(object sender, EventArgs e)
		{
			// Command enabling follows the new mode first. In 2D, the viewer's current operation
			// is saved and replaced by the ROI operation, and the 3D overlay is detached.
			this.UpdateFormControlEnable();

			// ビューコントロールのオペレーションをすげ変える
			if (this.dataEditController.DocForm.Mode.IsShowD2())
			{
				// D2
				this.oldD2Operation = this.dataEditController.DocForm.D2ViewerControl.Operation;
				this.dataEditController.DocForm.D2ViewerControl.SetOperation(this.d2Operation);

				this.dataEditController.DocForm.D3ViewerControl.Renderer.FrontModels.Remove(this.d3RoiDrawer);
				this.dataEditController.DocForm.D3ViewerControl.Renderer.SetTexturePlugin(null);
			}
			else
			{
				// In 3D, the saved operation goes back on the 2D viewer, and the texture plugin
				// and drawer are re-attached and refilled, so ROIs drawn in 2D appear on the
				// surface.
				this.dataEditController.DocForm.D2ViewerControl.SetOperation(this.oldD2Operation);

				this.d3RoiTexturePlugin.ImageSize = this.dataEditController.Document.Data.ModelData.ImageSize;
				this.dataEditController.DocForm.D3ViewerControl.Renderer.FrontModels.Add(this.d3RoiDrawer);
				this.dataEditController.DocForm.D3ViewerControl.Renderer.SetTexturePlugin(this.d3RoiTexturePlugin);
				// Each is cleared before AddRange, so it holds exactly the current rois and not
				// those from an earlier switch.
				this.d3RoiTexturePlugin.Clear();
				this.d3RoiTexturePlugin.AddRange(this.rois);
				this.d3RoiDrawer.Clear();
				this.d3RoiDrawer.AddRange(this.rois);
				this.d3Renderer.Render();
			}
		}

		#endregion

		/// <summary>
		/// パラメータ設定
		/// </summary>
		/// <param name="setting">曲面補正フォームの設定</param>
		public void SetSetting(OptoCombCurvedSurfaceCorrectionSettings setting)
		{
			this.settings = setting;
		}

		/// <summary>
		/// Used through MemorySizeChecker; it reloads the raw buffer of the document's current
		/// height data.
		/// </summary>
		private void AllocMemory()
		{
			BinFormatHeightData heightData = this.dataEditController.Document.Data.ModelData.HeightData as BinFormatHeightData;
			heightData.RestoreRawData();
		}

		private void RoiCommand_Execute(object sender, EventArgs e)
		{
			this.d2Operation.RoiType = this.form.RoiCommand.SelectedValue;
		}

		/// <summary>
		/// Like RoiCommand_Execute, these need d2Operation, which form_Load creates;
		/// UpdateFormControlEnable enables their commands only in 2D mode.
		/// </summary>
		private void RemoveAllArea_Execute(object sender, EventArgs e)
		{
			this.d2Operation.ClearRoi();
		}

		private void RemoveArea_Execute(object sender, EventArgs e)
		{
			this.d2Operation.RemoveSelectedRoi();
		}

		/// <summary>
		/// 実行コマンドの実行時の処理
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">空引数</param>
		private void ExecuteCommand_Execute(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// The spin value is stored before the run, so the chosen order stays in the
				// settings even when the filter fails.
				settings.Order = (int)form.Order.Value;


				// Opens an undoable step. EndFilter closes it on success and CancelFilter on a
				// failed result.
				this.dataEditController.BeginFilter();

				D3MeasurementDocument doc = this.dataEditController.Document;

				OptoCombCurvedSurfaceCorrectionFilter filter = new OptoCombCurvedSurfaceCorrectionFilter();
				// The filter changes the height data in place, with rois as the fitting mask and
				// Order as the surface order.
				if (!filter.Do(doc.Data.ModelData.HeightData as BinFormatHeightData, doc.Data.FormatDependentData as BinFormatDependentData,
					this.rois, settings.Order))
				{
					//フィルタ処理に失敗しました。
					M3DMessageBox.Show(MessageResource.FilterFailed, MessageResource.Error);
					this.dataEditController.CancelFilter();
					return;
				}

				EditingTypeOptoCombCurvedSurfaceCorrection editingType = new EditingTypeOptoCombCurvedSurfaceCorrection();
				Calibration calibration = null;

				BinFormatHeightData height = doc.Data.ModelData.HeightData as BinFormatHeightData;

				// The calibration is built from the height data after the fit, because removing
				// the surface changes its minimum value; its heights are micrometres, as for the
				// opto comb filters, since a second run fits the heights of the first.
				calibration = new Calibration(height.DataCalibration, height.DataMinValue, CalibrationUnit.Micrometer);

				// Commits the step with the editing type and the new calibration;
				// UpdateFormControlEnable then reads HasFilterUndoData to set Undo's state.
				this.dataEditController.EndFilter(editingType, calibration, true);

			}
			finally
			{
				// Runs after success, after the failure return and after an exception alike.
				this.UpdateFormControlEnable();

				Cursor.Current = Cursors.Default;

				// Deferred with BeginInvoke, so the owner is activated and the dialog brought
				// forward after this handler has finished.
				this.form.BeginInvoke(new MethodInvoker(
					delegate()
					{
						this.form.Owner.Activate();
						this.form.BringToFront();
					}
					)
				);
			}
		}

		/// <summary>
		/// 戻すコマンドの実行時の処理
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">空引数</param>
		private void UndoCommand_Execute(object sender, EventArgs e)
		{
			// Reverts the last filter step, then refreshes Undo's enabled state from
			// HasFilterUndoData.
			this.dataEditController.UndoFilter(true);
			this.UpdateFormControlEnable();
		}

		/// <summary>
		/// OKコマンドの実行時の処理
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">空引数</param>
		private void OKCommand_Execute(object sender, EventArgs e)
		{
			// OK and Cancel set DialogResult before Close, so form_FormClosing can tell whether to
			// keep the edit.
			this.form.DialogResult = DialogResult.OK;
			this.form.Close();
		}

		/// <summary>
		/// キャンセルコマンドの実行時の処理
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">空引数</param>
		private void CancelCommand_Execute(object sender, EventArgs e)
		{
			this.form.DialogResult = DialogResult.Cancel;
			this.form.Close();
		}

		/// <summary>
		/// フォームを閉じる前に呼び出されるイベントハンドラ
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">イベント内容</param>
		private void form_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close with reason UserClosing restores the viewer and disposes the ROI
			// operation.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				if (this.dataEditController.DocForm.Mode.IsShowD2())
				{
					this.dataEditController.DocForm.D2ViewerControl.SetOperation(this.oldD2Operation);
				}
				else
				{
					this.dataEditController.DocForm.D3ViewerControl.Renderer.FrontModels.Remove(this.d3RoiDrawer);
					this.dataEditController.DocForm.D3ViewerControl.Renderer.SetTexturePlugin(null);
				}

				this.d2Operation.Dispose();
				this.d2Operation = null;

				// Any result but OK cancels the whole edit session. This includes closing by the
				// window's own close button, where DialogResult is not OK.
				if (this.form.DialogResult != DialogResult.OK)
				{
					this.dataEditController.CancelEdit();
				}
			}
		}

		/// <summary>
		/// フォームロード時に呼ばれるハンドラ
		/// </summary>
		/// <param name="sender">イベント発信者</param>
		/// <param name="e">空引数</param>
		private void form_Load(object sender, EventArgs e)
		{
			// These objects are built at load, and not in Initialize. The 2D operation is given
			// the rois list itself, so ROIs drawn in it are the ones the filter fits.
			this.d3RoiTexturePlugin = new RoiTexturePlugin();
			this.d3RoiTexturePlugin.DefaultDrawingColor = OptoCombCurvedSurfaceCorrectionController.RoiDrawingSettings.BackColor;
			this.d3Renderer = new RoiD3ViewerControlRenderer(this.dataEditController.DocForm.D3ViewerControl, this.d3RoiTexturePlugin);
			this.d3RoiDrawer = new D3RoiDrawer(this.dataEditController.DocForm.D3ViewerControl.Renderer, this.dataEditController.Document.Data);
			this.d3RoiDrawer.DefaultDrawingSettings = OptoCombCurvedSurfaceCorrectionController.RoiDrawingSettings;
			this.d2Renderer = new D2ViewerControlRenderer(this.dataEditController.DocForm.D2ViewerControl);
			this.d2Operation = new D2MultipleRoiOperation(this.dataEditController.DocForm.D2ViewerControl, this.d2Renderer, this.rois);
			this.d2Operation.EditingRoiDrawingSettings = OptoCombCurvedSurfaceCorrectionController.EditingRoiDrawingSettings;
			this.d2Operation.SelectedRoiDrawingSettings = OptoCombCurvedSurfaceCorrectionController.SelectedRoiDrawingSettings;
			this.d2Operation.RoiDrawingSettings = OptoCombCurvedSurfaceCorrectionController.RoiDrawingSettings;

			// ビューコントロールのオペレーションをすげ変える
			if (this.dataEditController.DocForm.Mode.IsShowD2())
			{
				// D2
				this.oldD2Operation = this.dataEditController.DocForm.D2ViewerControl.Operation;
				this.dataEditController.DocForm.D2ViewerControl.SetOperation(this.d2Operation);
			}
			else
			{
				// In 3D there is no replaced operation to remember; a later switch to 2D records
				// one.
				this.oldD2Operation = null;

				this.d3RoiTexturePlugin.ImageSize = this.dataEditController.Document.Data.ModelData.ImageSize;
				this.dataEditController.DocForm.D3ViewerControl.Renderer.FrontModels.Add(this.d3RoiDrawer);
				this.dataEditController.DocForm.D3ViewerControl.Renderer.SetTexturePlugin(this.d3RoiTexturePlugin);
			}
		}

		/// <summary>
		/// Undo follows HasFilterUndoData, and the ROI shape and removal commands are enabled only
		/// in 2D mode, where the ROI operation is installed.
		/// </summary>
		private void UpdateFormControlEnable()
		{
			this.form.UndoCommand.Enabled = this.dataEditController.HasFilterUndoData;

			if (this.dataEditController.DocForm.Mode.IsShowD2())
			{
				this.form.RoiCommand.Enabled = true;
				this.form.RemoveAllArea.Enabled = true;
				this.form.RemoveArea.Enabled = true;
			}
			else
			{
				this.form.RoiCommand.Enabled = false;
				this.form.RemoveAllArea.Enabled = false;
				this.form.RemoveArea.Enabled = false;
			}
		}

		/// <summary>
		/// Adapts the AllocMemory delegate to IMemorySizeChecker. Any exception from the delegate
		/// becomes a false result, and FreeMemory does nothing.
		/// </summary>
		private class MemorySizeChecker : IMemorySizeChecker
		{
			private Action allocMemory;

			public MemorySizeChecker(Action allocMemory)
			{
				this.allocMemory = allocMemory;
			}

			#region IMemorySizeChecker メンバ

			public bool AllocMemory()
			{
				try
				{
					this.allocMemory();
				}
				catch
				{
					return false;
				}
				return true;
			}
			public void FreeMemory()
			{
			}

			#endregion

			public delegate void Action();
		}
	}
}
