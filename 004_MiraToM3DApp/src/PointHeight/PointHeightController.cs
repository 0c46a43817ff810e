/*
 * Runs the point-height measurement mode across a 3D and a 2D viewer. It shows the height under
 * the cursor in a palette, records clicked points as results and lets the user pick a base-height
 * rectangle whose height becomes the zero offset of the document's height calibration. The
 * constructor builds the composite operations, base-height rectangles and result texts once.
 * Initialize attaches them to the viewers that the form's mode shows and subscribes to commands
 * and events, and Uninitialize detaches them, so the two calls go in that order and may repeat
 * before Dispose. The newest point-height result is kept as a one-step undo target for the key
 * operation.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MiraTo.D3Measurement;
using MiraTo.D3Measurement.PointHeight;
using MiraTo.D3Viewer.Core;
using MiraTo.D2Model.Drawing;
using MiraTo.D2Model.Roi;
using MiraTo.M3DUI.PointHeight;
using MiraTo.M3DUI.D3View;
using MiraTo.M3DUI;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementResult;
using MiraTo.M3DApp.Common.ViewerModel;
using MiraTo.M3DApp.Common.ExcelReport;
using MiraTo.M3DApp.Common.Forms;

namespace MiraTo.M3DApp.PointHeight
{
    /// <summary>
    /// Implements the main controller contract, so the host drives it through Initialize,
    /// Uninitialize, ExportToExcel and Dispose.
    /// </summary>
    public class PointHeightController : IMainMeasureController
    {
        protected readonly D3MeasurementDocument document;

        private readonly PointHeightCommandSet commands;
        private readonly IPointHeightControl palette;
        private readonly IMeasurementResultListController resultController;

        protected readonly IDocumentForm documentForm;
        private readonly D3ViewCommandSet d3ViewCommands;
        private readonly FileCommandSet fileCommands;
        protected D3ViewerControlRenderer d3Renderer;
        private ID2ViewerControlRenderer d2Renderer;
        protected readonly ResultCountManager resultCountManager;
        /// <summary>
        /// Pairs the 3D and 2D point-height operations so that calibration, coordinate and cursor
        /// state are set on both at once.
        /// </summary>
        private ComplexedPointHeightOperation operation;
        /// <summary>
        /// Pairs the 3D and 2D base-height picking operations, which replace the measuring
        /// operations only while the set-base-height command is checked.
        /// </summary>
        private ComplexedBaseHeightOperation baseOperation;
        private PointHeightKeyOperation keyOperation;
        protected ApplicationSetting appSetting;
        /// <summary>
        /// Holds the newest point-height result that undo may remove. It is null when there is
        /// nothing to undo, so only one step can be undone.
        /// </summary>
        private PointHeightResult undoTarget;

        /// <summary>
        /// Outlines the picked base area in the 3D view. It stays disabled until a base is picked.
        /// </summary>
        private D3Rectangle d3BaseHeightRect;
        private readonly D2Rectangle d2BaseHeightRect;
        private BaseHeightData baseHeight;
        /// <summary>
        /// Records that a base has been picked, so leaving base-selection mode knows whether to
        /// show the rectangles again.
        /// </summary>
        private bool hasBaseHeight;
        private ComplexedPointHeightMeasurementResultText resultText;
        private ComplexedMeasurementResultTextRenderer resultTextRenderer;
        private bool initialized;
        private D2PointHeightResultDrawer d2ResultDrawer;

        /// <summary>
        /// Offset of result annotations from their points, handed to every point-height and
        /// base-height operation.
        /// </summary>
        protected static readonly Size AnnotationOffset = new Size( 20, -5 );
        protected static readonly Size BaseHeightRectSize = new Size( 10, 10 );

        /// <summary>
        /// Builds all objects that live as long as the controller. Viewer attachment and most event
        /// subscriptions wait for Initialize.
        /// </summary>
        public PointHeightController( D3MeasurementDocument _document, ICommandSet _commands, IDocumentForm _documentForm, IMeasurementResultListController _resultController, ResultCountManager _resultCountManager, IPointHeightControl _palette, ApplicationSetting _appSetting, MeasurementResultTextSet _d3ResultTextSet, MeasurementResultTextSet _d2ResultTextSet )
        {
            document = _document;
            commands = _commands.PointHeightCommands;
            d3ViewCommands = _commands.D3ViewCommands;
            fileCommands = _commands.FileCommands;
            documentForm = _documentForm;
            resultCountManager = _resultCountManager;
            palette = _palette;

            appSetting = _appSetting;

            d3Renderer = new D3ViewerControlRenderer( documentForm.D3ViewerControl );
            d2Renderer = new D2ViewerControlRenderer( documentForm.D2ViewerControl );

            resultController = _resultController;

            document.CalibrationChanged += document_CalibrationChanged;

            var resultLabelSetting = appSetting.MeasurementResultLabel;

            // Both point-height operations come from virtual factory methods, so a derived
            // controller can supply its own operations.
            var d3PointHeightOperation = CreateD3PointHeightOperation( _d3ResultTextSet.Operation );
            var d3BaseHeightOperation = new D3BaseHeightOperation( documentForm.D3ViewerControl, d3Renderer, resultLabelSetting, BaseHeightRectSize, AnnotationOffset );
            var d2PointHeightOperation = CreateD2PointHeightOperation( _d2ResultTextSet.Operation );
            operation = new ComplexedPointHeightOperation( d3PointHeightOperation, d2PointHeightOperation );
            // A cursor move on either view refreshes the palette through UpdateResult.
            operation.CursorMoved += operation_ChangedCursorPointHeight;
            var d2BaseHeightOperation = new D2BaseHeightOperation( documentForm.D2ViewerControl, d2Renderer, resultLabelSetting, BaseHeightRectSize, AnnotationOffset );
            baseOperation = new ComplexedBaseHeightOperation( d3BaseHeightOperation, d2BaseHeightOperation );
            baseOperation.SetBaseHeight += operation_SetBaseHeight;

            keyOperation = new PointHeightKeyOperation();
            keyOperation.DoUndo += Operation_DoUndo;

            // Both base rectangles start disabled and use the result-label background colour. The
            // 2D ROI is only a placeholder until operation_SetBaseHeight replaces its bounds.
            d3BaseHeightRect = new D3Rectangle( documentForm.D3ViewerControl.Renderer, documentForm.D3ViewerControl.D3ViewerData );
            d3BaseHeightRect.Color = appSetting.MeasurementResultLabel.BackColor;
            d3BaseHeightRect.Enabled = false;
            d2BaseHeightRect = new D2Rectangle();
            d2BaseHeightRect.Roi = new RectangleRoi( 0, 0, 10, 10 );
            d2BaseHeightRect.Color = appSetting.MeasurementResultLabel.BackColor;
            d2BaseHeightRect.Enabled = false;
            // The line width follows the application scale and is set again whenever the scale
            // changes.
            SetBaseHeightLineWidth();

            var d3PointHeightResultTextGroup = new PointHeightResultTextGroup<PointHeightResultD3Flag>();
            var d3BaseHeightTextGroup = new BaseHeightTextGroup<BaseHeightD3Flag>();
            var d3PointHeightMeasurementResultText = new PointHeightMeasurementResultText( d3PointHeightResultTextGroup, d3BaseHeightTextGroup, _d3ResultTextSet.Texts, _d3ResultTextSet.Renderer );
            var d2PointHeightResultTextGroup = new PointHeightResultTextGroup<PointHeightResultD2Label>(  );
            var d2BaseHeightTextGroup = new BaseHeightTextGroup<BaseHeightD2Label>();
            var d2PointHeightMeasurementResultText = new PointHeightMeasurementResultText( d2PointHeightResultTextGroup, d2BaseHeightTextGroup, _d2ResultTextSet.Texts, _d2ResultTextSet.Renderer );
            // Combines the 3D flag texts and 2D label texts so that enabling, updating and
            // base-height text apply to both views.
            resultText = new ComplexedPointHeightMeasurementResultText( d3PointHeightMeasurementResultText, d2PointHeightMeasurementResultText );
            resultText.EnableChanged += resultText_EnableChanged;
            resultTextRenderer = new ComplexedMeasurementResultTextRenderer( _d3ResultTextSet.Renderer, _d2ResultTextSet.Renderer );

            // The 2D result drawer starts disabled and is registered both with the 2D model
            // manager and with the document's figure drawers.
            d2ResultDrawer = new D2PointHeightResultDrawer( document.Results );
            d2ResultDrawer.Enabled = false;
            documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add( d2ResultDrawer );

            // Applied once by hand to copy the current drawing settings, then kept current by the
            // subscription that follows.
            appSetting_ChangedHeightMeasurementSetting( null, EventArgs.Empty );
            appSetting.ChangedHeightMeasurementSetting += appSetting_ChangedHeightMeasurementSetting;

            document.MeasurementResultFigureDrawers.Add( d2ResultDrawer );
        }

        /// <summary>
        /// Releases what the constructor and Initialize attached. The operations and the 3D
        /// rectangle are disposed and set to null, so later calls that use them will fail.
        /// </summary>
        public void Dispose()
        {
            M3DApplicationScale.Changed -= AutoFontSize_Changed;
            documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove( d2ResultDrawer );
            appSetting.ChangedHeightMeasurementSetting -= appSetting_ChangedHeightMeasurementSetting;

            document.Results.Added -= Results_Added;
            document.Results.Removed -= Results_Removed;
            appSetting.MeasurementResultLabel.PropertyChanged -= MeasurementResultLabel_ValueChanged;
            appSetting.ChangedHeightMeasurementSetting -= appSetting_ChangedHeightMeasurementSetting;

            DisposeBaseHeightText();

            if ( operation != null )
            {
                operation.Dispose();
                operation = null;
            }

            if ( baseOperation != null )
            {
                baseOperation.Dispose();
                baseOperation = null;
            }

            keyOperation.DoUndo -= Operation_DoUndo;

            document.CalibrationChanged -= document_CalibrationChanged;
            document.XYCoordinateChanged -= document_XYCoordinateChanged;

            commands.SetBaseHeightCommand.Execute -= SetBaseHeightCommand_Execute;
            commands.ResetBaseHeightCommand.Execute -= ResetBaseHeightCommand_Execute;
            commands.SettingCommand.Execute -= SettingCommand_Execute;

            if ( d3BaseHeightRect != null )
            {
                d3BaseHeightRect.Dispose();
                d3BaseHeightRect = null;
            }
        }

        /// <summary>
        /// Attaches the mode's operations and texts to the viewers and subscribes to commands and
        /// events. It ends by setting initialized, which several handlers check.
        /// </summary>
        public void Initialize( IControllerInitializeParameter param )
        {
            resultController.Initilize( D3MeasurementMode.PointHeight );

            operation.Initialize( documentForm.Mode );
            baseOperation.Initialize( documentForm.Mode );
            // The calibration and coordinates are copied here because document_CalibrationChanged
            // only passes them to the operations while initialized is true.
            operation.XYCalibration = document.Calibration;
            operation.XYCoordinate = document.XYCoordinate;
            operation.GCalibration = document.GCalibration;
            baseOperation.GCalibration = document.GCalibration;
            resultText.Initialize( documentForm.Mode );

            // Only viewers that the current mode shows receive an operation and the undo key
            // handler.
            if ( documentForm.Mode.IsShowD3() )
            {
                documentForm.D3ViewerControl.SetOperation( operation.D3Operation );
                documentForm.D3ViewerControl.SetKeyOperation( keyOperation );
            }

            if ( documentForm.Mode.IsShowD2())
            {
                documentForm.D2ViewerControl.SetOperation( operation.D2Operation );
                documentForm.D2ViewerControl.SetKeyOperation( keyOperation );
            }

            resultTextRenderer.Initialize( documentForm.Mode, d3Renderer, d2Renderer );

            document.XYCoordinateChanged += document_XYCoordinateChanged;

            commands.SetBaseHeightCommand.Execute += SetBaseHeightCommand_Execute;
            commands.ResetBaseHeightCommand.Execute += ResetBaseHeightCommand_Execute;
            commands.SettingCommand.Execute += SettingCommand_Execute;
            fileCommands.ExportToExcelCommand.Execute += ExportToExcelCommand_Execute;

            document.Results.Added += Results_Added;
            document.Results.Removed += Results_Removed;

            appSetting.Preferences.NumberOfDecimalDigitsChanged += preferences_NumberOfDecimalDigitsChanged;
            appSetting.MeasurementResultLabel.PropertyChanged += MeasurementResultLabel_ValueChanged;

            // Each session starts outside base-selection mode, with both base commands usable.
            commands.SetBaseHeightCommand.Checked = false;
            commands.SetBaseHeightCommand.Enabled = true;
            commands.ResetBaseHeightCommand.Enabled = true;

            // An empty value text clears the palette until the cursor first moves.
            palette.ShowResult( new PointHeightValueText() );
            d3BaseHeightRect.Color = appSetting.MeasurementResultLabel.BackColor;
            d2BaseHeightRect.Color = appSetting.MeasurementResultLabel.BackColor;
            // The rectangles are added to the viewers on every Initialize and removed in
            // Uninitialize. Their colour is read again in case the label setting changed in
            // between.
            documentForm.D3ViewerControl.Renderer.BackModels.Add( d3BaseHeightRect );
            documentForm.D2ViewerControl.InnerControl.D2ModelManager.Add( d2BaseHeightRect );
            // Cleared so that undo cannot remove a result added during an earlier session.
            undoTarget = null;

            M3DApplicationScale.Changed += AutoFontSize_Changed;

            initialized = true;
        }

        /// <summary>
        /// Undoes Initialize. initialized is cleared first, so handlers that fire during teardown
        /// skip rendering and palette updates.
        /// </summary>
        public void Uninitialize()
        {
            M3DApplicationScale.Changed -= AutoFontSize_Changed;

            initialized = false;
            commands.SetBaseHeightCommand.Execute -= SetBaseHeightCommand_Execute;
            commands.ResetBaseHeightCommand.Execute -= ResetBaseHeightCommand_Execute;
            commands.SettingCommand.Execute -= SettingCommand_Execute;

            document.XYCoordinateChanged -= document_XYCoordinateChanged;
            fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;

            document.Results.Added -= Results_Added;
            document.Results.Removed -= Results_Removed;
            appSetting.Preferences.NumberOfDecimalDigitsChanged -= preferences_NumberOfDecimalDigitsChanged;
            appSetting.MeasurementResultLabel.PropertyChanged -= MeasurementResultLabel_ValueChanged;

            resultController.Uninitialize();
            resultTextRenderer.Uninitialize();

            if ( documentForm.Mode.IsShowD3() )
            {
                documentForm.D3ViewerControl.SetOperation( null );
                documentForm.D3ViewerControl.SetKeyOperation( null );
            }

            if ( documentForm.Mode.IsShowD2() )
            {
                documentForm.D2ViewerControl.SetOperation( null );
                documentForm.D2ViewerControl.SetKeyOperation( null );
            }

            operation.Uninitialize();
            baseOperation.Uninitialize();

            documentForm.D3ViewerControl.Renderer.BackModels.Remove( d3BaseHeightRect );
            documentForm.D2ViewerControl.InnerControl.D2ModelManager.Remove( d2BaseHeightRect );

            resultText.Uninitialize();
        }

        /// <summary>
        /// Builds report items from the document, result list and both text sets and runs the
        /// export through the form. It returns the invoker's success flag, and false makes the
        /// command handler show a failure message.
        /// </summary>
        public bool ExportToExcel()
        {
            var itemMaker = new ExcelReportMeasurementItemMaker(
                document, documentForm, resultController,
                null,
                resultText.D3Texts,
                resultText.D2Texts,
                null
            );

            var exporter = new ExcelReportMeasurementExporter( null );
            var invoker = new ExportExcelReportInvoker( documentForm );
            return invoker.Invoke( itemMaker, exporter );
        }

        protected virtual D2PointHeightOperation CreateD2PointHeightOperation(MeasurementResultTextOperation resultTextOperation)
        {
            return new D2PointHeightOperation(documentForm.D2ViewerControl, d2Renderer, document.Results, resultCountManager, appSetting.MeasurementResultLabel, AnnotationOffset, resultTextOperation);
        }

        protected virtual D3PointHeightOperation CreateD3PointHeightOperation(MeasurementResultTextOperation resultTextOperation)
        {
            return new D3PointHeightOperation(documentForm.D3ViewerControl, d3Renderer, document.Results, resultCountManager, appSetting.MeasurementResultLabel, AnnotationOffset, resultTextOperation);
        }

        /// <summary>
        /// Removes the undo target from the document's results. Results_Removed would also clear
        /// the field, and clearing it here means a second undo does nothing.
        /// </summary>
        protected void Operation_DoUndo( object sender, EventArgs e )
        {
            if ( undoTarget == null )
            {
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            document.Results.Remove( undoTarget );
            undoTarget = null;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Decides whether a calibration change invalidates the picked base. SetBaseHeight
        /// unsubscribes this handler during its own change, so only outside changes get here.
        /// </summary>
        private void document_CalibrationChanged( object sender, CalibrationChangedEventArgs e )
        {
            // Same unit and slope with a different intercept means only the offset moved; for
            // example, intercept 0 becoming 12 discards the base. Any other change keeps the base
            // and rescales its text.
            if ( e.OldZCalibration.Unit == e.NewZCalibration.Unit && e.OldZCalibration.Slope == e.NewZCalibration.Slope && e.OldZCalibration.Intercept != e.NewZCalibration.Intercept )
            {
                // オフセット（表示基準補正値）を変更した場合

                // 基底点を変更する.
                hasBaseHeight = false;
                d3BaseHeightRect.Enabled = false;
                d2BaseHeightRect.Enabled = false;
                DisposeBaseHeightText();
            }
            else if ( baseHeight != null )
            {
                // オフセット（表示基準補正値）以外を変更した場合
                baseHeight.SetCalibration( e.NewXYCalibration, e.NewZCalibration );
            }

            // The base-height state above is updated even when not initialized, but the operations
            // are updated only while active, because Initialize copies the calibration again.
            if ( !initialized )
            {
                return;
            }

            if ( !e.OldXYCalibration.Equals( e.NewXYCalibration ) )
            {
                operation.XYCalibration = document.Calibration;
            }

            if ( !e.OldZCalibration.Equals( e.NewZCalibration ) )
            {
                ApplyGCalibrationToOperation();
            }
        }

        private void document_XYCoordinateChanged( object sender, EventArgs e )
        {
            operation.XYCoordinate = document.XYCoordinate;
        }

        /// <summary>
        /// Sends the document's height calibration to both operations and refreshes the result
        /// texts inside one suspended-render scope, so the views are redrawn together when the
        /// scope ends.
        /// </summary>
        private void ApplyGCalibrationToOperation()
        {
            using ( var renderer = new ComplexedViewerControlRenderer( documentForm, d3Renderer, d2Renderer ).SuspendRender() )
            {
                operation.GCalibration = document.GCalibration;
                baseOperation.GCalibration = document.GCalibration;
                resultText.UpdateText();
            }
        }

        private void operation_ChangedCursorPointHeight( object sender, EventArgs e )
        {
            UpdateResult();
        }

        /// <summary>
        /// Formats the cursor's height and X/Y position for the palette. When the cursor is off the
        /// data and the result is null, empty text clears the palette.
        /// </summary>
        private void UpdateResult()
        {
            var text = new PointHeightValueText();
            var result = operation.CursorPointHeight;
            if ( result != null )
            {
                text.Height = MeasurementValueStringMaker.GetMeasurementString( result.Value );
                text.LocationX = MeasurementValueStringMaker.GetMeasurementString( result.LocationX );
                text.LocationY = MeasurementValueStringMaker.GetMeasurementString( result.LocationY );
            }
            palette.ShowResult( text );
        }

        /// <summary>
        /// Runs when the set-base-height command toggles. Checked enters base selection: reset is
        /// disabled, the rectangles and result texts are hidden, and the viewers get the base
        /// operation with no undo key handler. Unchecked restores the measuring operations and
        /// undo.
        /// </summary>
        private void SetBaseHeightCommand_Execute( object sender, EventArgs e )
        {
            using ( var renderer = new ComplexedViewerControlRenderer( documentForm, d3Renderer, d2Renderer ).SuspendRender() )
            {
                if ( commands.SetBaseHeightCommand.Checked )
                {
                    commands.ResetBaseHeightCommand.Enabled = false;
                    d2BaseHeightRect.Enabled = false;
                    d3BaseHeightRect.Enabled = false;

                    if ( documentForm.Mode.IsShowD3() )
                    {
                        documentForm.D3ViewerControl.SetOperation(baseOperation.D3Operation);
                        documentForm.D3ViewerControl.SetKeyOperation(null);
                    }

                    if ( documentForm.Mode.IsShowD2() )
                    {
                        documentForm.D2ViewerControl.SetOperation(baseOperation.D2Operation);
                        documentForm.D2ViewerControl.SetKeyOperation(null);
                    }

                    resultText.Enabled = false;
                }
                else
                {
                    // The rectangles come back only if a base exists. Cancelling the selection
                    // before any base is picked leaves them hidden.
                    if (hasBaseHeight)
                    {
                        d2BaseHeightRect.Enabled = true;
                        d3BaseHeightRect.Enabled = true;
                    }

                    if ( documentForm.Mode.IsShowD3() )
                    {
                        documentForm.D3ViewerControl.SetOperation(operation.D3Operation);
                        documentForm.D3ViewerControl.SetKeyOperation(keyOperation);
                    }

                    if ( documentForm.Mode.IsShowD2() )
                    {
                        documentForm.D2ViewerControl.SetOperation(operation.D2Operation);
                        documentForm.D2ViewerControl.SetKeyOperation(keyOperation);
                    }

                    resultText.Enabled = true;
                    commands.ResetBaseHeightCommand.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Sets the offset back to height 0 and discards the base and its text. The calibration is
        /// then applied again so cursor heights are measured from the new zero.
        /// </summary>
        private void ResetBaseHeightCommand_Execute( object sender, EventArgs e )
        {
            SetBaseHeight( 0 );
            hasBaseHeight = false;
            d3BaseHeightRect.Enabled = false;
            d2BaseHeightRect.Enabled = false;
            DisposeBaseHeightText();
            ApplyGCalibrationToOperation();
        }

        /// <summary>
        /// Handles a finished base pick: shows the rectangles, creates the base-height texts,
        /// rewrites the calibration offset and refreshes the cursor heights. The wait cursor is
        /// restored in finally even if a step throws.
        /// </summary>
        private void operation_SetBaseHeight( object sender, EventArgs e )
        {
            var oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                // 基底矩形エリア描画.
                var baseRect = baseOperation.BaseRectangle;
                // The same rectangle is used for both views, so the 2D ROI and the 3D outline
                // match.
                d2BaseHeightRect.Roi.Bounds = baseRect;
                d3BaseHeightRect.Rectangle = baseRect;
                d2BaseHeightRect.Enabled = true;
                d3BaseHeightRect.Enabled = true;
                hasBaseHeight = true;

                InitializeBaseHeightText( baseRect );

                SetBaseHeight( baseOperation.BaseHeight );

                // カーソルの高さ表示を更新するため
                ApplyGCalibrationToOperation();

                // Unchecking the command is posted to the UI queue, so it runs after this handler
                // and the base operation's event have returned. That unchecking leads back to the
                // measuring operations.
                documentForm.AsForm.BeginInvoke( (MethodInvoker) ( () => { commands.SetBaseHeightCommand.Checked = false; }) );
            }
            finally
            {
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Sets the height calibration's offset from a raw base height while keeping slope and
        /// unit. If the result equals the current calibration, nothing is changed; for example,
        /// resetting to 0 when the base is already 0 does nothing.
        /// </summary>
        private void SetBaseHeight( int height )
        {
            var g = document.GCalibration;
            var newCal = new MiraTo.D3Measurement.Calibration( g.Slope, g.Unit, height );
            if ( g.Equals( newCal ) )
            {
                return; // 補正不要
            }
            // Unsubscribed so the offset-only change that SetBaseHeight causes does not make
            // document_CalibrationChanged throw away the base just set. It is subscribed again in
            // finally.
            document.CalibrationChanged -= document_CalibrationChanged;
            try
            {
                // The backup heights are cleared, the base is set and the edit is recorded inside
                // one model-data update. EndUpdate runs even if a step throws.
                document.Data.ModelData.BeginUpdate();
                document.ClearBackupHeightData();
                document.SetBaseHeight( height ); // 底基点を変えて Calibration から Offset を計算し直す
                document.EditData( new EditingTypeBaseHeightSetting() );
            }
            finally
            {
                document.Data.ModelData.EndUpdate();
                document.CalibrationChanged += document_CalibrationChanged;
            }
        }

        /// <summary>
        /// Replaces any earlier base text with a 3D flag and a 2D label anchored at the rectangle's
        /// centre. Integer halving turns Left 100, Top 40, 10x10 into the point (105, 45).
        /// </summary>
        private void InitializeBaseHeightText( Rectangle basePointRect )
        {
            DisposeBaseHeightText();

            var p = new Point( basePointRect.Left + basePointRect.Width / 2, basePointRect.Top + basePointRect.Height / 2 );
            baseHeight = new BaseHeightData( p, document.GCalibration.UnitString );

            var d3Flag = new BaseHeightD3Flag();
            d3Flag.Initialize( documentForm.D3ViewerControl.D3ViewerData, documentForm.D3ViewerControl.Renderer, document.Results, baseHeight );
            var d2Flag = new BaseHeightD2Label();
            d2Flag.Initialize( baseHeight, document.Results );
            resultText.SetBaseHeighText( d3Flag, d2Flag );
        }

        /// <summary>
        /// Removes the base-height flags from both views and drops the data they were built from.
        /// </summary>
        private void DisposeBaseHeightText()
        {
            resultText.DisposeBaseHeightText();
            baseHeight = null;
        }

        /// <summary>
        /// Scales a nominal 1.0 line width by the application scale for both rectangles.
        /// </summary>
        private void SetBaseHeightLineWidth()
        {
            d3BaseHeightRect.LineWidth = M3DApplicationScale.GetLineDrawingWidthF( 1.0f );
            d2BaseHeightRect.Width = M3DApplicationScale.GetLineDrawingWidthF( 1.0f );
        }

        /// <summary>
        /// Only the first result of the event is checked. A point-height result becomes the
        /// selection and the undo target, and if the count limit is reached after adding it, a
        /// message says no more can be added.
        /// </summary>
        private void Results_Added( object sender, ResultCollectionEventArgs args )
        {
            var r = args.Results[ 0 ];
            if ( r is PointHeightResult )
            {
                // 注目解析結果はここで（UNDO対応の関係上）
                document.Results.SelectedResult = r;
                undoTarget = (PointHeightResult)r;
            }
            if ( args.Results[ 0 ] is PointHeightResult && !resultCountManager.CanAddPointHeightResult )
            {
                M3DMessageBox.Show( ResultCountManager.MaximumPointHeightDataReachedMessage, M3DUI.Resources.MessageResource.MessageTitle );
            }
        }

        /// <summary>
        /// Clears the undo target when it is removed by any route, so undo never tries to remove a
        /// result that is already gone.
        /// </summary>
        private void Results_Removed( object sender, ResultCollectionEventArgs args )
        {
            if (undoTarget != null)
            {
                foreach ( var r in args.Results )
                {
                    if (r == undoTarget)
                    {
                        undoTarget = null;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens the point-height settings, which edit the shared application settings.
        /// </summary>
        private void SettingCommand_Execute( object sender, EventArgs e )
        {
            var accepter = new PointHeightSettingCtrler();
            accepter.DoSetup( appSetting );
        }

        /// <summary>
        /// Colours are always updated. A redraw happens only while initialized, when the rectangles
        /// are on the viewers.
        /// </summary>
        private void MeasurementResultLabel_ValueChanged( object sender, EventArgs e )
        {
            d3BaseHeightRect.Color = appSetting.MeasurementResultLabel.BackColor;
            d2BaseHeightRect.Color = appSetting.MeasurementResultLabel.BackColor;
            if ( initialized )
            {
                var renderer = new ComplexedViewerControlRenderer( documentForm, d3Renderer, d2Renderer );
                renderer.Render();
            }
        }

        /// <summary>
        /// The palette is refreshed only while active, but the result texts are always formatted
        /// again with the new digit count.
        /// </summary>
        private  void preferences_NumberOfDecimalDigitsChanged( object sender, EventArgs e )
        {
            if ( initialized )
                UpdateResult();

            resultText.UpdateText();
        }

        /// <summary>
        /// Copies the selected-point and normal-point drawing styles into the 2D result drawer.
        /// </summary>
        private void appSetting_ChangedHeightMeasurementSetting( object sender, EventArgs e )
        {
            d2ResultDrawer.SelectedPointDrawingSetting = appSetting.HeightMeasurement.SelectedPointDrawing;
            d2ResultDrawer.PointDrawingSetting = appSetting.HeightMeasurement.PointDrawing;
        }

        private void ExportToExcelCommand_Execute( object sender, EventArgs e )
        {
            if ( !ExportToExcel() )
            {
                M3DMessageBox.Show( M3DUI.Resources.MessageResource.ExportExcelReportFailed );
            }
        }

        /// <summary>
        /// Re-renders the result texts after their visibility changes, with rendering suspended so
        /// both views redraw once.
        /// </summary>
        private void resultText_EnableChanged( object sender, EventArgs e )
        {
            using ( var renderer = new ComplexedViewerControlRenderer( documentForm, d3Renderer, d2Renderer ).SuspendRender() )
            {
                resultText.UpdateText();
            }
        }

        /// <summary>
        /// Redoes the base-rectangle line width when the application scale changes. The
        /// subscription lasts from Initialize to Uninitialize.
        /// </summary>
        private void AutoFontSize_Changed( object sender, EventArgs e )
        {
            SetBaseHeightLineWidth();
        }
    }
}
