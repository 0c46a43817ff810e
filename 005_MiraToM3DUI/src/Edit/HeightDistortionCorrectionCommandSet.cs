/*
 * Holds the command components that make up a height distortion correction edit: a center-of-image
 * command, the X and Y center controls, the distance and aberration controls, and the preview,
 * cancel and OK commands. The constructor takes every component in one call and stores it as
 * given. Each read-only property returns its component unchanged. The class does not check
 * arguments, wire events or hold other state, so a null passed in comes back as null.
 */
using System.Linq.Expressions;
using MiraTo.M3DUI.CommandComponents;


namespace MiraTo.M3DUI.Edit
{
    public class HeightDistortionCorrectionCommandSet
    {
        private CommandComponent cmdCenterOfImage;
        private CalibrationValueControlSet<FunctionalValuedCommandComponent> centerX;
        private CalibrationValueControlSet<FunctionalValuedCommandComponent> centerY;

        private CalibrationValueControlSet<DecimalValuedCommandComponent> distance;
        private CalibrationValueControlSet<DecimalValuedCommandComponent> aberration;

        private CommandComponent cmdPreview;

        private CommandComponent cmdCancel;
        private CommandComponent cmdOK;

        /// <summary>
        /// The order of arguments is what assigns each role. CenterX and centerY share a type, as
        /// do distance and aberration, so swapping either pair still compiles but exchanges their
        /// roles.
        /// </summary>
        public HeightDistortionCorrectionCommandSet(CommandComponent centerOfImage, CalibrationValueControlSet<FunctionalValuedCommandComponent> centerX, CalibrationValueControlSet<FunctionalValuedCommandComponent> centerY, CalibrationValueControlSet<DecimalValuedCommandComponent> distance, CalibrationValueControlSet<DecimalValuedCommandComponent> aberration, CommandComponent cmdPreview, CommandComponent cmdCancel, CommandComponent cmdOK)
        {
            this.cmdCenterOfImage = centerOfImage;
            this.centerX = centerX;
            this.centerY = centerY;
            this.distance = distance;
            this.aberration = aberration;
            this.cmdPreview = cmdPreview;
            this.cmdCancel = cmdCancel;
            this.cmdOK = cmdOK;
        }

        /// <summary>
        /// Returns the component stored from the centerOfImage argument; only the backing field
        /// carries the cmd prefix.
        /// </summary>
        public CommandComponent CenterOfImage
        {
            get { return cmdCenterOfImage; }
        }
        public CalibrationValueControlSet<FunctionalValuedCommandComponent> CenterX
        {
            get { return centerX; }
        }
        public CalibrationValueControlSet<FunctionalValuedCommandComponent> CenterY
        {
            get { return centerY; }
        }
        public CalibrationValueControlSet<DecimalValuedCommandComponent> Distance
        {
            get { return distance; }
        }
        public CalibrationValueControlSet<DecimalValuedCommandComponent> Aberration
        {
            get { return aberration; }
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
