/*
 * Bundles the command components for a noise cut edit: the target selection, separate upper and
 * lower parameter control sets, and the preview, cancel and OK commands. The constructor stores
 * every argument as given, and the read-only properties hand them back unchanged, with no
 * validation or event wiring.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit
{
    public class NoiseCutCommandSet
    {
        SelectedCommandComponent<NoiseCutTarget> cmdTarget;
        NoiseCutParameterControlSet upperParamControl;
        /// <summary>
        /// Filled from the constructor's lowerParamControl argument and exposed as
        /// LowerParamControl.
        /// </summary>
        NoiseCutParameterControlSet lowerParamContarol;
        CommandComponent cmdPreview;
        CommandComponent cmdCancel;
        CommandComponent cmdOK;

        /// <summary>
        /// The two NoiseCutParameterControlSet arguments share a type, so their order alone decides
        /// which is upper and which is lower.
        /// </summary>
        public NoiseCutCommandSet(SelectedCommandComponent<NoiseCutTarget> cmdTarget,
            NoiseCutParameterControlSet upperParamControl, NoiseCutParameterControlSet lowerParamControl,
            CommandComponent cmdPreview, CommandComponent cmdCancel, CommandComponent cmdOK)
        {
            
            this.cmdTarget = cmdTarget;
            this.upperParamControl = upperParamControl;
            this.lowerParamContarol = lowerParamControl;
            this.cmdPreview = cmdPreview;
            this.cmdCancel = cmdCancel;
            this.cmdOK = cmdOK;

        }
        


        public SelectedCommandComponent<NoiseCutTarget> TargetCommand
        {
            get { return cmdTarget; }
        }
        public NoiseCutParameterControlSet UpperParamControl
        {
            get { return upperParamControl; }
        }
        public NoiseCutParameterControlSet LowerParamControl
        {
            get { return lowerParamContarol; }
        }
        public CommandComponent PreviewCommand
        {
            get { return cmdPreview; }
        }
        public CommandComponent CancelCommand
        {
            get { return cmdCancel; }
        }
        public CommandComponent OKCommand
        {
            get { return cmdOK; }
        }
    }

}
