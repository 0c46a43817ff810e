/*
 * Drives the level-correction (tilt) dialog for one measurement document, working on an editing
 * copy of its data while the user picks three base points and previews the result. Call SetSetting
 * first, then Initialize, which backs up the document state, builds the editing data, places
 * initial points scaled from stored image coordinates and wires the dialog commands to the 2D
 * operation. Preview runs the flatten step on the editing copy only. Uninitialize either writes
 * the chosen points back to the settings and runs the correction on the document itself (OK), or
 * discards the edit (anything else). It then releases the editing objects so the controller can be
 * initialized again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.Utility;
using MiraTo.M3DApp.Common.Utility;
using MiraTo.M3DApp.D3View;
using MiraTo.M3DUI;
using MiraTo.M3DUI.CommandComponents;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI.Edit;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
	public class LevelCorrectionSampleDataController : ILevelCorrectionController
	{
		/// <summary>
		/// Number of base points needed before Preview and OK are enabled.
		/// </summary>
		const int MaxPointCount = 3;

		bool modelessDialog = false;

		IPreviewFormFactory previewFormFactory;
		Form form;
		ILevelCorrectionForm myForm;
		DataEditController dataEditController;
		LevelCorrectionSetting settings;
		MiraTo.M3DApp.Common.MeasurementResult.MeasurementResultLabelSetting labelSettings;
		LevelCorrectionCommandController commandController;

        /// <summary>
        /// Document state captured in Initialize; the preview and the OK path calculate from these,
        /// not from the editing copy.
        /// </summary>
        D3ViewerData originalData;
		Calibration originalXYCalib;
		Calibration originalGCalib;
		/// <summary>
		/// True when every existing height lies inside the document's Z clipping range; Preview
		/// then widens the clip range if corrected heights fall outside it.
		/// </summary>
		bool originalHeightRangeFull = false;
		/// <summary>
		/// Whether the document already had each backup before editing began; on OK, backups not
		/// present then are cleared again in the non-XYZ case.
		/// </summary>
		bool hasTextureBackup = false;
		bool hasBrightnessDataBackup = false;
		bool hasMaskDataBackup = false;

		/// <summary>
		/// Editing copy shown in the 2D view; its image size can differ from the original, so
		/// points are scaled between the two.
		/// </summary>
		D3ViewerData edittingData;
		LevelCorrectionSampleDataOperation operation;
		/// <summary>
		/// Z display ratio factor of the original data, reused so the preview's Z ratio matches the
		/// source view.
		/// </summary>
		double srcRatioZFactor;

		/// <summary>
		/// Stored setting points in original-image coordinates, clamped into the image, or null
		/// when any stored coordinate was negative.
		/// </summary>
		Point[] orgInitPoints;
		/// <summary>
		/// The same points scaled to editing-image coordinates, kept so unchanged points can be
		/// mapped back exactly.
		/// </summary>
		Point[] editInitPoints;

		public LevelCorrectionSampleDataController( IPreviewFormFactory previewFormFactory )
		{
			this.previewFormFactory = previewFormFactory;
			modelessDialog = false;
		}
		#region [ IDisposable実装 ]

		/// <summary>
		/// Disposes the editing data and operation owned by this controller; originalData is the
		/// document's own data, so only the reference is dropped.
		/// </summary>
		public void Dispose()
		{
			originalData = null;

			if( edittingData != null )
			{
				edittingData.Dispose();
				edittingData = null;
			}
			if( operation != null )
			{
				operation.Dispose();
				operation = null;
			}
		}

		#endregion

		#region [ IEditController実装 ]

		public bool IsNeedFreezeDocument
		{
			get
			{
				return false;
			}
		}

		public bool ModelessDialog
		{
			get
			{
				return modelessDialog;
			}
			set
			{
				modelessDialog = value;
			}
		}

        #endregion

        #region [ ILevelCorrectionController実装 ]

        /// <summary>
        /// 計測結果反映設定を反映させる。
        /// </summary>
        /// <param name="setting">傾斜補正設定</param>
        /// <param name="labelSetting">計測結果の反映設定</param>
        public void SetSetting( LevelCorrectionSetting setting, MiraTo.M3DApp.Common.MeasurementResult.MeasurementResultLabelSetting labelSetting )
        {
            // Initialize reads these (display method, stored points, preview bounds), so this must
            // be called before it.
            settings = setting;
            labelSettings = labelSetting;
        }

		/// <summary>
		/// Accepts only forms that implement ILevelCorrectionForm; any other form raises
		/// ArgumentException.
		/// </summary>
		public bool Initialize( Form form, DataEditController dataEditController )
		{
			if( form is ILevelCorrectionForm ) return Initialize( (ILevelCorrectionForm)form, dataEditController );

			throw new ArgumentException();
		}

		public void Uninitialize()
		{
			// Does nothing if Initialize never completed its assignments or Uninitialize already
			// ran, because both fields are cleared at the end.
			if( form == null || dataEditController == null ) return;

			// Detaches the mouse operation first so no point edits arrive while the document is
			// being changed.
			myForm.D2ViewerControl.SetOperation( null );
			if( form.DialogResult == DialogResult.OK )
			{
				commandController.SetValueToSettings( settings );

				// Point conversion reads edittingData's image size, so it must happen before the
				// editing data is disposed below.
				Point[] editPt = operation.Points;
				Point[] orgPt = EditingPointToOriginal( editPt );
				settings.Point1 = orgPt[0];
				settings.Point2 = orgPt[1];
				settings.Point3 = orgPt[2];

				if( edittingData != null )
				{
					edittingData.Dispose();
					edittingData = null;
				}
				if( operation != null )
				{
					operation.Dispose();
					operation = null;
				}
				// In the non-XYZ case, backups of texture, brightness and mask that did not exist
				// before Initialize are dropped, leaving those backups as they were.
				D3MeasurementDocument doc = dataEditController.Document;
				IDocumentForm docForm = dataEditController.DocForm;
				if( doc.HasBackupHeightData )
				{
					if( !settings.LevelCorrectionXyz )
					{
						if( !this.hasTextureBackup && doc.HasBackupTextureData ) doc.ClearBackupTexture();
						if( !this.hasBrightnessDataBackup && doc.HasBackupBrightnessData ) doc.ClearBackupBrightnessData();
						if( !this.hasMaskDataBackup && doc.HasBackupMaskData ) doc.ClearBackupMaskData();
					}
				}

				// A wait cursor is shown and the parent form is repainted before the correction,
				// which can take a while on the full-size data.
				Cursor prevCursor = Cursor.Current;
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					Form parentForm = null;
					Form docAsForm = docForm.AsForm;
					if( docAsForm.IsMdiChild ) parentForm = docAsForm.MdiParent;
					else parentForm = docAsForm.Owner;
					if( parentForm != null ) parentForm.Update();

					// Whole-area mode fits the plane to all heights; otherwise the three stored
					// points and peek size define the base area.
					LevelCorrectionExecutor exec;
					if( settings.BaseAreaMethod == LevelCorrectionBaseAreaMethod.WholeArea )
						exec = new LevelCorrectionExecutor( doc.Data, doc.Calibration, doc.GCalibration, settings.LevelCorrectionXyz );
					else
						exec = new LevelCorrectionExecutor( doc.Data, doc.Calibration, doc.GCalibration, settings.PeekSize, settings.Point1, settings.Point2, settings.Point3, settings.LevelCorrectionXyz );

					// When the executor reports it cannot run, the document is left unchanged, but
					// the finally block still ends the height edit.
					if( exec.IsExecutable() )
					{
						dataEditController.BackupHeightData();
						dataEditController.StoreD3ViewStatus();

						// Rendering and model updates are suspended so the view does not redraw
						// between the height change and the calibration change.
						docForm.D3ViewerControl.SuspendRender();
                        doc.Data.ModelData.BeginUpdate();
                        try
						{
							int gc;
							Calibration edittedCalib;
							exec.Execute( out gc, out edittedCalib );

							// When the executor returns a new height calibration, its intercept is
							// replaced by gc if a base height is wanted; otherwise only the base
							// height is applied.
							if( edittedCalib != null )
							{
								if( settings.IsBaseHeightSet )
								{
									edittedCalib = new Calibration( edittedCalib.Slope, edittedCalib.Unit, gc );
								}
								doc.SetGCalibration( edittedCalib );
							}
							else if( settings.IsBaseHeightSet )
							{
								doc.SetBaseHeight( gc );
							}

							// XYZ correction edits height, texture and brightness (when present)
							// and mask together; the plain correction edits height only.
							if( settings.LevelCorrectionXyz )
							{
								EditingTypeLevelCorrection set = new EditingTypeLevelCorrection(
									true,
									doc.Data.ModelData.DibTexture != null,
									doc.Data.ModelData.DibBrightness != null,
									true );
								doc.EditData( set );
							}
							else
							{
								doc.EditData( new EditingTypeLevelCorrection( true, false, false, false ) );
							}

                            // Resetting and reassigning the same resolution index rebuilds the 3D
                            // view resolution after the height change while keeping zoom position
                            // and magnification.
                            doc.Data.ApplicationData.BeginUpdate();
                            try
							{
								// 拡大表示位置,拡大倍率を回復する.
								ResolutionIndex resIndex = doc.D3Resolution;
								doc.ResetD3ViewResolution();
								doc.D3Resolution = resIndex;
							}
							finally
							{
                                doc.Data.ApplicationData.EndUpdateNoEvent();
                            }
						}
						finally 
						{
                            doc.Data.ModelData.HeightData.EndUpdate();
                            doc.Data.ModelData.EndUpdate();
						}

						// XYZ correction can move the data in space, so the 3D view is adjusted
						// using the status stored just before the edit.
						if( settings.LevelCorrectionXyz ) dataEditController.Adjust3DViewAfterEditHeight( dataEditController.MemoryD3ViewStatus );
					}
				}
				finally
				{
					// true keeps the height edit started in Initialize.
					dataEditController.Document.EndEditHeightData( true );
					docForm.D3ViewerControl.ResumeRender();
					Cursor.Current = prevCursor;
				}
			}
			else
			{
				// Cancel or any non-OK result discards the editing copy and ends the height edit
				// with false, leaving the document data as it was.
				if( edittingData != null )
				{
					edittingData.Dispose();
					edittingData = null;
				}
				if( operation != null )
				{
					operation.Dispose();
					operation = null;
				}
				dataEditController.Document.EndEditHeightData( false );
			}
			// Detaches the OK, Cancel, Preview and display-method handlers attached in Initialize.
			LevelCorrectionCommandSet cmdSet = myForm.CommandSet;
			cmdSet.OKCommand.Execute -= new EventHandler( OKCommand_Execute );
			cmdSet.CancelCommand.Execute -= new EventHandler( CancelCommand_Execute );
			cmdSet.PreviewCommand.Execute -= new EventHandler( PreviewCommand_Execute );
			if( cmdSet.DisplayMethodCommand != null ) cmdSet.DisplayMethodCommand.Execute -= new EventHandler( DisplayMethodCommand_Execute );
            if( commandController != null )
            {
                commandController.Dispose();
                commandController = null;
            }

			// Clearing form here lets a later Initialize pass its already-initialized check.
			originalData = null;
			dataEditController = null;
			form = null;
			myForm = null;
		}
		#endregion

		#region [ 自作メソッド ]

		#region public メソッド

		#region テスト用メソッド

		/// <summary>
		/// Returns false when memory for the edit cannot be reserved; throws
		/// InvalidOperationException if the controller is already initialized.
		/// </summary>
		public bool Initialize( ILevelCorrectionForm form, DataEditController dataEditController )
		{
			if( this.form != null ) throw new InvalidOperationException();

			this.form = (Form)form;
			this.myForm = form;
			this.dataEditController = dataEditController;

            D3MeasurementDocument doc = this.dataEditController.Document;
			originalData = doc.Data;
			originalGCalib = doc.GCalibration;
			originalXYCalib = doc.Calibration;
			// Starts a height edit on the document; Uninitialize ends it with true on OK and false
			// otherwise.
			doc.BeginEditHeightData();

			IMemorySizeChecker memChecker = this.CreateMemorySizeChecker();

			// Backup flags are read before BeginEdit, so they record the state from before this
			// edit.
			this.hasTextureBackup = doc.HasBackupTextureData;
			this.hasBrightnessDataBackup = doc.HasBackupBrightnessData;
			this.hasMaskDataBackup = doc.HasBackupMaskData;

			// BeginEdit runs the memory checker, whose AllocMemory callback may already create
			// edittingData; the next step creates it only if still null.
			if( !EdittingUtility.BeginEdit( doc, originalData.ModelData.DibTexture != null, originalData.ModelData.DibBrightness != null, true, memChecker ) ) return false;

			LevelCorrectionCommandSet cmdSet = myForm.CommandSet;

			if( edittingData == null ) edittingData = EdittingUtility.CreateEdittingData( originalData );
			D3ViewerApplicationData edtApp = edittingData.ApplicationData;
			D3ViewerApplicationData orgApp = doc.Data.ApplicationData;

			// 編集画像のクリッピング範囲の設定
			D3ViewerClippingData myCData = orgApp.ClippingData;
			int min, max;
			D3ViewerUtility.GetExistHeight( originalData, out min, out max );
			// Example: existing heights 100..900 with clip range 0..1000 gives true; heights
			// 100..1200 give false.
			this.originalHeightRangeFull =
				( min >= myCData.MinZ ) && ( max <= myCData.MaxZ );
			// The editing copy takes on the document's Z clipping only when its on/off state
			// differs from the document's.
			if( myCData.ClipZ != edtApp.ClippingData.ClipZ )
			{
				if( myCData.ClipZ ) edtApp.ClippingData.SetZClipping( myCData.MinZ, myCData.MaxZ );
				else edtApp.ClippingData.ClipZ = false;
			}

			// 表示方法をコマンドパラメータの設定値にする.
			// ただし、設定値に対応していなかった場合は2Dにする
			if( settings.DisplayMethod != null )
			{
				// A stored display method the editing data cannot show falls back to Surface.
				if( edtApp.IsValidD3DispMode( settings.DisplayMethod.Value ) )
				{
					edtApp.D3DispMode = settings.DisplayMethod.Value;
				}
				else
				{
					edtApp.D3DispMode = DisplayMethods.Surface;
				}
			}
			else
			{
				// With no stored display method, the document's current mode is used.
				edtApp.D3DispMode = orgApp.D3DispMode;
			}
			edtApp.PseudoColor = orgApp.PseudoColor;
			edtApp.TextureSurfaceBlendRatio = orgApp.TextureSurfaceBlendRatio;

			this.srcRatioZFactor = D3ViewController.CalcRatioZFactor( originalData, originalData.ApplicationData.D3RatioZ );

			// 基準領域設定座標（サンプルデータベースでの座標値）を初期表示時の拡大率倍率で画像スケールに換算する
			this.orgInitPoints = null;
			this.editInitPoints = null;
			// Any negative coordinate marks the stored points as unset, so no initial points are
			// placed and the user must pick all three.
			if( settings.Point1.X >= 0 && settings.Point1.Y >= 0 &&
				settings.Point2.X >= 0 && settings.Point2.Y >= 0 &&
				settings.Point3.X >= 0 && settings.Point3.Y >= 0 )
			{
				// Example: original 1000 wide, editing 500 wide gives xScale 0.5; a stored X of
				// 1200 is clamped to 999 and shown at X 499.
				Size orgSize = originalData.ModelData.ImageSize;
				Size edtSize = edittingData.ModelData.ImageSize;
				double xScale = (double)edtSize.Width / (double)orgSize.Width;
				double yScale = (double)edtSize.Height / (double)orgSize.Height;
				this.orgInitPoints = new Point[] { settings.Point1, settings.Point2, settings.Point3 };
				this.editInitPoints = new Point[orgInitPoints.Length];
				for( int i = 0; i < orgInitPoints.Length; i++ )
				{
					orgInitPoints[i].X = Math.Min( Math.Max( orgInitPoints[i].X, 0 ), originalData.ModelData.ImageWidth - 1 );
					orgInitPoints[i].Y = Math.Min( Math.Max( orgInitPoints[i].Y, 0 ), originalData.ModelData.ImageHeight - 1 );
					editInitPoints[i] = new Point( (int)( orgInitPoints[i].X * xScale ), (int)( orgInitPoints[i].Y * yScale ) );
				}
			}

			// The operation gets the editing/original width ratio and the original height
			// calibration, and starts from the scaled stored points, if any.
			commandController = new LevelCorrectionCommandController( cmdSet, settings );
			operation = new LevelCorrectionSampleDataOperation( myForm.D2ViewerControl, (double)edittingData.ModelData.ImageWidth / (double)originalData.ModelData.ImageWidth );
            operation.GCalibration = originalGCalib;
            operation.SetInitValue( commandController.PeekSize, editInitPoints );

			myForm.D2ViewerControl.InnerControl.DisplayD3Image = true;
			myForm.D2ViewerControl.InnerControl.SetData( this.edittingData );

            myForm.D2ViewerControl.SetOperation( operation );

			// Preview and OK start enabled only when three initial points were placed.
			cmdSet.OKCommand.Enabled = operation.PointCount == 3;
			cmdSet.PreviewCommand.Enabled = cmdSet.OKCommand.Enabled;

			// Command handlers connect dialog buttons to preview, reset, peek size and closing the
			// form.
			cmdSet.PeekSizeCommand.Execute += new EventHandler( PeekSizeCommand_Execute );
			cmdSet.PreviewCommand.Execute += new EventHandler( PreviewCommand_Execute );
			cmdSet.ResetCommand.Execute += new EventHandler( ResetCommand_Execute );
			cmdSet.OKCommand.Execute += new EventHandler( OKCommand_Execute );
			cmdSet.CancelCommand.Execute += new EventHandler( CancelCommand_Execute );

			// Each added point re-checks whether enough points exist to enable Preview and OK.
			operation.AddedPoint += new EventHandler( operation_AddedPoint );

			SelectedCommandComponent<DisplayMethods> ddl = cmdSet.DisplayMethodCommand;
			if( ddl != null )
			{
				ddl.SelectedValue = edittingData.ApplicationData.D3DispMode;
				ddl.Execute += new EventHandler( DisplayMethodCommand_Execute );
			}

			((Control)myForm.D2ViewerControl).Select();

			return true;
		}

		#endregion

		/// <summary>
		/// 画像データが 2 倍になることに対するメモリのチェックを行うオブジェクトを作成する
		/// </summary>
		private IMemorySizeChecker CreateMemorySizeChecker()
		{
			// Memory is sized for the original image, with texture counted when either texture or
			// brightness exists.
			int width = originalData.ModelData.ImageWidth;
			int height = originalData.ModelData.ImageHeight;
			bool hasTexture = originalData.ModelData.DibTexture != null || originalData.ModelData.DibBrightness != null;
			bool hasMaskData = originalData.ModelData.MaskData != null;
			IMemorySizeChecker memChecker = FlattenBackgroundXyz.GetMemorySize( width, height, hasTexture, hasMaskData );

			// The returned checker reserves the core memory first and then creates the editing
			// data.
			return new MemorySizeChecker( this.AllocMemory, memChecker );
		}

		/// <summary>
		/// Creates the editing copy once; if it has no mask, an all-true mask of the editing size
		/// is added.
		/// </summary>
		private void AllocMemory()
		{
			if( this.edittingData == null )
			{
				this.edittingData = EdittingUtility.CreateEdittingData( this.originalData );

				if( edittingData.ModelData.MaskData == null )
				{
					MaskData mask = new MaskData( edittingData.ModelData.ImageWidth, edittingData.ModelData.ImageHeight, true );
					edittingData.ModelData.MaskData = mask;
				}
			}
		}

		/// <summary>
		/// 編集画像座標からサンプルデータ座標に換算する
		/// 編集画像の初期表示拡大率との違いを補正するため「サンプルデータ座標で指定した点を編集画像で表示したもの」と等しいかどうかを
		/// 判定する。
		/// 等しいと判定される編集画像座標だった場合はその編集画像座標で指定された初期表示拡大率の倍率が既存のサンプルデータ座標と
		/// 等しくなるサンプルデータ座標を生成して返す
		/// 等しくないと判定される編集画像座標だった場合はどこかで編集が行われているという判定を行い、
		/// その編集画像座標を初期表示拡大率の倍率から寸分の狂いもなくサンプルデータ座標に換算して返す
		/// </summary>
		/// <param name="_editPt">編集画像座標</param>
		/// <returns>サンプルデータ座標</returns>
		private Point[] EditingPointToOriginal( Point[] _editPt )
		{
			// Scales editing-image points back to original-image coordinates, restoring stored
			// values for points the user did not move.
			Size orgSize = originalData.ModelData.ImageSize;
			Size edtSize = edittingData.ModelData.ImageSize;
			double xScale = (double)orgSize.Width / (double)edtSize.Width;
			double yScale = (double)orgSize.Height / (double)edtSize.Height;
			Point[] orgPt = new Point[_editPt.Length];

			// Without stored initial points, every point is scaled; truncation can lose one pixel,
			// e.g. X 166 times 2 gives 332.
			if( this.orgInitPoints == null )
			{
				for( int i = 0; i < orgPt.Length; i++ )
				{
					orgPt[i] = new Point( (int)( _editPt[i].X * xScale ), (int)( _editPt[i].Y * yScale ) );
				}
			}
			else
			{
				// Example: stored X 333 was shown at 166; if the point is still at 166 the exact
				// 333 is returned instead of 332.
				for( int i = 0; i < orgPt.Length; i++ )
				{
					if( this.editInitPoints[i] == _editPt[i] ) orgPt[i] = this.orgInitPoints[i];
					else orgPt[i] = new Point( (int)( _editPt[i].X * xScale ), (int)( _editPt[i].Y * yScale ) );
				}
			}

			return orgPt;
		}

		/// <summary>
		/// Rebuilds the editing copy from the original: resized heights, the original offset, the
		/// mask and the Z clipping.
		/// </summary>
		private void ResetEdittingData()
		{
			edittingData.ModelData.BeginUpdate();
			try
			{
				edittingData.ModelData.HeightData.Dispose();
				edittingData.ModelData.HeightData = new HeightData( D3Utility.Resize( originalData.ModelData.HeightData.DibHeight, edittingData.ModelData.ImageSize ) );
				edittingData.ModelData.Offset = originalData.ModelData.Offset;

				// Without an original mask the editing mask is reset to all-true; otherwise it is
				// replaced by a resized copy of the original mask.
				if( originalData.ModelData.MaskData == null )
					edittingData.ModelData.MaskData.Clear( true );
				else
				{
					edittingData.ModelData.MaskData.Dispose();
					edittingData.ModelData.MaskData = D3Utility.Resize( originalData.ModelData.MaskData, edittingData.ModelData.ImageSize );
				}

				// Editing Z clipping is set to match the original's, calling SetZClipping only
				// when the state or limits differ.
				D3ViewerClippingData myCData = originalData.ApplicationData.ClippingData;
				if( myCData.ClipZ )
				{
					if( !edittingData.ApplicationData.ClippingData.ClipZ ||
						edittingData.ApplicationData.ClippingData.MinZ != myCData.MinZ ||
						edittingData.ApplicationData.ClippingData.MaxZ != myCData.MaxZ )
						edittingData.ApplicationData.ClippingData.SetZClipping( myCData.MinZ, myCData.MaxZ );
				}
				else if( edittingData.ApplicationData.ClippingData.ClipZ ) edittingData.ApplicationData.ClippingData.ClipZ = false;
			}
			finally
			{
				edittingData.ModelData.EndUpdate();
			}
		}

		#endregion

		#region private メソッド

		#region イベントハンドラ

		/// <summary>
		/// Copies the peek size chosen in the dialog into the operation so the base-area markers
		/// use it.
		/// </summary>
		private void PeekSizeCommand_Execute( object sender, EventArgs e )
		{
			operation.PeekSize = commandController.PeekSize;
		}

		/// <summary>
		/// Runs the correction from the original heights into the editing copy and shows the result
		/// in a modal 3D preview.
		/// </summary>
		private void PreviewCommand_Execute( object sender, EventArgs e )
		{
			// The operation is detached while the preview runs and reattached in the finally
			// block.
			myForm.D2ViewerControl.SetOperation( null );

			Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				using( ID3PreviewForm prevForm = previewFormFactory.Create() )
				{
					Point[] orgPt = null;
					// Points are converted only for three-point mode; whole-area mode leaves orgPt
					// null.
					if( commandController.BaseAreaMethod == LevelCorrectionBaseAreaMethod.Points3 ) orgPt = EditingPointToOriginal( operation.Points );

					double edtRatio;
					DisplayMethods edtDispMode;
					// The plain correction keeps the original height scale and only shifts the
					// offset when a base height is wanted.
					if( !commandController.LevelCorrectionXyz )
					{
						int gc = 0;
						try
						{
							HeightData srcHeight = originalData.ModelData.HeightData;
							HeightData dstHeight = edittingData.ModelData.HeightData;
							FlattenBackground exec = null;
							if( orgPt == null ) exec = new FlattenBackground( srcHeight.DibHeight );
							else exec = new FlattenBackground( srcHeight.DibHeight, operation.PeekSize, orgPt[0], orgPt[1], orgPt[2] );

							// If the base area cannot be flattened, the preview is skipped; the
							// finally blocks still run.
							if( !exec.IsAbleFlatten() ) return;

							gc = exec.Correct( dstHeight.DibHeight );
						}
						finally
						{
							edittingData.ModelData.HeightData.EndUpdate();
						}

						// A base height makes gc the new intercept; otherwise the original offset
						// and calibration are restored.
						if( commandController.IsBaseHeightSet )
						{
							Calibration calib = new Calibration( originalGCalib.Slope, originalGCalib.Unit, gc );
							edittingData.ModelData.Offset = calib.Intercept;
							operation.GCalibration = calib;
						}
						else
						{
							edittingData.ModelData.Offset = originalData.ModelData.Offset;
							operation.GCalibration = originalGCalib;
						}
					}
					else
					{
						// XYZ correction also produces a new height calibration, whose slope and
						// intercept are copied into the editing copy.
						Dib srcHeight = originalData.ModelData.HeightData.DibHeight;
						FlattenBackgroundXyz exec = null;
						if (commandController.BaseAreaMethod == LevelCorrectionBaseAreaMethod.WholeArea )
							exec = new FlattenBackgroundXyz( srcHeight, originalXYCalib, originalGCalib );
						else
							exec = new FlattenBackgroundXyz( srcHeight, originalXYCalib, originalGCalib, operation.PeekSize, orgPt[0], orgPt[1], orgPt[2] );

						if (!exec.IsAbleFlatten()) return;

						int gc = 0;
						Calibration edtCalib = null;
						try
						{
							Dib dstHeight = edittingData.ModelData.HeightData.DibHeight;
							exec.Correct( dstHeight, edittingData.ModelData.MaskData, null, null, out gc, out edtCalib );
						}
						finally
						{
							edittingData.ModelData.HeightData.EndUpdate();
						}

						// With a base height, the returned calibration keeps its slope and unit
						// but takes gc as intercept.
						if( commandController.IsBaseHeightSet )
						{
							edtCalib = new Calibration( edtCalib.Slope, edtCalib.Unit, gc );
						}
						edittingData.ModelData.Offset = edtCalib.Intercept;
						edittingData.ModelData.GCalibration = edtCalib.Slope;
						operation.GCalibration = edtCalib;
					}

					// If the original heights fit the clip range but corrected ones do not, the
					// range is widened to the corrected minimum and maximum.
					if( edittingData.ApplicationData.ClippingData.ClipZ && originalHeightRangeFull )
					{
						int min, max;
						D3ViewerUtility.GetExistHeight( edittingData, out min, out max );
						if( min < edittingData.ApplicationData.ClippingData.MinZ || max > edittingData.ApplicationData.ClippingData.MaxZ )
						{
							edittingData.ApplicationData.ClippingData.SetZClipping( min, max );
						}
					}

					// Recomputes the Z ratio from the source factor so the corrected data keeps
					// the original vertical scaling.
					edtRatio = D3ViewController.CalcRatioZ( edittingData, srcRatioZFactor );
					edittingData.ApplicationData.D3RatioZ = edtRatio;

					// The display mode may change for the preview only; the finally block restores
					// it.
					edtDispMode = edittingData.ApplicationData.D3DispMode;
					try
					{
						// 表示方法コマンドが無い場合は平面表示に
						if( myForm.CommandSet.DisplayMethodCommand == null ) edittingData.ApplicationData.D3DispMode = DisplayMethods.Surface;

						prevForm.D3ViewerControl.SetData( edittingData );
						myForm.D2ViewerControl.Render();

						// Stored preview bounds are reused when set, and the closing handler saves
						// the new bounds and detaches the data.
						Form prevAsForm = (Form)prevForm;
						if( !settings.PreviewDialogBounds.Size.IsEmpty )
						{
							prevAsForm.Bounds = settings.PreviewDialogBounds;
							prevAsForm.StartPosition = FormStartPosition.Manual;
						}
						prevAsForm.FormClosing += delegate( object fSender, FormClosingEventArgs fE )
						{
							prevForm.D3ViewerControl.SetData( null );

							settings.PreviewDialogBounds = prevAsForm.Bounds;
						};

						// The preview opens at zoom 1 before being shown modally.
						D3ViewController.Zoom( prevForm.D3ViewerControl, 1d );
						prevAsForm.ShowDialog();
                    }
					finally
					{
						edittingData.ApplicationData.D3DispMode = edtDispMode;
					}
				}
			}
            finally
			{
				// Reattaches the operation even when flattening was not possible.
				myForm.D2ViewerControl.SetOperation( operation );
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns the editing copy and points to their start state and disables Preview and OK
		/// until three points are chosen again.
		/// </summary>
		private void ResetCommand_Execute( object sender, EventArgs e )
		{
			myForm.D2ViewerControl.SetOperation( null );

			Application.DoEvents();
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				ResetEdittingData();

				// Clears all points and restores the original height calibration shown by the
				// operation.
				operation.ResetPoints();
				operation.GCalibration = originalGCalib;

				LevelCorrectionCommandSet cmdSet = myForm.CommandSet;
				cmdSet.PreviewCommand.Enabled = false;
				cmdSet.OKCommand.Enabled = false;

				myForm.D2ViewerControl.Render();
			}
			finally
			{
				myForm.D2ViewerControl.SetOperation( operation );
			}
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog; Uninitialize then checks for OK to apply
		/// the correction.
		/// </summary>
		private void OKCommand_Execute( object sender, EventArgs e )
		{
			form.DialogResult = DialogResult.OK;
		}

		private void CancelCommand_Execute( object sender, EventArgs e )
		{
			form.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Enables Preview and OK once the operation holds at least MaxPointCount points.
		/// </summary>
		private void operation_AddedPoint( object sender, EventArgs e )
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				bool ok = this.operation.PointCount >= MaxPointCount;
				LevelCorrectionCommandSet cmdSet = myForm.CommandSet;
				cmdSet.PreviewCommand.Enabled = ok;
				cmdSet.OKCommand.Enabled = ok;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Applies the display method chosen in the dialog to the editing copy.
		/// </summary>
		private void DisplayMethodCommand_Execute( object sender, EventArgs e )
		{
			DisplayMethods mode = commandController.DisplayMethod.Value;
			// A display mode the edit data cannot show falls back to Surface, the same rule as in
			// Initialize.
			if( !edittingData.ApplicationData.IsValidD3DispMode( mode ) ) mode = DisplayMethods.Surface;
			edittingData.ApplicationData.D3DispMode = mode;
		}

		#endregion

		#endregion
		#region 入れ子クラス等の定義

		/// <summary>
		/// Runs a core memory check first and then a controller callback that creates the editing
		/// data.
		/// </summary>
		private class MemorySizeChecker : IMemorySizeChecker
		{
			public delegate void Action();
			private IMemorySizeChecker coreMemorySize;
			private Action allocMemory;

			/// <summary>
			/// <seealso cref="MemorySizeChecker"/> の新しいインスタンスを生成する.
			/// </summary>
			/// <param name="allocMemory">このクラスが確保するメモリ量を確保する処理</param>
			/// <param name="coreMemorySize">確保に成功した場合にこのクラスが各自で行うメモリ確保及び解放の実装</param>
			public MemorySizeChecker( Action allocMemory, IMemorySizeChecker coreMemorySize )
			{
				this.allocMemory = allocMemory;
				this.coreMemorySize = coreMemorySize;
			}

			#region IMemorySizeChecker メンバ
			
			/// <summary>
			/// Returns false if the core reservation fails or the callback throws.
			/// </summary>
			public bool AllocMemory()
			{
				if( !this.coreMemorySize.AllocMemory() ) return false;

				try { this.allocMemory(); }
				catch { return false; }

				return true;
			}
			
			/// <summary>
			/// Frees only the core reservation.
			/// </summary>
			public void FreeMemory()
			{
				this.coreMemorySize.FreeMemory();
			}
			
			#endregion
		}

		#endregion

		#endregion
	}
}
