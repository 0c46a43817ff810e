/*
 * Wraps a single selection command for choosing an extended control, and exposes write-only
 * Visible and Enabled switches that pass straight through to it. The command comes from the caller
 * or is created by the parameterless constructor, and the field is readonly, so the instance stays
 * fixed for the lifetime of the set.
 */
namespace MiraTo.M3DUI.D3View
{
    /// <summary>
    /// m3D可視化コントロールエクステンドコントロールコマンド集に対する前提条件付き基本コマンドモデルを表すクラスです。
    /// </summary>
    public class D3ViewExtendControlCommandSet
    {
        private readonly CommandComponents.SelectedCommandComponent<D3ExtendControlIndex> extendControlCommand;

        /// <summary>
        /// m3D可視化コントロールエクステンドコントロールコマンド集に対する前提条件付き基本コマンドモデルを初期化します。
        /// </summary>
        internal D3ViewExtendControlCommandSet() : this(new CommandComponents.SelectedCommandComponent<D3ExtendControlIndex>())
        {
        }

        /// <summary>
        /// 指定したコマンドから、m3D可視化コントロールエクステンドコントロールコマンド集に対する前提条件付き基本コマンドモデルを初期化します。
        /// </summary>
        internal D3ViewExtendControlCommandSet(CommandComponents.SelectedCommandComponent<D3ExtendControlIndex> _extendControlCommand)
        {
            // The argument is stored as given without a null check, so it must not be null or the
            // Visible and Enabled setters will throw.
            this.extendControlCommand = _extendControlCommand;
        }

        /// <summary>
        /// 可視性を設定します。
        /// </summary>
        public bool Visible
        {
            // Write-only; the value is forwarded directly and not kept here.
            set
            {
                this.extendControlCommand.Visible = value;
            }
        }

        /// <summary>
        /// 指定不可から指定可能かを設定します。
        /// </summary>
        public virtual bool Enabled
        {
            set
            {
                // Only this one command is affected.
                this.extendControlCommand.Enabled = value;
            }
        }

        /// <summary>
        /// エクステンドコントロールコマンドを取得します。
        /// </summary>
        public CommandComponents.SelectedCommandComponent<D3ExtendControlIndex> ExtendControlCommand
        {
            get
            {
                return extendControlCommand;
            }
        }
    }
}
