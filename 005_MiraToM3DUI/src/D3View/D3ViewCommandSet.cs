/*
 * Groups the command components that drive a 3D view: a tab toggle, display mode, extended
 * controls, axes visibility, Z-ratio, colour, angle, lighting, XY clipping and resolution. Callers
 * either pass the individual components in or let the public constructor create fresh ones, while
 * the composite sets are built here from those parts. Write-only Visible and Enabled setters push
 * one flag down to every member, so the whole group shows, hides, enables or disables together.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.D3View
{
    public class D3ViewCommandSet
    {
        // タブを表示する/しないを切り替える
        readonly CommandComponent d2ViewCommand;
        // 3D図の見え方を切り替える
        readonly SelectedCommandComponent<D3DispModeIndex> modeCommand;
        /// <summary>
        /// Unlike the Z-ratio, angle, colour, lighting and clipping sets, which this class builds
        /// itself, the extended-control set is supplied whole by the caller.
        /// </summary>
        readonly D3ViewExtendControlCommandSet extendControlCommand;
        readonly CheckedCommandComponent visibleAxesCommand;
        readonly RatioZCommandSet ratioZCommands;
        readonly D3ColorCommandSet d3ColorCommands;
        readonly AngleCommandSet angleCommands;
        readonly LightingCommandSet lightingCommands;
        readonly XYClippingCommandSet xyClippingCommads;
        // 解像度
        readonly SelectedCommandComponent<ResolutionIndex> resolutionCommand;

        /// <summary>
        /// Internal, so only this assembly can inject existing components. The Z-ratio set wraps
        /// the reset and adjust commands, and the angle set wraps the fix-angle check command. The
        /// colour, lighting and clipping sets are always created empty here.
        /// </summary>
        internal D3ViewCommandSet(
            CommandComponent _d2ViewCommand,
            SelectedCommandComponent<D3DispModeIndex> _modeCommand,
            D3ViewExtendControlCommandSet _extendControlCommand,
            CheckedCommandComponent _visibleAxesCommand,
            CommandComponent _resetZRatioCommand,
            CommandComponent _adjustZRatioCommand,
            CheckedCommandComponent _fixAngleCommand,
            SelectedCommandComponent<ResolutionIndex> _resolutionCommand
        )
        {
            // タブを表示する/しないを切り替える
            d2ViewCommand = _d2ViewCommand;
            // 3D図の見え方を切り替える
            modeCommand = _modeCommand;
            extendControlCommand = _extendControlCommand;
            // 座標軸を見えるようにする
            visibleAxesCommand = _visibleAxesCommand;
            // X、Y、Z方向を適切な比率にする、Z方向の軸のサイズを見やすくする
            ratioZCommands = new RatioZCommandSet(_resetZRatioCommand, _adjustZRatioCommand);
            angleCommands = new AngleCommandSet(_fixAngleCommand);
            d3ColorCommands = new D3ColorCommandSet();
            lightingCommands = new LightingCommandSet();
            xyClippingCommads = new XYClippingCommandSet();
            // 解像度
            resolutionCommand = _resolutionCommand;
        }

        /// <summary>
        /// Chains to the internal constructor with a new component for each of the eight
        /// parameters, so the group is usable without any external wiring.
        /// </summary>
        public D3ViewCommandSet() : this(
                new CommandComponent(),
                new SelectedCommandComponent<D3DispModeIndex>(),
                new D3ViewExtendControlCommandSet(),
                new CheckedCommandComponent(),
                new CommandComponent(),
                new CommandComponent(),
                new CheckedCommandComponent(),
                new SelectedCommandComponent<ResolutionIndex>()
                )
        {
        }

        /// <summary>
        /// Runs this() first, then overwrites the angle and lighting sets with the caller's
        /// instances. Readonly fields may still be assigned inside a constructor body, so later
        /// Visible, Enabled and accessor calls all reach the supplied sets, not the ones this()
        /// created.
        /// </summary>
        protected D3ViewCommandSet(AngleCommandSet angleCommandSet, LightingCommandSet lightingCommandSet) : this()
        {
            angleCommands = angleCommandSet;
            lightingCommands = lightingCommandSet;
        }

        /// <summary>
        /// Write-only. Assigns the same value to all ten members, including nested sets that
        /// forward it to their own components. A member added later must be added here and in
        /// Enabled to follow the group.
        /// </summary>
        public virtual bool Visible
        {
            set
            {
                d2ViewCommand.Visible = value;
                modeCommand.Visible = value;
                extendControlCommand.Visible = value;
                visibleAxesCommand.Visible = value;
                ratioZCommands.Visible = value;
                angleCommands.Visible = value;
                d3ColorCommands.Visible = value;
                lightingCommands.Visible = value;
                xyClippingCommads.Visible = value;
                resolutionCommand.Visible = value;
            }
        }

        /// <summary>
        /// Protected, so only derived classes can enable or disable the group as a whole. Virtual,
        /// so an override can change how the flag is propagated.
        /// </summary>
        protected virtual bool Enabled
        {
            set
            {
                d2ViewCommand.Enabled = value;
                modeCommand.Enabled = value;
                extendControlCommand.Enabled = value;
                visibleAxesCommand.Enabled = value;
                ratioZCommands.Enabled = value;
                angleCommands.Enabled = value;
                d3ColorCommands.Enabled = value;
                lightingCommands.Enabled = value;
                xyClippingCommads.Enabled = value;
                resolutionCommand.Enabled = value;
            }
        }

        /// <summary>
        /// Each getter returns the stored instance, so callers configure the very components this
        /// group toggles.
        /// </summary>
        public CommandComponent D2ViewCommand { get => d2ViewCommand; }
        public SelectedCommandComponent<D3DispModeIndex> ModeCommand => modeCommand;
        public D3ViewExtendControlCommandSet ExtendControlCommands => extendControlCommand;
        public CheckedCommandComponent VisibleAxesCommand => visibleAxesCommand;
        public RatioZCommandSet RatioZCommands => ratioZCommands;
        public D3ColorCommandSet D3ColorCommands => d3ColorCommands;
        public AngleCommandSet AngleCommands => angleCommands;
        public LightingCommandSet LightingCommands => lightingCommands;
        public XYClippingCommandSet XYClippingCommands => xyClippingCommads;
        public SelectedCommandComponent<ResolutionIndex> ResolutionCommand => resolutionCommand;
    }

    /// <summary>
    /// Wraps one check command that switches 3D lighting. It mirrors the Visible/Enabled pattern of
    /// the other command sets so D3ViewCommandSet can toggle it like any other member.
    /// </summary>
    public class LightingCommandSet
    {
        private CheckedCommandComponent enabledCommand;

        public LightingCommandSet()
        {
            // ３次元のライトが有効／無効を切り替える
            enabledCommand = new CheckedCommandComponent();
        }

        /// <summary>
        /// Virtual so a derived set passed through the protected constructor can extend what
        /// showing or enabling lighting affects.
        /// </summary>
        public virtual bool Visible { set => enabledCommand.Visible = value; }
        public virtual bool Enabled { set => enabledCommand.Enabled = value; }
        public CheckedCommandComponent EnabledCommand => enabledCommand;
    }
}
