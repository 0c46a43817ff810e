/*
 * Fills the 4-connected region of equal-valued pixels around a start point with a new value,
 * writing straight into the locked bitmap's pixel memory. Do checks the pixel format and hands
 * 8-bit indexed data to a stack-based fill; other formats are left untouched.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.Geometry
{
    public class FloodfillFilter
    {

        public FloodfillFilter()
        {
        }

        /// <summary>
        /// Only Format8bppIndexed is filled, and _color is truncated to a byte, so 300 becomes 44.
        /// </summary>
        public void Do(BitmapData _data, Point _start, int _color) 
        {
            PixelFormat type = _data.PixelFormat;
            if(type == PixelFormat.Format8bppIndexed)
            {
                FloodfillGray8(_data, new PointS(_start.X, _start.Y), (byte)_color);
            }
        }

        /// <summary>
        /// Pixel (x, y) sits at byte y*stride + x, because stride also counts any row padding; the
        /// value compared is the raw palette index, not a colour.
        /// </summary>
        private unsafe void FloodfillGray8(BitmapData _data, PointS _start, byte _color)
        {
            
            Size size = new Size(_data.Width, _data.Height);
            int stride = _data.Stride;
            IntPtr scan0 = _data.Scan0;
            
            // 起点の色を得る
            byte* pScan0 = (byte*)(void*)scan0;
            byte startColor = pScan0[_start.Y*stride + _start.X];

            // 塗りつぶす必要がなければ何もしない
            if(startColor == _color)
            {
                // Without this exit, recoloured pixels would still match startColor and would be
                // pushed again forever.
                return;
            }
            
            Stack<PointS> search = new Stack<PointS>();
            // Each pixel is recoloured when pushed rather than when popped, so it no longer
            // matches startColor and enters the stack at most once.
            pScan0[_start.Y*stride + _start.X] = _color;
            search.Push(_start);

            // Neighbours are tested right, down, left, up, and each bound check keeps the index
            // inside the image.
            while(search.Count > 0)
            {
                var now = search.Pop();

                // 右隣
                if(now.X < size.Width - 1)
                {
                    var rightP = new PointS(now.X + 1, (int)now.Y);
                    if(pScan0[rightP.Y * stride + rightP.X] == startColor)
                    {
                        pScan0[rightP.Y * stride + rightP.X] = _color;
                        search.Push(rightP);
                    }
                }

                // 下隣
                if(now.Y < size.Height - 1)
                {
                    var downP = new PointS(now.X, now.Y + 1);
                    if(pScan0[downP.Y*stride + downP.X] == startColor)
                    {
                        pScan0[downP.Y * stride + downP.X] = _color;
                        search.Push(downP);
                    }
                }

                // 左隣
                if(now.X > 0)
                {
                    var leftP = new PointS(now.X - 1, (int)now.Y);
                    if(pScan0[leftP.Y*stride + leftP.X] == startColor)
                    {
                        pScan0[leftP.Y*stride + leftP.X] = _color;
                        search.Push(leftP);
                    }
                }

                // 上隣
                if(now.Y > 0)
                {
                    var upP = new PointS(now.X, now.Y - 1);
                    if(pScan0[upP.Y*stride + upP.X] == startColor)
                    {
                        pScan0[upP.Y * stride + upP.X] = _color;
                        search.Push(upP);
                    }
                }
                
            }
        }
    }
}
