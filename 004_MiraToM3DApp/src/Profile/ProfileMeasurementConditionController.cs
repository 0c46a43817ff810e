/*
 * Remembers one profile measurement condition and reapplies it to each document the first time
 * that document is shown in profile mode. The memory command is enabled only when the current
 * document's radius controller is in two-point mode with both points set. Executing it captures
 * the condition from the document manager, and the cancel command clears it. A per-document flag
 * makes the restore run at most once per document, either when the document first becomes current
 * in profile mode or on its later switch into profile mode.
 */
using System;
using System.Collections.Generic;
using MiraTo.M3DApp.Common;
using MiraTo.M3DApp.Common.MeasurementCondition;
using MiraTo.M3DApp.Common.Forms;
using MiraTo.D3Measurement.Radius;
using MiraTo.M3DApp.Profile.Radius;
using MiraTo.M3DUI.Profile;
using MiraTo.M3DUI.Resources;

namespace MiraTo.M3DApp.Profile {
    /// <summary>
    /// プロファイルの計測条件を制御するクラス
    /// </summary>
    public sealed class ProfileMeasurementConditionController {
        /// <summary>
        /// Per document, whether its first profile-mode pass has happened; an entry is added when a
        /// document first becomes current and removed when the document is removed.
        /// </summary>
        private Dictionary<D3MeasurementDocument, bool> initProfileMap = new Dictionary<D3MeasurementDocument, bool>();
        /// <summary>
        /// Document whose radius controller holds this object's PointedCountChanged handler; set to
        /// null when that document is removed.
        /// </summary>
        private D3MeasurementDocument currentDoc = null;
        private DocumentManager docManager;
        private ProfileChartCommandSet commands;
        /// <summary>
        /// The remembered condition, shared by all documents; null means nothing is remembered.
        /// </summary>
        private IMeasurementCondition initProfileMeasCondition;

        /// <summary>
        /// ProfileMearnsurementConditionControllerを生成する
        /// </summary>
        public ProfileMeasurementConditionController(DocumentManager docManager, ProfileChartCommandSet profileChartCommands) {
            this.docManager = docManager;
            this.commands = profileChartCommands;
            this.docManager.CurrentDocumentChanged += new EventHandler(this.docManager_CurrentDocumentChanged);
            this.docManager.DocumentRemoving += new EventHandler<DocumentManager.DocumentCollectionChangingEventArgs>(this.docManager_DocumentRemoving);
            this.docManager.CurrentModeChanged += new EventHandler(this.docManager_CurrentModeChanged);

            // Both radius commands start disabled: memory waits for two pointed points, and cancel
            // waits for a remembered condition.
            this.commands.RadiusMemoryConditionVisible = true;
            this.commands.RadiusMemoryConditionCommand.Execute += new EventHandler(this.MemoryConditionCommand_Execute);
            this.commands.RadiusCancelMemoryConditionCommand.Execute += new EventHandler(this.CancelMemoryConditionCommand_Execute);
            this.commands.RadiusMemoryConditionCommand.Enabled = false;
            this.commands.RadiusCancelMemoryConditionCommand.Enabled = false;
        }

        /// <summary>
        /// プロファイルの計測条件
        /// </summary>
        public IMeasurementCondition MeasurementCondition {
            get {
                return initProfileMeasCondition;
            }
            set {
                initProfileMeasCondition = value;
                // Keeps the cancel command's enabled state matched to whether a condition is held,
                // as the two command handlers also do.
                commands.RadiusCancelMemoryConditionCommand.Enabled = initProfileMeasCondition != null;
            }
        }

        void docManager_CurrentDocumentChanged(object sender, EventArgs e) {
            // Disabled on every switch; only the new document's PointedCountChanged event can
            // enable it again.
            this.commands.RadiusMemoryConditionCommand.Enabled = false;

            D3MeasurementDocument oldDoc = this.currentDoc;
            bool initProfileMode = false;

            this.currentDoc = this.docManager.CurrentDocument;
            // A document seen for the first time records whether it arrived already in profile
            // mode; true means its first profile pass happens now, so the mode-change handler will
            // not restore it again.
            if(this.currentDoc != null && !this.initProfileMap.ContainsKey(this.currentDoc)) {
                initProfileMode = (this.docManager.CurrentMode == D3MeasurementMode.Profile);
                this.initProfileMap.Add(this.currentDoc, initProfileMode);

                var form = this.docManager.GetDocumentForm(this.currentDoc);
                this.docManager.GetControllers(form).ChartController.IsMeasurementConditionHolding = true;
            }

            // Moves the handler to the new document's radius controller so a background document's
            // point count cannot change the memory command.
            if(this.currentDoc != oldDoc) {
                if(oldDoc != null) {
                    var form = this.docManager.GetDocumentForm(oldDoc);
                    this.docManager.GetControllers(form).ChartController.RadiusController.PointedCountChanged -= this.profileRadiusController_PointedCountChanged;
                }
                if(this.currentDoc != null) {
                    var form = this.docManager.GetDocumentForm(this.currentDoc);
                    this.docManager.GetControllers(form).ChartController.RadiusController.PointedCountChanged += this.profileRadiusController_PointedCountChanged;
                }
            }
            // initProfileMeasConditionがnullでない場合...
            if(initProfileMode && this.initProfileMeasCondition != null) {
                ResoreMeasurementCondition(this.currentDoc);
            }
        }

        void docManager_DocumentRemoving(object sender, DocumentManager.DocumentCollectionChangingEventArgs e) {
            if(this.initProfileMap.ContainsKey(e.Document)) {
                this.initProfileMap.Remove(e.Document);
            }
            // Clearing currentDoc here means the next CurrentDocumentChanged sees oldDoc as null
            // and does not look up the removed document's form.
            if(e.Document == this.currentDoc) {
                // PointdCountChengedイベントハンドラ登録解除
                var form = this.docManager.GetDocumentForm(this.currentDoc);
                this.docManager.GetControllers(form).ChartController.RadiusController.PointedCountChanged -= this.profileRadiusController_PointedCountChanged;
                this.currentDoc = null;
            }
        }

        void docManager_CurrentModeChanged(object sender, EventArgs e) {
            if(this.docManager.CurrentMode == D3MeasurementMode.Profile && initProfileMeasCondition != null) {
                D3MeasurementDocument currentDoc = this.docManager.CurrentDocument;
                // モードがプロファイルに切り替わりなおかつ初回モードの場合...
                if(!this.initProfileMap[currentDoc]) {
                    if(this.initProfileMeasCondition != null) {
                        ResoreMeasurementCondition(currentDoc);
                    }

                    this.initProfileMap[currentDoc] = true;
                }
            }
        }

        /// <summary>
        /// Restores the remembered condition through the document manager and shows the failure
        /// message at once if the status is Failed. If the status is Waiting, the message waits for
        /// the Finished event; any other status shows nothing.
        /// </summary>
        private void ResoreMeasurementCondition(D3MeasurementDocument doc) {
            var args = new MeasurementConditionRestoreArgs();
            this.docManager.RestoreMeasurementCondition(this.initProfileMeasCondition, args);

            switch(args.Status) {
                case MeasurementConditionRestoreArgs.Statuses.Waiting:
                    // Status is read again inside the handler because the outcome is known only
                    // when Finished fires.
                    args.Finished += (_sender, _e) => {
                        if(args.Status == MeasurementConditionRestoreArgs.Statuses.Failed) {
                            M3DMessageBox.Show(MessageResource.MeasurementConditionRestoreFailed);
                        }

                    };
                    break;

                case MeasurementConditionRestoreArgs.Statuses.Failed:
                    M3DMessageBox.Show(MessageResource.MeasurementConditionRestoreFailed);
                    break;
            }
        }

        void profileRadiusController_PointedCountChanged(object sender, EventArgs e) {
            ProfileRadiusController controller = this.docManager.CurrentControllers.ChartController.RadiusController;
            // 2ポイントモードで2ポイントが指定された場合...
            if(controller.Points == ProfileRadiusPoints.Points2 && controller.PointedCount == 2) {
                this.commands.RadiusMemoryConditionCommand.Enabled = true;
            } else {
                this.commands.RadiusMemoryConditionCommand.Enabled = false;
            }
        }

        void CancelMemoryConditionCommand_Execute(object sender, EventArgs e) {
            this.initProfileMeasCondition = null;
            this.commands.RadiusCancelMemoryConditionCommand.Enabled = false;
        }

        void MemoryConditionCommand_Execute(object sender, EventArgs e) {
            // Replaces any earlier condition; it is applied only to documents whose first profile
            // pass is still ahead.
            this.initProfileMeasCondition = this.docManager.GetMeasurementCondition();
            this.commands.RadiusCancelMemoryConditionCommand.Enabled = true;
        }
    }
}
