/*
 * Holds the commands for the horizontal cursors: the max/min switch and its mode, auto-follow, and
 * a profile and vertical cursor choice for each of the two cursors. Enabled state is worked out
 * from a chain of flags. The overall Enabled comes first, then MaxMinEnabled before
 * MaxMinModeEnabled, and AutoFollowEnabled before AutoFollowModeEnabled. Each flag setter stores
 * its value and calls ApplyEnabled, which works out every command again. Visibility of the four
 * follow-mode commands is set on its own through AutoFollowModeVisible.
 */
using MiraTo.M3DUI.CommandComponents;
using System.Windows.Forms;
using System.Collections.Generic;

namespace MiraTo.M3DUI.Profile
{
	/// <summary>
	/// ホリゾンタルカーソルの機能を管理するクラス
	/// <para>最大/最小、自動追尾、追尾モード指定を行う</para>
	/// </summary>
	public class HorizontalCursorCommandSet
	{
		// 内包インスタンス
		private readonly CheckedCommandComponent maxMinCommand;
		private readonly SelectedCommandComponent<HorizontalCursorMaxMinModeIndex> maxMinModeCommand;
		private readonly CheckedCommandComponent autoFollowCommand;
		private readonly SelectedCommandComponent<HorizontalCursorFollowLineIndex> cursor1FollowProfileCommand;
		private readonly SelectedCommandComponent<HorizontalCursorFollowVCursorIndex> cursor1FollowVCursorCommand;
		private readonly SelectedCommandComponent<HorizontalCursorFollowLineIndex> cursor2FollowProfileCommand;
		private readonly SelectedCommandComponent<HorizontalCursorFollowVCursorIndex> cursor2FollowVCursorCommand;

		// その他
		private readonly List<Control> autoFollowModeEnableLinkedControls;
		/// <summary>
		/// All flags start true, but the constructor does not call ApplyEnabled, so the commands
		/// keep their own default Enabled until a setter or AddAutoFollowModeEnableLinked runs.
		/// </summary>
		private bool enabled = true;
		private bool maxMinEnabled = true;
		private bool maxMinModeEnabled = true;
		private bool autoFollowEnabled = true;
		private bool autoFollowModeEnabled = true;
		private bool autoFollowModeVisible = true;

		#region プロパティ
		public CheckedCommandComponent MaxMinCommand => maxMinCommand;
		public SelectedCommandComponent<HorizontalCursorMaxMinModeIndex> MaxMinModeCommand => maxMinModeCommand;
		public CheckedCommandComponent AutoFollowCommand => autoFollowCommand;
		public SelectedCommandComponent<HorizontalCursorFollowLineIndex> Cursor1FollowProfileCommand => cursor1FollowProfileCommand;
		public SelectedCommandComponent<HorizontalCursorFollowVCursorIndex> Cursor1FollowVCursorCommand => cursor1FollowVCursorCommand;
		public SelectedCommandComponent<HorizontalCursorFollowLineIndex> Cursor2FollowProfileCommand => cursor2FollowProfileCommand;
		public SelectedCommandComponent<HorizontalCursorFollowVCursorIndex> Cursor2FollowVCursorCommand => cursor2FollowVCursorCommand;
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				// Setting any flag works out all commands again, not just the one it names, so the
				// order in which flags are set makes no difference.
				enabled = value;
				ApplyEnabled();
			}
		}
		public bool MaxMinEnabled
		{
			get { return maxMinEnabled; }
			set
			{
				maxMinEnabled = value;
				ApplyEnabled();
			}
		}
		public bool MaxMinModeEnabled
		{
			get { return maxMinModeEnabled; }
			set
			{
				maxMinModeEnabled = value;
				ApplyEnabled();
			}
		}
		public bool AutoFollowEnabled
		{
			get { return autoFollowEnabled; }
			set
			{
				autoFollowEnabled = value;
				ApplyEnabled();
			}
		}
		public bool AutoFollowModeEnabled
		{
			get { return autoFollowModeEnabled; }
			set
			{
				autoFollowModeEnabled = value;
				ApplyEnabled();
			}
		}
		
		/// <summary>
		/// This only shows or hides the four follow-mode commands; it does not touch Enabled or the
		/// linked controls, which stay visible.
		/// </summary>
		public bool AutoFollowModeVisible
		{
			get { return autoFollowModeVisible; }
			set
			{
				autoFollowModeVisible = value;
				cursor1FollowProfileCommand.Visible = autoFollowModeVisible;
				cursor1FollowVCursorCommand.Visible = autoFollowModeVisible;
				cursor2FollowProfileCommand.Visible = autoFollowModeVisible;
				cursor2FollowVCursorCommand.Visible = autoFollowModeVisible;
			}
		}
		#endregion

		// コンストラクタ
		public HorizontalCursorCommandSet()
		{
			maxMinCommand = new CheckedCommandComponent();
			maxMinModeCommand = new SelectedCommandComponent<HorizontalCursorMaxMinModeIndex>();
			autoFollowCommand = new CheckedCommandComponent();
			cursor1FollowProfileCommand = new SelectedCommandComponent<HorizontalCursorFollowLineIndex>();
			cursor1FollowVCursorCommand = new SelectedCommandComponent<HorizontalCursorFollowVCursorIndex>();
			cursor2FollowProfileCommand = new SelectedCommandComponent<HorizontalCursorFollowLineIndex>();
			cursor2FollowVCursorCommand = new SelectedCommandComponent<HorizontalCursorFollowVCursorIndex>();
			autoFollowModeEnableLinkedControls = new List<Control>();
		}

		#region メソッド
		/// <summary>
		/// The new control gets the current follow-mode state at once, and every later flag change
		/// reaches it through ApplyEnabled.
		/// </summary>
		public void AddAutoFollowModeEnableLinked(Control control)
		{
			autoFollowModeEnableLinkedControls.Add(control);
			ApplyEnabled();
		}
		#endregion

		// メソッド
		private void ApplyEnabled()
		{
			// A child command is enabled only when every flag above it is true. For example, with
			// enabled true and maxMinEnabled false, both max/min commands turn off whatever
			// maxMinModeEnabled holds.
			maxMinCommand.Enabled = enabled && maxMinEnabled;
			maxMinModeCommand.Enabled = enabled && maxMinEnabled && maxMinModeEnabled;
			autoFollowCommand.Enabled = enabled && autoFollowEnabled;
			// With autoFollowModeEnabled true but autoFollowEnabled false, enable is false, so all
			// four follow-mode commands and every linked control turn off.
			bool enable = enabled && autoFollowEnabled && autoFollowModeEnabled;
			cursor1FollowProfileCommand.Enabled = enable;
			cursor1FollowVCursorCommand.Enabled = enable;
			cursor2FollowProfileCommand.Enabled = enable;
			cursor2FollowVCursorCommand.Enabled = enable;
			foreach (var control in autoFollowModeEnableLinkedControls)
				control.Enabled = enable;
		}
	}
}
