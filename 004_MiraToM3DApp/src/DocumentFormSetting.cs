using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI;

namespace MiraTo.M3DApp
{
    /// <summary>
    /// パターン情報画面設定
    /// </summary>
    public class DocumentFormSetting : IDocumentFormSetting
    {
        /// <summary>
        /// ドキュメント表示モードを取得、設定します。
        /// </summary>
        public D3DocumentFormMode D3DocumentFormMode { get; set; } = D3DocumentFormMode.ShowD3D2;


        /// <summary>
        /// 右サイド2D・3D表示モード切り替えの分割位置
        /// </summary>
        public double DocumentFormSplitPos { get; set; } = -1;


        /// <summary>
        /// DocumentFormModeより設定を読み込み
        /// </summary>
        public void Reload(SettingsWrapper _setting)
        {
            // Zero or negative stored values keep the current mode, so an unset store leaves the
            // ShowD3D2 default.
            if (0 < _setting.D3DocumentFormMode)
            {
                this.D3DocumentFormMode = (D3DocumentFormMode)_setting.D3DocumentFormMode;
            }
            // Copied without a range check; the default of -1 is kept unless the store holds
            // another value.
            this.DocumentFormSplitPos = _setting.DocumentFormSplitPos;

        }
        /// <summary>
        /// DocumentFormModeより設定を保存
        /// </summary>
        public void Save(SettingsWrapper _setting)
        {
            _setting.D3DocumentFormMode = (int)this.D3DocumentFormMode;
            _setting.DocumentFormSplitPos = this.DocumentFormSplitPos;
        }

        /// <summary>
        /// 指定した設定の値をコピーします。
        /// </summary>
        public void Copy(IDocumentFormSetting src)
        {
            // A src of another IDocumentFormSetting type, or null, is ignored and leaves this
            // object unchanged.
            if (src is DocumentFormSetting dstDocumentForm)
            {
                this.D3DocumentFormMode = dstDocumentForm.D3DocumentFormMode;
                this.DocumentFormSplitPos = dstDocumentForm.DocumentFormSplitPos;
            }
        }
    }
}
