/*
 * Property grid editor that edits a value by picking one of the static FontAlias entries from a
 * drop-down list.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace MiraTo.M3DUI.CustomControls
{

    /// <summary>
    /// Ｍ３Ｄフォント用ＵＩ
    /// </summary>
	public class FontFamiryUITypeEditor : UITypeEditor
	{
        /// <summary>
        /// 初期化
        /// </summary>
        public FontFamiryUITypeEditor()
        {
        }

        /// <summary>
        /// 編集スタイルを取得する
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

        /// <summary>
        /// 値を編集する
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
		public override object EditValue(ITypeDescriptorContext context,IServiceProvider provider,object value)
		{
			// Without the editor service, e.g. outside a property grid drop-down, the value is
			// returned unchanged.
			IWindowsFormsEditorService srv = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			if(srv != null)
			{
                ListBox lb = new ListBox();
                lb.Items.AddRange(FontAlias);
				// Preselects the current value only if the list holds an equal entry.
				if(value != null && lb.Items.Contains(value))
				{
					lb.SelectedItem = value;
				}

				EventHandler FontSelectCallBack = (sender,e) =>
				{
					srv.CloseDropDown();
				};
				
				lb.Click += FontSelectCallBack;
				// DropDownControl blocks until the drop-down closes, whether by a click on the
				// list or otherwise; the handler is removed afterwards.
				srv.DropDownControl(lb);
				lb.Click -= FontSelectCallBack;

				// With no selection, e.g. when the FontAlias list is empty, the old value is kept.
				if(lb.SelectedItem == null)
				{
					return value;
				}

				return lb.SelectedItem;
			}

			return value;
		}
        /// <summary>
        /// Ｍ３Ｄフォントエイリアス
        /// </summary>
        public static FontAlias[] FontAlias { get; set; } = new FontAlias[0];
    }
}
