/*
 * Groups several filter edits run inside one macro into a single undoable document edit. BeginEdit
 * opens a height-data edit on the document. Each filter is then bracketed by BeginFilter and
 * either EndFilter or CancelFilter; the first EndFilter registers a MultipleRestorableEditingType
 * with the document, and later ones are added to it. UndoFilter rolls the accumulated edits back,
 * and EndEdit or CancelEdit closes the session. EndEdit commits only when a filter was recorded or
 * an undo happened. editingType and isUndo carry this state across calls, and BeginEdit resets
 * both.
 */
using System;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.Common;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Edit
{
    /// <summary>
    /// Helper class for multiple edit
    /// </summary>
    internal class MultipleEditHelper
    {
        private DataEditController dataEditController;
        /// <summary>
        /// Null until the first EndFilter after BeginEdit or after UndoFilter; non-null means at
        /// least one filter is recorded.
        /// </summary>
        private MultipleRestorableEditingType editingType;
        /// <summary>
        /// Set by UndoFilter so that EndEdit still commits and clears the backup even though no
        /// filter remains recorded.
        /// </summary>
        private bool isUndo;
        /// <summary>
        /// View status from before the current filter; EndFilter reads its Value when adjust3DView
        /// is set, so BeginFilter must run first.
        /// </summary>
        private DataEditController.D3ViewStatus? beforeD3ViewStatus;

        public MultipleEditHelper(DataEditController dataEditController)
        {
            this.dataEditController = dataEditController;
        }

        /// <summary>
        /// Gets Document to be edited
        /// </summary>
        public D3MeasurementDocument Document
        {
            get { return this.dataEditController.Document; }
        }

        /// <summary>
        /// Gets DocForm to be edited
        /// </summary>
        public IDocumentForm DocForm
        {
            get { return this.dataEditController.DocForm; }
        }

        /// <summary>
        /// Does macro execute multiple edit
        /// </summary>
        public bool HasFilterUndoData
        {
            // True only when a backup exists and a filter was recorded since the last BeginEdit or
            // undo.
            get { return this.dataEditController.Document.HasBackupHeightData && this.editingType != null; }
        }

        /// <summary>
        /// Gets edit commands executed within macro or not
        /// </summary>
        public MultipleRestorableEditingType FilterEditingType
        {
            get { return this.editingType; }
        }

        /// <summary>
        /// Begins edit
        /// </summary>
        public bool BeginEdit(IMemorySizeChecker memorySizeChecker, bool needBackupTexture, bool needBackupBrightnessData, bool needBackupMaskData)
        {
            this.editingType = null;
            this.isUndo = false;

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Height editing is opened first so that it can be closed again with
                // EndEditHeightData(false) if the memory-checked setup below fails.
                this.dataEditController.Document.BeginEditHeightData();
                // With a null checker the extra backups are skipped and the edit always starts.
                if (memorySizeChecker != null)
                {
                    if (!EdittingUtility.BeginEdit(
                            this.dataEditController.Document,
                            needBackupTexture,
                            needBackupBrightnessData, needBackupMaskData, memorySizeChecker))
                    {
                        this.dataEditController.Document.EndEditHeightData(false);
                        return false;
                    }
                }
                return true;
            }
            finally
            {
                // The previous cursor is restored even when an exception escapes.
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Cancels edit
        /// </summary>
        public void CancelEdit()
        {
            // Rolls back, updating the view, only when something was recorded and a backup exists;
            // otherwise there is nothing to undo.
            if (this.editingType != null && this.dataEditController.Document.HasBackupHeightData)
            {
                this.UndoFilter(true);
            }
        }

        /// <summary>
        /// Ends edit
        /// </summary>
        public void EndEdit()
        {
            // After an undo with no later filter, the backup no longer serves any edit and is
            // dropped before closing.
            if (this.editingType == null && this.isUndo && this.dataEditController.Document.HasBackupHeightData)
            {
                this.dataEditController.Document.ClearBackupHeightData();
            }

            // Commits (true) when a filter was recorded or an undo changed the data; otherwise the
            // edit is closed as unchanged.
            if (this.editingType != null || this.isUndo)
            {
                this.dataEditController.Document.EndEditHeightData(true);
            }
            else
            {
                this.dataEditController.Document.EndEditHeightData(false);
            }
        }

        /// <summary>
        /// Begins setting methods executed within macro
        /// </summary>
        public void BeginFilter()
        {
            // Rendering stays suspended until EndFilter or CancelFilter resumes it, so each
            // BeginFilter needs exactly one of them.
            this.dataEditController.DocForm.D3ViewerControl.SuspendRender();
            if (this.editingType == null)
            {
                // The backup and the saved view status are taken only for the first filter, so an
                // undo returns to the state before the whole macro.
                this.dataEditController.BackupHeightData();
                
                this.dataEditController.StoreD3ViewStatus();
                this.beforeD3ViewStatus = this.dataEditController.MemoryD3ViewStatus;
            }
            else
            {
              // Later filters only need the view as it was just before themselves, for the 3D view
              // adjustment.
              this.beforeD3ViewStatus = this.dataEditController.GetD3ViewStatus();
            }

            this.dataEditController.Document.Data.ModelData.BeginUpdate();
        }

        /// <summary>
        /// Ends setting methods executed within macro
        /// </summary>
        /// <param name="editingType">Edit command settings</param>
        /// <param name="newGCalib"></param>
        /// <param name="adjust3DView"></param>
        public void EndFilter(RestorableEditingType editingType, MiraTo.D3Measurement.Calibration newGCalib, bool adjust3DView)
        {
            // Read up front; the three flags choose which change kind is announced when the model
            // update ends.
            bool heightDataEdited = editingType.HeightDataEdited;
            bool brightnessDataEdited = editingType.BrightnessDataEdited;
            bool textureEdited = editingType.TextureEdited;

            Cursor oldCursor = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                if (this.editingType == null)
                {
                    // First filter: it is wrapped, and the wrapper is handed to the document once;
                    // later filters are appended to that same wrapper.
                    this.editingType = new MultipleRestorableEditingType(editingType);
                    this.dataEditController.Document.EditData(this.editingType);
                }
                else
                {
                    this.editingType.Add(editingType);
                }

                if (heightDataEdited)
                {
                    if (newGCalib != null)
                    {
                        var oldGCalib = this.dataEditController.Document.GCalibration;
                        // The new calibration is converted in place to the unit of the current one
                        // before it replaces it.
                        newGCalib.Convert(oldGCalib.Unit);
                        this.dataEditController.Document.SetGCalibration(newGCalib);
                    }

                    if (adjust3DView)
                    {
                        // The application-data update is ended without an event, so the 3D view
                        // adjustment raises no change notification.
                        this.dataEditController.Document.Data.ApplicationData.BeginUpdate();
                        try
                        {
                            // Since this.dataEditController.Document.Data is reproduced, the ApplicationData is reproduced too.
                            // Therefore, adjust it as much as the Clip area decided before.
                            this.dataEditController.Adjust3DViewAfterEditHeight(this.beforeD3ViewStatus.Value);
                        }
                        finally
                        {
                            this.dataEditController.Document.Data.ApplicationData.EndUpdateNoEvent();
                        }
                    }
                }
                
                if (heightDataEdited)
                {
                    this.dataEditController.Document.Data.ModelData.HeightData.EndUpdate();
                }

                // Exactly one edited kind picks a specific change kind; any mix, or none, falls to
                // the general EndUpdate. For example, height plus texture ends with no argument.
                if (heightDataEdited && !brightnessDataEdited && !textureEdited)
                {
                    this.dataEditController.Document.Data.ModelData.EndUpdate(D3ViewerModelChangedData.HeightData);
                }
                else if (!heightDataEdited && brightnessDataEdited && !textureEdited)
                {
                    this.dataEditController.Document.Data.ModelData.EndUpdate(D3ViewerModelChangedData.DibBrightness);
                }
                else if (!heightDataEdited && !brightnessDataEdited && textureEdited)
                {
                    this.dataEditController.Document.Data.ModelData.EndUpdate(D3ViewerModelChangedData.DibTexture);
                }
                else
                {
                    this.dataEditController.Document.Data.ModelData.EndUpdate();
                }
            }
            finally
            {
                // Rendering resumes and the cursor returns even if an exception is thrown.
                this.dataEditController.DocForm.D3ViewerControl.ResumeRender();
                Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Cancels setting methods executed within macro
        /// </summary>
        public void CancelFilter()
        {
            // Ends the model update opened by BeginFilter without an event and resumes rendering;
            // nothing is recorded, so editingType is unchanged.
            this.dataEditController.Document.Data.ModelData.EndUpdateNoEvent();
            this.dataEditController.DocForm.D3ViewerControl.ResumeRender();
        }

        /// <summary>
        /// Undoes filter method
        /// </summary>
        /// <param name="updateView">Updats view after undo or not</param>
        public void UndoFilter(bool updateView)
        {
            // Calls UndoEdit with false and the caller's updateView flag. It then forgets the
            // recorded filters and marks the undo, so EndEdit still commits.
            this.dataEditController.UndoEdit(false, updateView);

            this.editingType = null;
            this.isUndo = true;
        }
    }
}
