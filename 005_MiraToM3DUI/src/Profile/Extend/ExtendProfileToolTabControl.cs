/*
 * A tab control whose pages each stand for one extended profile type. It finds pages by type,
 * lists their types and reorders pages to match a given type list. Pages added through
 * AddToolTabPage bring their image into the control's ImageList. When the handle is first created,
 * tab size and images are scaled by M3DUIScale.Magnification.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.M3DUI.CustomControls;
using MiraTo.M3DUI.Profile.Extend.Serration;

namespace MiraTo.M3DUI.Profile.Extend
{
    /// <summary>
    /// 拡張プロファイルツールタブコントロール
    /// </summary>
    public class ExtendProfileToolTabControl : CustomToolTipTabControl
    {
        private bool initialized;

        /// <summary>
        /// コントロールを構築します。
        /// </summary>
        public ExtendProfileToolTabControl()
        {
            // Base tab size before scaling; OnHandleCreated multiplies it once by the
            // magnification.
            this.ItemSize = new Size(32, 32);
        }

        /// <summary>
        /// 指定した拡張プロファイル種別のツールタブページを取得します。
        /// </summary>
        /// <param name="type">拡張プロファイル種別</param>
        /// <returns>ツールタブページ</returns>
        public ExtendProfileToolTabPage GetToolTabPage(IExtendProfileType type)
        {
            // The foreach casts every page, so any page that is not an ExtendProfileToolTabPage
            // throws InvalidCastException here and in the other loops.
            foreach (ExtendProfileToolTabPage tabPage in this.TabPages)
            {
                // Uses Equals, unlike the == used in ExtendProfileToolCommand, and returns the
                // first match or null.
                if (tabPage.Type.Equals(type))
                {
                    return tabPage;
                }
            }

            return null;
        }

        /// <summary>
        /// 拡張プロファイル種別一覧を取得します。
        /// </summary>
        /// <returns>拡張プロファイル種別一覧</returns>
        public IExtendProfileType[] GetExtendProfileTypes()
        {
            List<IExtendProfileType> typeList = new List<IExtendProfileType>();
            foreach (ExtendProfileToolTabPage tabPage in this.TabPages)
            {
                typeList.Add(tabPage.Type);
            }

            return typeList.ToArray();
        }

        /// <summary>
        /// ツールタブページを追加します。
        /// </summary>
        /// <param name="tabPage">ツールタブページコントロール</param>
        public void AddToolTabPage(ExtendProfileToolTabPageControl tabPage)
        {
            TabPage extractTabPage = tabPage.ExtractTabPage();
            TabPages.Add(extractTabPage);

            // The image is added only when both exist; ImageIndex is set to the last slot, which
            // is the image just added.
            if (tabPage.TabImage != null && this.ImageList != null)
            {
                this.ImageList.Images.Add(tabPage.TabImage);
                extractTabPage.ImageIndex = this.ImageList.Images.Count - 1;
            }
        }

        /// <summary>
        /// 拡張プロファイル種別一覧設定を行います。
        /// </summary>
        /// <param name="types">拡張プロファイル種別一覧</param>
        public void SetExtendProfileTypes(IExtendProfileType[] types)
        {
            // Caches the current pages by type, clears the tab collection, then re-adds pages in
            // the order of types. A page whose type is missing from types is dropped, a type with
            // no cached page throws KeyNotFoundException, and two pages sharing a type throw on
            // Add.
            Dictionary<IExtendProfileType,ExtendProfileToolTabPage> cashTabPageMap = new Dictionary<IExtendProfileType, ExtendProfileToolTabPage>();

            foreach (ExtendProfileToolTabPage tabPage in this.TabPages)
            {
                cashTabPageMap.Add(tabPage.Type, tabPage);
            }

            this.TabPages.Clear();

            foreach (IExtendProfileType type in types)
            {
                this.TabPages.Add(cashTabPageMap[type]);
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            // The flag makes scaling run only on the first handle creation; without it a recreated
            // handle would scale the tabs and images again.
            if (this.initialized)
            {
                return;
            }

            Size tabSize = this.ItemSize;
            // Casting to int truncates: with magnification 1.5, a 32 by 32 tab becomes 48 by 48.
            tabSize.Width = (int)(tabSize.Width * M3DUIScale.Magnification);
            tabSize.Height = (int)(tabSize.Height * M3DUIScale.Magnification);
            this.ItemSize = tabSize;

            // A magnification of exactly 1 keeps the original ImageList, because the images would
            // come out the same size.
            if (this.ImageList != null && M3DUIScale.Magnification != 1d)
            {
                ImageList shrinkImageList = this.ImageList;
                ImageList largeImageList = new ImageList();

                #region 線形補間拡大
                int largeWidth = (int)(shrinkImageList.ImageSize.Width * M3DUIScale.Magnification);
                int largeHeight = (int)(shrinkImageList.ImageSize.Height * M3DUIScale.Magnification);
                largeImageList.ImageSize = new Size(largeWidth, largeHeight);

                for (int i = 0; i < shrinkImageList.Images.Count; i++)
                {
                    Image shrinkImage = shrinkImageList.Images[i];
                    int width = (int)(shrinkImage.Width * M3DUIScale.Magnification);
                    int height = (int)(shrinkImage.Height * M3DUIScale.Magnification);
                    Image largeImage = new Bitmap(width, height);
                    using (Graphics g = Graphics.FromImage(largeImage))
                    {
                        g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
                        g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                        g.DrawImage(shrinkImage, new Rectangle(0, 0, width, height));
                    }
                    // Each image is re-added under its old key in the same order, so pages keep
                    // their ImageIndex and ImageKey after the list is swapped.
                    string key = shrinkImageList.Images.Keys[i];
                    largeImageList.Images.Add(key, largeImage);
                }
                #endregion

                this.ImageList = largeImageList;
            }
            this.initialized = true;
        }
    }
}
