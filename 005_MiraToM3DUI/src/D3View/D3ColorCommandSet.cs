/*
 * Groups the three commands that drive color display (background color, pseudo color selection and
 * a mix ratio) so that callers can reach them as one set and switch them together. The constructor
 * creates all three, and the getters always hand back those same instances, so any change a caller
 * makes to a returned command is seen by every other holder of this set.
 */
namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// 色コマンド集に対する前提条件付き基本コマンドモデルを表すクラスです。
    /// </summary>
    public class D3ColorCommandSet
    {
        private CommandComponents.SelectedColorCommandComponent backColorCommand;
        private CommandComponents.SelectedCommandComponent<PseudoColorIndex> pseudoColorCommand;
        private CommandComponents.ValuedCommandComponent mixRatioCommand;

        /// <summary>
        /// 色コマンド集に対する前提条件付き基本コマンドモデルを初期化します。
        /// </summary>
        public D3ColorCommandSet()
        {
            // Each command is created here and never replaced, so the getters below never return
            // null.
            this.backColorCommand = new CommandComponents.SelectedColorCommandComponent();
            this.pseudoColorCommand = new CommandComponents.SelectedCommandComponent<PseudoColorIndex>();
            this.mixRatioCommand = new CommandComponents.ValuedCommandComponent();
            // The mix ratio is limited to the range 0 to 100, so a value such as 50 means a half
            // blend.
            this.mixRatioCommand.Minimum = 0.0d;
            this.mixRatioCommand.Maximum = 100.0d;
        }

        /// <summary>
        /// 可視性を設定します。
        /// </summary>
        public bool Visible
        {
            // Write-only; unlike Enabled, it changes only the pseudo color command, so the
            // background color and mix ratio commands keep their own visibility.
            set
            {
                this.pseudoColorCommand.Visible = value;
            }
        }

        /// <summary>
        /// 指定不可から指定可能かを設定します。
        /// </summary>
        public virtual bool Enabled
        {
            set
            {
                // All three commands receive the same flag, so setting false disables the whole
                // set at once.
                this.backColorCommand.Enabled = value;
                this.pseudoColorCommand.Enabled = value;
                this.mixRatioCommand.Enabled = value;
            }
        }

        /// <summary>
        /// 背景色コマンドを取得します。
        /// </summary>
        public CommandComponents.SelectedColorCommandComponent BackColorCommand
        {
            get
            {
                return backColorCommand;
            }
        }

        /// <summary>
        /// 疑似色コマンドを取得します。
        /// </summary>
        public CommandComponents.SelectedCommandComponent<PseudoColorIndex> PseudoColorCommand
        {
            get
            {
                return pseudoColorCommand;
            }
        }

        /// <summary>
        /// 混合レートコマンドを取得します。
        /// </summary>
        public CommandComponents.ValuedCommandComponent MixRatioCommand
        {
            get
            {
                return mixRatioCommand;
            }
        }
    }
}
