/*
 * Binds the control to a D3ViewerData, keeps one cached display image for the picture box, and
 * draws snapshots with the 2D figures on top. SetData moves the event subscriptions to the new
 * data, disposes the previous cached image and asks GetDisplayImage for a new one. GetImage scales
 * the same image into a fresh bitmap and disposes it at once when it was created for that call.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
	public partial class D2ViewerControl
	{
		/// <summary>
		/// 表示するデータを設定し (null で外します)、表示する画像を作り直して再描画します。
		/// 別のデータに替わるときは、変更の通知の受け取りを付け替えます。
		/// </summary>
		public void SetData(D3ViewerData data)
		{
			// Passing the same data again skips the subscription change but still rebuilds the
			// image below, so SetData also serves as a refresh.
			if (!ReferenceEquals(data, this.m_data))
			{
				if (this.m_data != null)
				{
					this.m_data.Change -= new EventHandler(this.Data_Change);
					this.m_data.ModelData.Change -= new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
					this.m_data.ApplicationData.Change -= new D3ViewerApplicationDataChangedEventHandler(this.ApplicationData_Change);
				}
				this.m_data = data;
				if (data != null)
				{
					data.Change += new EventHandler(this.Data_Change);
					data.ModelData.Change += new D3ViewerModelDataChangedEventHandler(this.ModelData_Change);
					data.ApplicationData.Change += new D3ViewerApplicationDataChangedEventHandler(this.ApplicationData_Change);
					this.BackColor = data.ApplicationData.D2BackgroundColor;
					this.m_pPictureBox.BackColor = this.BackColor;
				}
			}
			// The picture box lets go of the old image before it is disposed.
			this.m_pPictureBox.Image = null;
			if (this.m_createdImage != null)
			{
				this.m_createdImage.Dispose();
				this.m_createdImage = null;
			}
			if (this.m_data != null)
			{
				bool created;
				Bitmap image = this.GetDisplayImage(out created);
				// Only an image flagged as created is kept in m_createdImage, so the next SetData
				// disposes only images that were made for this control.
				if (created)
				{
					this.m_createdImage = image;
				}
				this.m_pPictureBox.Image = image;
			}
			this.Render();
		}

		/// <summary>表示中の画像を size に拡大縮小し、2D の図形を重ねた画像を返します。</summary>
		public Image GetImage(Size size)
		{
			// Math.Max keeps the bitmap at least 1×1, because the Bitmap constructor throws for a
			// zero width or height.
			Bitmap result = new Bitmap(Math.Max(1, size.Width), Math.Max(1, size.Height));
			using (Graphics g = Graphics.FromImage(result))
			{
				g.Clear(this.BackColor);
				if (this.m_data != null)
				{
					bool created;
					Bitmap image = this.GetDisplayImage(out created);
					try
					{
						g.DrawImage(image, new Rectangle(Point.Empty, size));
					}
					finally
					{
						if (created)
						{
							image.Dispose();
						}
					}
				}
				this.m_d2ModelManager.Draw(g, new Rectangle(Point.Empty, size));
			}
			return result;
		}
	}
}
