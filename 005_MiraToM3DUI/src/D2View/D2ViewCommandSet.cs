/*
 * Bundles the six command components of a 2D view (d3View, a D2DispModeIndex mode selection, a
 * checked fit toggle, reduce, magnify and x1) so callers can reach each one and change visibility
 * or enablement for all of them in one assignment.
 */
using MiraTo.M3DUI.CommandComponents;

namespace MiraTo.M3DUI.D2View
{
	public class D2ViewCommandSet
	{
		/// <summary>
		/// Callers in the same assembly can pass in components they already hold; the set keeps
		/// exactly these references from then on.
		/// </summary>
		internal D2ViewCommandSet(
			CommandComponent _d3ViewCommand, SelectedCommandComponent<D2DispModeIndex> _modeCommand,
			CheckedCommandComponent _fitCommand, CommandComponent _reduceCommand, CommandComponent _magnifyCommand,
			CommandComponent _x1Command)
		{
			d3ViewCommand = _d3ViewCommand;
			modeCommand = _modeCommand;
			fitCommand = _fitCommand;
			reduceCommand = _reduceCommand;
			magnifyCommand = _magnifyCommand;
			x1Command = _x1Command;
		}

		/// <summary>
		/// Each component starts as a fresh default instance.
		/// </summary>
		public D2ViewCommandSet() : this(
			new CommandComponent(), new SelectedCommandComponent<D2DispModeIndex>(),
			new CheckedCommandComponent(), new CommandComponent(), new CommandComponent(), new CommandComponent())
		{
		}

		/// <summary>
		/// Write-only: the value goes to all six components, and each component keeps its own
		/// state.
		/// </summary>
		public virtual bool Visible
		{
			set
			{
				d3ViewCommand.Visible = value;
				modeCommand.Visible = value;
				fitCommand.Visible = value;
				reduceCommand.Visible = value;
				magnifyCommand.Visible = value;
				x1Command.Visible = value;
			}
		}
		/// <summary>
		/// Only subclasses can switch all six on or off together, and they may override this.
		/// </summary>
		protected virtual bool Enabled
		{
			set
			{
				d3ViewCommand.Enabled = value;
				modeCommand.Enabled = value;
				fitCommand.Enabled = value;
				reduceCommand.Enabled = value;
				magnifyCommand.Enabled = value;
				x1Command.Enabled = value;
			}
		}

		public CommandComponent D3ViewCommand
		{
			get { return d3ViewCommand; }
		}

		public SelectedCommandComponent<D2DispModeIndex> ModeCommand
		{
			get { return modeCommand; }
		}

		public CheckedCommandComponent FitCommand
		{
			get { return fitCommand; }
		}

		public CommandComponent ReduceCommand
		{
			get { return reduceCommand; }
		}

		public CommandComponent MagnifyCommand
		{
			get { return magnifyCommand; }
		}

		public CommandComponent X1command
		{
			get { return x1Command; }
		}

		/// <summary>
		/// Readonly, so none of the six can be replaced after construction.
		/// </summary>
		private readonly CommandComponent d3ViewCommand;
		private readonly SelectedCommandComponent<D2DispModeIndex> modeCommand;
		private readonly CheckedCommandComponent fitCommand;
		private readonly CommandComponent reduceCommand;
		private readonly CommandComponent magnifyCommand;
		private readonly CommandComponent x1Command;
	}
}
