/*
 * A user control that hosts one inner D2ViewerControl and shows its 2D image in one of two modes:
 * fitted into the client area with margins, or at a given magnification with scroll bars. The Fit
 * flag picks the mode. UpdateControl applies it on Load, on Resize and whenever Fit changes, by
 * sizing and placing the inner control. The Magnification setter sizes the inner control from the
 * image size and switches to scroll mode. The image size is read from the inner control's
 * D3ViewerData.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DUI.D2View
{
    public partial class D2ViewerMagnifyableControl : UserControl
    {
        /// <summary>
        /// Raised from the Fit setter only when the value actually changes.
        /// </summary>
        public event EventHandler FitChanged;

        private D2ViewerControl d2ViewerControl;
        /// <summary>
        /// Starts true, matching the inner control's Fit set in the constructor.
        /// </summary>
        private bool fit = true;
        private ID2ViewerControlOperation operation;

        public D2ViewerMagnifyableControl()
        {
            InitializeComponent();

            d2ViewerControl = new D2ViewerControl();
            d2ViewerControl.Fit = true;
            // The inner control is the only child added here; UpdateControl and
            // AdjustInnerControlLocation set its size and position.
            this.Controls.Add(d2ViewerControl);
        }

        public D2ViewerControl InnerControl
        {
            get { return d2ViewerControl; }
        }

        /// <summary>
        /// Get/set display mode
        /// </summary>
        public bool Fit
        {
            get => fit;
            set
            {
                // Assigning the current value does nothing: there is no relayout and no event.
                if (fit != value)
                {
                    fit = value;
                    UpdateControl();
                    if (FitChanged != null)
                    {
                        FitChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Get/set magnification
        /// </summary>
        public double Magnification
        {
            get
            {
                var viewerSize = InnerControl.ClientSize;
                var imageSize = GetImageSize();

                // Ratio of the inner width to the image width. For example, a client width of 400
                // and an image width of 200 give 2.0. Only widths are compared, so the height
                // ratio is assumed to match.
                return (double)viewerSize.Width / imageSize.Width;
            }
            set
            {
                var imageSize = GetImageSize();
                // Sizes are truncated by the int cast. For example, a 300×200 image at 1.5 gives
                // 450×300.
                InnerControl.Size = new Size((int)(imageSize.Width * value),
                                             (int)(imageSize.Height * value));

                Fit = false; /* Fit に false を代入するだけだと、
                              *  値が変わっていなければ UpdateControl() が呼ばれないため、
                              *  直接 AdjustInnerControlLocation() を呼び出す。 */
                AdjustInnerControlLocation();
            }
        }

        /// <summary>
        /// 画像（CG）として書き出す
        /// </summary>
        /// <returns></returns>
        public Image GetImage()
        {
            return null;
        }

        /// <summary>
        /// スクロール
        /// </summary>
        /// <param name="_hScroll"></param>
        /// <param name="_vScroll"></param>
        public void ScrollAbsolute(int _hScroll, int _vScroll)
        {
            // Clamping keeps the values inside the bar's Minimum..Maximum range before they are
            // assigned.
            _hScroll = Math.Max(_hScroll, this.HorizontalScroll.Minimum);
            _hScroll = Math.Min(_hScroll, this.HorizontalScroll.Maximum);
            _vScroll = Math.Max(_vScroll, this.VerticalScroll.Minimum);
            _vScroll = Math.Min(_vScroll, this.VerticalScroll.Maximum);

            // Scroll 実施
            // 値が変化しない場合もあるため、2度代入を行う。
            this.HorizontalScroll.Value = _hScroll;
            this.HorizontalScroll.Value = _hScroll;
            this.VerticalScroll.Value = _vScroll;
            this.VerticalScroll.Value = _vScroll;
        }

        /// <summary>
        /// スクロール
        /// </summary>
        /// <param name="_hScroll"></param>
        /// <param name="_vScroll"></param>
        public void ScrollRelative(int _hScroll, int _vScroll)
        {
            // The offsets are added to the current positions, and ScrollAbsolute then clamps the
            // sums.
            ScrollAbsolute(this.HorizontalScroll.Value + _hScroll,
                           this.VerticalScroll.Value + _vScroll);
        }

        public void Render()
        {
            d2ViewerControl.Render();
        }

        public void SetOperation(ID2ViewerControlOperation operation)
        {
            this.operation = operation;
            // The operation is kept here and also passed on to the inner control.
            this.d2ViewerControl.SetOperation(this.operation);
        }

        //================================================================================
        // Events

        private void D2ViewerCtrl_Load(object sender, EventArgs e)
        {
            // Layout is suspended on both controls, so the resize and move of the inner control
            // are applied in one pass. The finally block resumes layout even if UpdateControl
            // throws.
            this.SuspendLayout();
            this.InnerControl.SuspendLayout();
            try
            {
                UpdateControl();
            }
            finally
            {
                this.InnerControl.ResumeLayout();
                this.ResumeLayout();
            }
        }

        private void D2ViewerCtrl_Resize(object sender, EventArgs e)
        {
            // Mono's auto scaling resizes inside InitializeComponent, before the viewer exists.
            if (d2ViewerControl is null) return;
            this.SuspendLayout();
            this.InnerControl.SuspendLayout();
            try
            {
                UpdateControl();
            }
            finally
            {
                this.InnerControl.ResumeLayout();
                this.ResumeLayout();
            }
        }

        //================================================================================
        // Implementation

        /// <summary>
        /// 現在の D2Viewer に表示されている 2D 図のサイズを取得する
        /// </summary>
        /// <returns></returns>
        private Size GetImageSize()
        {
            // D3ViewerData may be null before any data is shown. In that case the size falls back
            // to 0×0.
            var d3ViewerData = d2ViewerControl.D3ViewerData;

            return d3ViewerData?.ModelData.ImageSize ?? new Size(0, 0);
        }

        /// <summary>
        /// インスタンスVariableを再Settingし、D2Viewerの表示に反映する
        /// </summary>
        private void UpdateControl()
        {
            if (Fit)
            {
                // Fit時、Scrollを無効にする。
                this.AutoScroll = false;

                var controlSize = this.ClientSize;
                var imageSize = GetImageSize();

                // With a 600×300 client and a 400×400 image, aspect0 is 2 and aspect1 is 1, so the
                // left/right branch runs. The magnifier is 0.75, the inner size is 300×300 and
                // ofstX is 150.
                var aspect0 = (double)controlSize.Width / controlSize.Height;
                var aspect1 = (double)imageSize.Width / imageSize.Height;

                /* 余白を左右 or 上下に設ける */
                if (aspect0 > aspect1) /* 余白を左右に設ける */
                {
                    /* 画像の高さを、この MagnifyableControl の高さに合わせる */
                    var magnifer = (double)controlSize.Height / imageSize.Height;
                    var innerWidth = (int)(imageSize.Width * magnifer);
                    var innerHeight = controlSize.Height;

                    var ofstX = ((controlSize.Width - innerWidth) / 2);
                    var ofstY = 0;

                    this.InnerControl.Location = new Point(ofstX, ofstY);
                    this.InnerControl.Size = new Size(innerWidth, innerHeight);
                }
                else  /* 余白を上下に設ける */
                {
                    /* 画像の幅を、この MagnifyableControl の幅に合わせる */
                    var magnifer = (double)controlSize.Width / imageSize.Width;
                    var innerWidth = controlSize.Width;
                    // A 0×0 image makes aspect1 NaN. The comparison above is then false, so this
                    // branch runs with an infinite magnifier. The guard fills the client height
                    // instead of using that magnifier.
                    var innerHeight = imageSize.Width > 0 ? (int)(imageSize.Height * magnifer)
                                                          : controlSize.Height;

                    var ofstX = 0;
                    var ofstY = ((controlSize.Height - innerHeight) / 2);

                    this.InnerControl.Location = new Point(ofstX, ofstY);
                    this.InnerControl.Size = new Size(innerWidth, innerHeight);
                }
            }
            else
            {
                // 拡大・縮小が指定されているようなので、
                // Scroll を有効にする。
                this.AutoScroll = true;

                // In scroll mode the inner control keeps its last size and is only repositioned.
                AdjustInnerControlLocation();
            }
        }

        /// <summary>
        /// InnerControl を Control 内部の中心に配置しようとする
        /// </summary>
        private void AdjustInnerControlLocation()
        {
            // In an AutoScroll container a child's Left/Top are relative to the scrolled view.
            // Scrolling to the origin first makes the positions set below absolute; the saved
            // values are restored afterwards.
            var hScroll = HorizontalScroll.Value;
            var vScroll = VerticalScroll.Value;

            ScrollAbsolute(0, 0);
            try
            {
                /* InnerControl が Control の内部領域より小さい場合は、中央に配置する。
                 * そうでない場合は、(0, 0) に配置する。 */

                var clientSize = this.ClientSize;
                var innerSize = InnerControl.Size;

                if (innerSize.Width < clientSize.Width)
                {
                    // For example, a client width of 500 and an inner width of 300 give Left =
                    // 100. An inner control as wide as the client or wider sits at 0, so it can be
                    // scrolled.
                    InnerControl.Left = (clientSize.Width - innerSize.Width) / 2;
                }
                else
                {
                    InnerControl.Left = 0;
                }

                if (innerSize.Height < clientSize.Height)
                {
                    InnerControl.Top = (clientSize.Height - innerSize.Height) / 2;
                }
                else
                {
                    InnerControl.Top = 0;
                }
            }
            finally
            {
                // The position is restored in finally even if placement throws. ScrollAbsolute
                // clamps it to the range, which may have changed after the move.
                ScrollAbsolute(hScroll, vScroll);
            }
        }
    }
}
