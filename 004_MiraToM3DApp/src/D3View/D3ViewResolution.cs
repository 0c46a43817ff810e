using System;
using System.Drawing;
using MiraTo.D3Viewer.Core;
using MiraTo.M3DApp.M3DProperties;
using MiraTo.M3DUI.D3View;

namespace MiraTo.M3DApp.D3View
{
    /// <summary>
    /// 3Dビューの解像度 (表示する頂点の数) を解像度の段階から決めます。
    /// </summary>
    /// <remarks>
    /// The longer image side gets 640 (High), 320 (Middle) or 160 (Low) vertices, the shorter
    /// side keeps the image's aspect; neither side gets more vertices than the image has pixels,
    /// nor more divisions than the configured maximum resolution (when it is not empty).
    /// </remarks>
    public class D3ViewResolution : ID3ViewResolution
    {
        private readonly Size imageFullSize;
        private ResolutionIndex d3Resolution;

        public D3ViewResolution(Size imageFullSize)
        {
            this.imageFullSize = imageFullSize;
            this.d3Resolution = ResolutionIndex.High;
        }

        /// <summary>
        /// この解像度を作った画像のサイズ
        /// </summary>
        public Size ImageFullSize
        {
            get { return this.imageFullSize; }
        }

        /// <summary>
        /// 解像度の段階
        /// </summary>
        public ResolutionIndex D3Resolution
        {
            get { return this.d3Resolution; }
            set { this.d3Resolution = value; }
        }

        public Size GetResolution(Size imageSize)
        {
            return this.GetResolution(imageSize, this.d3Resolution);
        }

        /// <summary>
        /// 指定した段階での解像度を返します。
        /// </summary>
        public Size GetResolution(Size imageSize, ResolutionIndex index)
        {
            int vertices;
            switch (index)
            {
                case ResolutionIndex.Low:
                    vertices = 160;
                    break;
                case ResolutionIndex.Middle:
                    vertices = 320;
                    break;
                default:
                    vertices = 640;
                    break;
            }

            int longSide = Math.Max(imageSize.Width, imageSize.Height);
            if (longSide <= 0)
            {
                return imageSize;
            }
            double scale = Math.Min(1.0, (double)vertices / longSide);
            int width = Math.Max(2, (int)Math.Round(imageSize.Width * scale));
            int height = Math.Max(2, (int)Math.Round(imageSize.Height * scale));
            width = Math.Min(width, imageSize.Width);
            height = Math.Min(height, imageSize.Height);

            // The maximum resolution counts divisions, one less than the vertices.
            Size max = AppProperties.M3DConfig.D3ViewConfig.MaxResolution;
            if (!max.IsEmpty)
            {
                width = Math.Min(width, max.Width + 1);
                height = Math.Min(height, max.Height + 1);
            }
            return new Size(width, height);
        }

        public ID3ViewResolution Clone()
        {
            D3ViewResolution clone = new D3ViewResolution(this.imageFullSize);
            clone.d3Resolution = this.d3Resolution;
            return clone;
        }
    }
}
