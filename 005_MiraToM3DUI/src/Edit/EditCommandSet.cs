/*
 * Collects the sixteen edit-menu command components given by the caller and exposes them singly
 * through typed properties and together through All. No component is created here. Each argument
 * is stored in its field and also appended to an internal list, so a property and its list entry
 * are the same instance. All copies that list into an array, so callers can walk every command
 * without being able to change the set's own list.
 */
using System.Collections.Generic;
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.Edit
{
    /// <summary>
    /// Holds the edit-menu commands, each on its own and together through All in menu order.
    /// </summary>
    public class EditCommandSet
    {
        /// <summary>
        /// Assigned only in the constructor and never reassigned, although they are not declared
        /// readonly.
        /// </summary>
        private CommandComponent baseHeight;
        private CommandComponent zCorrection;
        private CommandComponent levelCorrect;
        private CommandComponent smoothing;
        private CommandComponent noiseCut;
        private CommandComponent invertHeight;
        private CommandComponent numberSetting;
        private CommandComponent copyDocument;
        private CommandComponent copyChart;
        private CommandComponent undo;
        private CommandComponent xYOrigin;
        private CommandComponent heightDistortionCorrect;
        private CommandComponent cSVSavingSetting;
        private CommandComponent transAppSetting;
        private CommandComponent optoCombFilter;
        private CommandComponent optoCombCurvedSurfaceCorrection;
        /// <summary>
        /// Entry i holds the (i+1)th constructor argument, e.g. entry 9 is the undo command.
        /// List.Add keeps duplicates, so an instance passed twice appears twice in All.
        /// </summary>
        private List<ICommandComponent> commands;

        /// <summary>
        /// Arguments are stored as given; the order of adding fixes the order All returns.
        /// </summary>
        public EditCommandSet(CommandComponent _baseHeight,
                          CommandComponent _zCorrection,
                          CommandComponent _levelCorrect,
                          CommandComponent _smoothing,
                          CommandComponent _noiseCut,
                          CommandComponent _invertHeight,
                          CommandComponent _numberSetting,
                          CommandComponent _copyDocument,
                          CommandComponent _copyChart,
                          CommandComponent _undo,
                          CommandComponent _xYOrigin,
                          CommandComponent _heightDistortionCorrect,
                          CommandComponent _cSVSavingSetting,
                          CommandComponent _transAppSetting,
                          CommandComponent _optoCombFilter,
                          CommandComponent _optoCombCurvedSurfaceCorrection)
        {
            // Assignments follow the parameter order, and the list below follows the same order.
            baseHeight = _baseHeight;
            zCorrection = _zCorrection;
            levelCorrect = _levelCorrect;
            smoothing = _smoothing;
            noiseCut = _noiseCut;
            invertHeight = _invertHeight;
            numberSetting = _numberSetting;
            copyDocument = _copyDocument;
            copyChart = _copyChart;
            undo = _undo;
            xYOrigin = _xYOrigin;
            heightDistortionCorrect = _heightDistortionCorrect;
            cSVSavingSetting = _cSVSavingSetting;
            transAppSetting = _transAppSetting;
            optoCombFilter = _optoCombFilter;
            optoCombCurvedSurfaceCorrection = _optoCombCurvedSurfaceCorrection;
            // There is no null check. A null argument makes its property return null and leaves a
            // null entry at that position in All.
            commands = new List<ICommandComponent>();
            commands.Add(baseHeight);
            commands.Add(zCorrection);
            commands.Add(levelCorrect);
            commands.Add(smoothing);
            commands.Add(noiseCut);
            commands.Add(invertHeight);
            commands.Add(numberSetting);
            commands.Add(copyDocument);
            commands.Add(copyChart);
            commands.Add(undo);
            commands.Add(xYOrigin);
            commands.Add(heightDistortionCorrect);
            commands.Add(cSVSavingSetting);
            commands.Add(transAppSetting);
            commands.Add(optoCombFilter);
            commands.Add(optoCombCurvedSurfaceCorrection);
        }

        /// <summary>
        /// Returns a new array on every call; the components inside are shared.
        /// </summary>
        public ICommandComponent[] All
        {
            // Changing the returned array does not affect the list. The copy always has sixteen
            // entries in constructor order.
            get { return commands.ToArray(); }
        }

        /// <summary>
        /// Each property returns the field set in the constructor, which is the same instance found
        /// at the matching position in All.
        /// </summary>
        public CommandComponent BaseHeightCommand
        {
            get { return baseHeight; }
        }
        public CommandComponent ZCorrectionCommand
        {
            get { return zCorrection; }
        }
        public CommandComponent LevelCorrectCommand
        {
            get { return levelCorrect; }
        }
        public CommandComponent SmoothingCommand
        {
            get { return smoothing; }
        }
        public CommandComponent NoiseCutCommand
        {
            get { return noiseCut; }
        }
        public CommandComponent InvertHeightCommand
        {
            get { return invertHeight; }
        }
        public CommandComponent NumberSettingCommand
        {
            get { return numberSetting; }
        }
        public CommandComponent CopyDocumentCommand
        {
            get { return copyDocument; }
        }
        public CommandComponent CopyChartCommand
        {
            get { return copyChart; }
        }
        public CommandComponent UndoCommand
        {
            get { return undo; }
        }
        public CommandComponent XYOriginCommand
        {
            get { return xYOrigin; }
        }
        public CommandComponent HeightDistortionCorrectCommand
        {
            get { return heightDistortionCorrect; }
        }
        public CommandComponent CSVSavingSettingCommand
        {
            get { return cSVSavingSetting; }
        }
        public CommandComponent TransAppSettingCommand
        {
            get { return transAppSetting; }
        }
        public CommandComponent OptoCombFilterCommand
        {
            get { return optoCombFilter; }
        }
        public CommandComponent OptoCombCurvedSurfaceCorrectionCommand
        {
            get { return optoCombCurvedSurfaceCorrection; }
        }
    }
}
