/*
 * Keeps a text flag anchored to a point on the 3D surface and holds two OpenGL label textures
 * built from the same text, font and colours: a main label and a cover label with Alpha set to
 * 100. Setting Text, BackColor, ForeColor or Font rebuilds both labels through UpdateLabel.
 * Between BeginUpdate and EndUpdate these rebuilds are held back, and EndUpdate runs one rebuild
 * at the end. The flag's base point is interpolated from the renderer's vertex grid, and its Z is
 * scaled by the Z ratio. The tip is raised above the base by the height scaled with camera
 * distance and perspective angle. Dispose releases both textures and drops the data and renderer
 * references.
 */
using System;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.D2Model.Roi;

namespace MiraTo.D3Viewer.Core.D3Model
{
    /// <summary>3次元モデルのフラグの実装クラスの抽象基底クラスです。</summary>
    public abstract partial class D3FlagBase : D3ModelBase
    {
        /// <summary>
        /// Source of ApplicationData, which supplies D3RatioZ for the base point and
        /// PerspectiveAngle for the tip height.
        /// </summary>
        private D3ViewerData m_data;
        /// <summary>
        /// The position calculations cast this to D3ViewOpenGL to read its vertex grid and current
        /// model-view translation.
        /// </summary>
        private IRenderer m_renderer;

        /// <summary>
        /// Starts empty, and UpdateLabel builds no label while the text is null or empty.
        /// </summary>
        private string m_text;
        /// <summary>
        /// Flag position in the vertex grid; both coordinates are truncated to int before the base
        /// vertex is interpolated.
        /// </summary>
        private PointD m_pos;
        /// <summary>
        /// X and Y are the tip's offset from the base point, and Z is the flag height exposed by
        /// Height and scaled in CalculateTipPosition.
        /// </summary>
        private Point3D m_tipPos;
        private Color m_backColor;
        private Color m_foreColor;
        private Font m_font;
        /// <summary>
        /// Main label texture, created or replaced by UpdateLabel when its texture size no longer
        /// matches the measured text.
        /// </summary>
        private LabelTextureOpenGL m_label;
        /// <summary>
        /// Second label with the same content as the main one, differing only by Alpha 100.
        /// </summary>
        private LabelTextureOpenGL m_coverLabel;
        /// <summary>
        /// Screen rectangle of the label; TipPosOnDisplay is taken from its bottom-left corner.
        /// </summary>
        private Rectangle m_labelRectOnDisplay;
        private double m_labelDepthOnDisplay;
        private Point m_posOnDisplay;
        /// <summary>
        /// True between BeginUpdate and EndUpdate, and while true UpdateLabel does nothing.
        /// </summary>
        private bool m_update;
        private float m_lineWidth;

        /// <summary>D3FlagBaseクラスをデータと表示エリアを定義してインスタンス化して新しいインスタンスを初期化します。</summary>
        /// <param name="data">3次元データ<see cref="MiraTo.D3Viewer.Core.D3ViewerData"/></param>
        /// <param name="renderer">3次元表示エリア<see cref="MiraTo.D3Viewer.Core.IRenderer"/></param>
        protected D3FlagBase(D3ViewerData data, IRenderer renderer)
        {
            // Set only after every field is initialised, so an exception part-way makes the
            // finally block dispose the base.
            bool flag = false;
            try
            {
                this.m_data = data;
                this.m_renderer = renderer;
                this.m_text = "";
                PointD point=PointD.Empty;
                this.m_pos =point;
                Color color=Color.White;
                this.m_backColor = color;
                Color color2=Color.Black;
                this.m_foreColor = color2;
                this.m_font = new Font("ＭＳ ゴシック", 10f);
                this.m_update = false;
                this.m_tipPos.X = 0.0;
                this.m_tipPos.Y = 0.0;
                // Default height 0.2, which CalculateTipPosition uses as tipZ.
                this.m_tipPos.Z = 0.2;
                this.m_lineWidth = 1f;
                flag = true;
            }
            finally
            {
                if (!flag)
                {
                    base.Dispose(true);
                }
            }
        }

        /// <summary>D3FlagBaseクラスのデフォルトコンストラクタです。</summary>
        protected D3FlagBase()
        {
        }

        #region Data

        /// <summary>クラスで保有して居るデータをしょしかします。</summary>
        private void Data()
        {
            // Clears the references and disposes each label once; a second call finds both labels
            // null and does nothing more.
            this.m_data = null;
            this.m_renderer = null;
            LabelTextureOpenGL m_label;
            if ((m_label = this.m_label) != null)
            {
            	this.m_label.Dispose();
            	this.m_label = null;
            }
            if ((m_label = this.m_coverLabel) != null)
            {
                this.m_coverLabel.Dispose();
                this.m_coverLabel = null;
            }
        }
			
        #endregion

		/// <summary>フラグに表示する文字列を取得、または設定します。</summary>
		public string Text
		{
			get
			{
				return this.m_text;
			}
			set
			{
				this.m_text = value;
				// Rebuilds the labels at once unless a BeginUpdate batch is open.
				this.UpdateLabel();
			}
		}

        /// <summary>フラグの高さを取得、または設定します。</summary>
        public double Height
        {
            get
            {
                return this.m_tipPos.Z;
            }
            set
            {
                // Does not rebuild the labels; the new height only affects the next tip
                // calculation.
                this.m_tipPos.Z = value;
            }
        }

		/// <summary>表示エリア上でのフラグの座標位置を取得します。</summary>
		public Point PositionOnDisplay
		{
			get
			{
				return this.m_posOnDisplay;
			}
		}

        public Rectangle LabelRectOnDisplay
        {
            get
            {
                return this.m_labelRectOnDisplay;
            }
        }

        /// <summary>表示エリア上でのフラグの位置を指す矢印の座標位置を取得します。</summary>
        public Point TipPosOnDisplay
        {
            get
            {
                // Bottom-left corner of the label rectangle, e.g. a rectangle at (10, 20) of size
                // 50x15 gives (10, 35).
                Point result = new Point(this.m_labelRectOnDisplay.Left, this.m_labelRectOnDisplay.Bottom);
                return result;
            }
        }

        /// <summary>フラグを描画したときの中心から見た、ラベルの奥行き座標を取得します。</summary>
        public double LabelDepthOnDisplay
        {
            get
            {
                return this.m_labelDepthOnDisplay;
            }
        }

        /// <summary>フラグの背景色を取得、または設定します。</summary>
        public Color BackColor
        {
            get
            {
                return this.m_backColor;
            }
            set
            {
                this.m_backColor = value;
                this.UpdateLabel();
            }
        }

        /// <summary>フラグの前景色を取得、または設定します。</summary>
        public Color ForeColor
        {
            get
            {
                return this.m_foreColor;
            }
            set
            {
                this.m_foreColor = value;
                this.UpdateLabel();

            }
        }

        /// <summary>フラグの表示位置</summary>
        protected double RawX
        {
            get
            {
                return this.m_pos.X;
            }
        }

        /// <summary>フラグの表示位置</summary>
        protected double RawY
        {
            get
            {
                return this.m_pos.Y;
            }
        }

        /// <summary>フラグの表示位置</summary>
        protected int IntX
        {
            get
            {
                // Truncates toward zero, e.g. 3.7 gives 3 and -0.5 gives 0.
                return (int)this.m_pos.X;
            }
        }

        /// <summary>フラグの表示位置</summary>
        protected int IntY
        {
            get
            {
                return (int)this.m_pos.Y;
            }
        }

        /// <summary>フラグの表示位置</summary>
        protected PointD RawPosition
        {
            get
            {
                return this.m_pos;
            }
            set
            {
                this.m_pos = value;
            }
        }

        /// <summary>フラグのフォントを取得、または設定します。</summary>
        public Font Font
        {
            get
            {
                return this.m_font;
            }
            set
            {
                // Stores a clone, so the caller keeps ownership of its own Font; value must not be
                // null because Clone is called on it.
                this.m_font = (Font)value.Clone();
                this.UpdateLabel();

            }
        }

        public float LineWidth
        {
            get { return m_lineWidth; }
            set { m_lineWidth = value; }
        }

        /// <summary>ラベルの更新を開始します。</summary>
        public void BeginUpdate()
        {
            // Sets the flag before touching the labels, so setters called inside the batch skip
            // rebuilding. Only labels not already updating receive BeginUpdate.
            this.m_update = true;
            LabelTextureOpenGL m_label;
				
            if ((m_label = this.m_label) != null && !m_label.IsUpdating)
            {
            	this.m_label.BeginUpdate();
            }
            if ((m_label = this.m_coverLabel) != null && !m_label.IsUpdating)
            {
            	this.m_coverLabel.BeginUpdate();
            }
        }

        /// <summary>ラベルの更新を終了します。</summary>
        public void EndUpdate()
        {
            // The flag is cleared before UpdateLabel so the rebuild actually runs. Labels still
            // updating from BeginUpdate get no inner Begin/End pair and are closed by the
            // EndUpdate calls below. Labels recreated during the rebuild are not updating and are
            // skipped.
            this.m_update = false;
            this.UpdateLabel();
            LabelTextureOpenGL m_label;
            if ((m_label = this.m_label) != null && m_label.IsUpdating)
            {
            	this.m_label.EndUpdate();
            }
            if ((m_label = this.m_coverLabel) != null && m_label.IsUpdating)
            {
            	this.m_coverLabel.EndUpdate();
            }
        }

        /// <summary>ラベルの左下へフラグの先端を移動します。</summary>
        public void MoveTip(Rectangle labelRect)
        {
        	// Passes the label's bottom-left corner to the Point overload of MoveTip.
        	Point m_pos = new Point(labelRect.Left, labelRect.Bottom);
        	this.MoveTip(m_pos);	
        }

        /// <summary>クラスで保有して居るフラグのラベルを更新します。</summary>
        private void UpdateLabel()
        {
            // With null or empty text, or inside a batch, the existing labels stay as they are.
            if (!(this.m_text == null) && !this.m_text.Equals("") && !this.m_update)
            {
                Size size = this.CalculateLabelSize();
                // An existing label is kept only when its texture size equals the size needed for
                // the newly measured text; otherwise it is disposed and rebuilt.
                Size textureSize = LabelTextureOpenGL.GetTextureSize(size);

                LabelTextureOpenGL labelOpenGl;
                if ((labelOpenGl = this.m_label) != null && labelOpenGl.TextureSize != textureSize)
                {
                    IDisposable labelOpenGlDisposable;
                    if ((labelOpenGlDisposable = this.m_label) != null)
                    {
                        labelOpenGlDisposable.Dispose();
                    }
                    this.m_label = null;
                }
                if (this.m_label == null)
                {
                    this.m_label = new LabelTextureOpenGL(size);
                }

                if ((labelOpenGl = this.m_coverLabel) != null && labelOpenGl.TextureSize != textureSize)
                {
                    IDisposable coverLabelOpenGlDisposable;
                    if ((coverLabelOpenGlDisposable = this.m_coverLabel) != null)
                    {
                        coverLabelOpenGlDisposable.Dispose();
                    }
                    this.m_coverLabel = null;
                }
                if (this.m_coverLabel == null)
                {
                    this.m_coverLabel = new LabelTextureOpenGL(size);
                }

                // Records whether each label is already in an outer batch, so only labels not
                // already updating are wrapped here and an outer batch is not closed early.
                bool isLabelOpenGlUpdating = this.m_label.IsUpdating;
                bool isCoverLabelOpenGlUpdating = this.m_coverLabel.IsUpdating;

                //Start 上下左右スクロール対応 2008.11.7
                if (!isLabelOpenGlUpdating)
                {
                    this.m_label.BeginUpdate();
                }
                if (!isCoverLabelOpenGlUpdating)
                {
                    this.m_coverLabel.BeginUpdate();
                }
                this.m_label.LabelSize = size;
                Color color=this.m_backColor;
                this.m_label.BackColor = color;
                this.m_label.Text = this.m_text;
                this.m_label.Font = this.m_font;
                Color color2=this.m_foreColor;
                this.m_label.TextColor = color2;
                this.m_coverLabel.LabelSize = size;
                Color color3=this.m_backColor;
                this.m_coverLabel.BackColor = color3;
                this.m_coverLabel.Text = this.m_text;
                this.m_coverLabel.Font = this.m_font;
                Color color4=this.m_foreColor;
                this.m_coverLabel.TextColor = color4;
                // The only setting that differs between the two labels.
                this.m_coverLabel.Alpha = 100;
                if (!isLabelOpenGlUpdating)
                {
                    this.m_label.EndUpdate();
                }
                if (!isCoverLabelOpenGlUpdating)
                {
                    this.m_coverLabel.EndUpdate();
                }
                		
                //End 上下左右スクロール対応 2008.11.7

            }
        }

        /// <summary>
        /// Measures the current text with the current font on a 1x1 bitmap and rounds each
        /// dimension up, e.g. 37.2 x 13.0 becomes 38 x 13.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        private Size CalculateLabelSize()
        {
            Size result;
            using (System.Drawing.Image image = new Bitmap(1, 1))
            using (Graphics graphics = Graphics.FromImage(image))
            {
                SizeF sizeF = graphics.MeasureString(this.m_text, this.m_font);
                result = new Size((int)Math.Ceiling((double)sizeF.Width), (int)Math.Ceiling((double)sizeF.Height));
            }
            return result;
        }

        private Point3D CalculateBasePosition()
        {
            // The position is truncated to whole grid cells before interpolation. The vertex Z is
            // multiplied by D3RatioZ, e.g. a ratio of 2 turns Z 5 into 10.
            D3ViewOpenGL d3ViewOpenGl = this.m_renderer as D3ViewOpenGL;
            int y = (int)this.m_pos.Y;
            int x = (int)this.m_pos.X;
            Point3D result = d3ViewOpenGl.Vertices.GetInterpolatedVertex(x, y);
            result.Z = (double)this.m_data.ApplicationData.D3RatioZ * result.Z;
            return result;
        }

        private Point3D CalculateTipPosition(Point3D @base)
        {
            // Uses the stored height (m_tipPos.Z) as tipZ.
            return this.CalculateTipPosition(this.m_tipPos.Z, @base);
        }

        private Point3D CalculateTipPosition(double tipZ, Point3D @base)
        {
            D3ViewOpenGL d3ViewOpenGl = this.m_renderer as D3ViewOpenGL;
            // Negates the model-view translation Z, giving the camera distance used to scale the
            // height.
            double num = -d3ViewOpenGl.CurrentModelView.TranslateMatrix[2, 3];
            // tipZ * 0.1 * distance / tan(angle / 2), with the angle in radians, e.g. tipZ 0.2,
            // distance 10 and angle pi/2 give 0.2 * 0.1 * 10 / 1 = 0.2. The height grows in
            // proportion to the camera distance.
            double tipHeight = tipZ * 0.1 * num / Math.Tan(this.m_data.ApplicationData.PerspectiveAngle * 0.5);
            Point3D result = default(Point3D);
            // With the default zero X and Y offsets, the tip sits straight above the base point.
            result.X = this.m_tipPos.X + @base.X;
            result.Y = this.m_tipPos.Y + @base.Y;
            result.Z = @base.Z + tipHeight;
            return result;
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.Data();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }
    }
}
