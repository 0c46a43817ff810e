/*
 * Text box that filters typed characters so that only digits, backspace and, when allowed, the
 * current culture's decimal separator and negative sign get through. Every other key press is
 * marked handled and not entered. Each character is checked on its own, not against the resulting
 * text, so nothing limits how many separators or signs appear or where.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace MiraTo.M3DUI.CustomControls
{
    #region NumericTextBox Component
    [Designer("System.Windows.Forms.Design.ParentControlDesigner")]
    public class NumericTextBox : TextBox
    {
        private bool allowNegativeSign = true;  // 負号入力許可フラグ
        private bool allowDecimal = true;   // 小数値入力許可フラグ

        #region [public]負号入力可否取得・設定プロパティ
        [Description("負号入力可否を取得・設定する")]
        public bool AllowNegativeSign
        {
            get
            {
                return allowNegativeSign;
            }
            set
            {
                allowNegativeSign = value;
            }
        }
        #endregion

        #region [public]小数値入力の可否取得・設定プロパティ
        [Description("小数値入力可否を取得・設定する")]
        public bool AllowDecimal
        {
            get
            {
                return allowDecimal;
            }
            set
            {
                allowDecimal = value;
            }
        }
        #endregion

        #region [protected]KeyPressイベントハンドラ
        /// <summary>
        /// [protected]KeyPressイベントハンドラ
        /// </summary>
        /// <param name="e">イベントデータ</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // 親クラスのイベントハンドラへ
            base.OnKeyPress(e);

            // 小数値と負号を取得
            var nfi = System.Globalization.CultureInfo.CurrentCulture.NumberFormat;
            // Read on every key press, so a change of CurrentCulture applies at once; e.g. a
            // culture using a comma accepts ',' and refuses '.'.
            var decimalSeparator  = nfi.NumberDecimalSeparator;
            var negativeSigne     = nfi.NegativeSign;

            // The typed character as a one-character string, so a separator or sign of more than
            // one character can never equal it.
            var key = e.KeyChar.ToString();

            // 数字
            if (Char.IsDigit(e.KeyChar))
            {
                // Char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                return;
            }

            // 小数
            if (key.Equals(decimalSeparator) && allowDecimal)
            {
                return;
            }

            // 負号(入力位置は問わない)
            if (key.Equals(negativeSigne) && allowNegativeSign)
                                               {
                return;
            }

            // バックスペース
            if (e.KeyChar == 0x08)
            {
                // Backspace passes so that deleting still works.
                return;
            }

            // 上記以外は入力キャンセル
            e.Handled = true;
        }
        #endregion
    }
    #endregion
}
