using System.Drawing;
using System.Windows.Forms;

namespace MiraTo.M3DUI.Profile
{
    /// <summary>
    /// プロファイルラインの位置設定ダイアログ。004 のファクトリが作るだけで、呼び出し側が使うメンバーはない (OK・キャンセルのみ)
    /// </summary>
    public class ProfileLineLocationSettingForm : Form
    {
        public ProfileLineLocationSettingForm()
        {
            PaletteLayout.Dialog(this, new Size(300, 120));
            PaletteLayout.OkCancelButtons(this);
        }
    }
}
