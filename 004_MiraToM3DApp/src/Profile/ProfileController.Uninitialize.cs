/*
 * Tears down the profile controller's wiring. The subscriptions to the view controllers, the
 * document's result list, two commands and three setting groups are removed, and the child
 * controllers are uninitialized.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.Profile;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp.Profile
{
    public partial class ProfileController
    {
        /// <summary>
        /// Undoes Initialize in reverse order: the view controllers of the shown mode are
        /// uninitialized and unlinked, then the cursor and result model controllers, and the
        /// document, command and setting handlers are detached.
        /// </summary>
        public virtual void Uninitialize()
        {
            // The flag is cleared before any teardown, so a second call, even one made from a
            // handler during teardown, returns here and does nothing.
            if (!initialized)
            {
                return;
            }
            initialized = false;

            // The branch follows documentForm.Mode as it is now. With both views shown, all four
            // view handlers are removed; with only the 2D view, just LineModeChanged; with only
            // the 3D view, none.
            if (D3DocumentFormModeExtend.IsShowD3AndD2(documentForm.Mode))
            {
                // Removing a newly created delegate works because delegates compare equal by
                // target and method.
                d3Controller.SlicerMoving -= new EventHandler<MD3EventArgs<ProfileLineRoi>>(D3Controller_SlicerMoving);
                d3Controller.SlicerMoved -= new EventHandler<MD3EventArgs<ProfileLineRoi>>(D3Controller_SlicerMoved);
                d2Controller.CurrentResultChanged -= new EventHandler(D2Controller_CurrentProfileResultChanged);
                d2Controller.LineModeChanged -= new EventHandler(D2Controller_LineModeChanged);
                d3Controller.Uninitialize();
                d2Controller.Uninitialize();
            }
            else if (D3DocumentFormModeExtend.IsShowD2(documentForm.Mode))
            {
                d2Controller.LineModeChanged -= new EventHandler(D2Controller_LineModeChanged);
                d2Controller.Uninitialize();
            }
            else if (D3DocumentFormModeExtend.IsShowD3(documentForm.Mode))
            {
                d3Controller.Uninitialize();
            }

            this.profileLineCursorController.Uninitialize();
            this.profileResultModelController.Uninitialize();

            document.Results.Added -= Results_Added;
            document.Results.Removed -= Results_Removed;
            document.Results.SelectChanged -= Results_SelectChanged;

            fileCommands.ExportToExcelCommand.Execute -= ExportToExcelCommand_Execute;
            profileLineLocationCommand.Execute -= ProfileLineLocationCommand_Execute;

            this.appSetting.D3D2Profile.PropertyChanged -= D3D2Profile_PropertyChanged;
            this.appSetting.ProfileCursor.PropertyChanged -= ProfileCursor_PropertyChanged;
            this.appSetting.Profile.PropertyChanged -= Profile_PropertyChanged;
        }
    }
}
