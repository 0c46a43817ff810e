/*
 * Groups the command components behind a geometry view's controls so that a view and its handlers
 * can share them. The constructor creates every component once, and getter-only properties hand
 * out those same instances, so whatever one caller changes on a component, such as a checked
 * state, selection or value, every other holder of the set sees. No component is connected to
 * another here; any link between them is made by the callers.
 */
using System.Windows.Forms;
using MiraTo.D2Model;
using MiraTo.D3Viewer;
using MiraTo.M3DUI.CommandComponents;
using Logging;

namespace MiraTo.M3DUI.Geometry
{
    public class GeometryCommandSet
    {
        /// <summary>
        /// The decimal spin and the integer track are separate components, each given its own
        /// maximum in the constructor.
        /// </summary>
        private DecimalValuedCommandComponent cuttingSpinCommand;
        private ValuedCommandComponent cuttingTrackCommand;
        private CheckedCommandComponent displayObjectAreaCommand;
        private CheckedCommandComponent displaySelectedAreaCommand;
        private CheckedCommandComponent displayD3CutterCommand;

        /// <summary>
        /// The selection is typed by GeometryShapeIndex, so only members of that type can be the
        /// chosen measure type.
        /// </summary>
        private SelectedCommandComponent<GeometryShapeIndex> measureTypeCommand;

        private CommandComponent settingCommand;
        private CommandComponent moveTo0Command;
        private CommandComponent transferCommand;
     
        /// <summary>
        /// A nested command set for the document menu, built with this one and exposed whole rather
        /// than flattened into these fields.
        /// </summary>
        private GeometryDocumentMenuCommandSet documentMenuCommands;

        private CheckedCommandComponent labelVisibleCommand;

        private CommandComponent measureAllCommand;

        /// <summary>
        /// Every field is assigned here and nowhere else, so no property ever returns null.
        /// </summary>
        public GeometryCommandSet() : base()
        {
            cuttingSpinCommand = new DecimalValuedCommandComponent();
            // The minimum is not set here, so it stays at whatever the component's constructor
            // gives.
            cuttingSpinCommand.Maximum = 100;                   //DecimalValuedCommandComponent

            cuttingTrackCommand = new ValuedCommandComponent();
            cuttingTrackCommand.Maximum = 65535;                //ValuedCommandComponent

            displayObjectAreaCommand = new CheckedCommandComponent();
            displaySelectedAreaCommand = new CheckedCommandComponent();
            displayD3CutterCommand = new CheckedCommandComponent();

            measureTypeCommand = new SelectedCommandComponent<GeometryShapeIndex>();

            settingCommand = new CommandComponent();
            moveTo0Command = new CommandComponent();
            transferCommand = new CommandComponent();

            documentMenuCommands = new GeometryDocumentMenuCommandSet();

            labelVisibleCommand = new CheckedCommandComponent();         

            measureAllCommand = new CommandComponent();
        }    

        /// <summary>
        /// The properties have no setters, so a caller can change a component's state but cannot
        /// swap the component itself.
        /// </summary>
        public DecimalValuedCommandComponent CuttingSpinCommand { get => cuttingSpinCommand; }

        public ValuedCommandComponent CuttingTrackCommand { get => cuttingTrackCommand; }

        public CheckedCommandComponent DisplayObjectAreaCommand { get => displayObjectAreaCommand; }

        public CheckedCommandComponent DisplaySelectedAreaCommand { get => displaySelectedAreaCommand; }

        public CheckedCommandComponent DisplayD3CutterCommand { get => displayD3CutterCommand; }

        public SelectedCommandComponent<GeometryShapeIndex> MeasureTypeCommand { get => measureTypeCommand; }

        public CommandComponent SettingCommand { get => settingCommand; }

        public CommandComponent MoveTo0Command { get => moveTo0Command; }

        public CommandComponent TransferCommand { get => transferCommand; }

        public GeometryDocumentMenuCommandSet DocumentMenuCommands { get => documentMenuCommands; }

        public CheckedCommandComponent LabelVisibleCommand { get => labelVisibleCommand; }

        public CommandComponent MeasureAllCommand { get => measureAllCommand; }
    }
}
