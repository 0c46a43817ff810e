/*
 * Draws a two-line text caption, showing the data file name and the model's comment, through a
 * D2Text; the class is marked obsolete. The caption is rebuilt from the shared viewer data on
 * every Draw and every Size read, so it follows the current file and comment. Drawing undoes the
 * graphics scale, so the text keeps its font size at any zoom.
 */
using System;

using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using MiraTo.D2Model.Drawing;
using System.IO;

namespace MiraTo.D3Viewer.Core.D2Model
{
    [Obsolete()]
    public class D2Comment : ID2Model
    {
        private D2Text m_text;
        private D3ViewerData m_data;
        /////////////////////////////////////////////////////////////////////////
        //公開プロパティ

        public D2Comment(D3ViewerData data)
        {
            m_text = new D2Text();
            m_data = data;
            m_text.Font = new Font("MS Gothic", 20);
        }

        public virtual Boolean Enabled
        {
            get { return m_text.Enabled; }
            set { m_text.Enabled = value; }
        }

        public Point Location
        {
            get { return m_text.Location; }
            set { m_text.Location = value; }
        }

        public Size Size
        {
            get {
                // Size depends on the text, so the text is refreshed before measuring.
                m_text.Text = GetString();
                return m_text.Size;
            }
        }

        public float FontSize
        {
            get { return m_text.Font.Size; }
            set
            {
                // The new font keeps the current family and style and changes only the size.
                Font tmpFont = new Font(m_text.Font.FontFamily, value, m_text.Font.Style);
                m_text.Font = tmpFont;
            }
        }

        public Color Color
        {
            get { return m_text.Color; }
            set { m_text.Color = value; }
        }

        public Color BackColor
        {
            get { return m_text.BackColor; }
            set { m_text.BackColor = value; }
        }

        /////////////////////////////////////////////////////////////////////////
        //公開メソッド

        public virtual void Draw(Graphics g, Rectangle clipRect)
        {
            // Elements 0 and 3 are the horizontal and vertical scale factors of the current
            // transform. Scaling by their inverse draws the text at its own pixel size, and the
            // second ScaleTransform restores the scale afterwards.
            float scaleX = g.Transform.Elements[0];
            float scaleY = g.Transform.Elements[3];
            g.ScaleTransform((float)(1 / scaleX), (float)(1 / scaleY));
            m_text.Text = GetString();
            m_text.Draw(g, clipRect);
            g.ScaleTransform((float)scaleX, (float)scaleY);
        }

        /////////////////////////////////////////////////////////////////////////
        //非公開メソッド

        private String GetString()
        {
            string[] labels = new string[] { "Data name : ", "Comment   : " };
            StringBuilder builder = new StringBuilder();

            builder.Append(labels[0]);
            // Only the file's name, without its folder, is shown, and only when a non-empty file
            // name is set.
            if (m_data.FileName != null && !m_data.FileName.Equals(""))
            {
                FileInfo info = new FileInfo(m_data.FileName);
                builder.Append(info.Name);
            }
            builder.Append("\n");

            // Each line break in the comment is followed by 12 spaces, the width of the label, so
            // continued lines line up under the first.
            string comment = m_data.ModelData.Comment.Replace("\n", "\n            ");
            builder.Append(labels[1]);
            builder.Append(comment);
            builder.Append("\n");
            return builder.ToString();
        }
    }
}
