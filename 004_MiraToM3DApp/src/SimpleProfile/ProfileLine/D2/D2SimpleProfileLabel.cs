/*
 * Draws the measurement text for a profile line next to the line's start mark. When
 * DefaultLocation is true, it maps the start mark's bounds through the scale and offset of the
 * Graphics transform. It puts the text on the side of the mark away from the line's direction and
 * moves it above or below the mark if it would run outside clipRect. It then works back an Offset
 * from the drawn bounds. When DefaultLocation is false, the text is centred on the line start and
 * D2Label draws it. ProfileLine and ProfileLineDrawer must be set before Draw when DefaultLocation
 * is true.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

using MiraTo.D2Model.Drawing;
using MiraTo.D3Measurement.Profile;
using MiraTo.D3Measurement.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.ProfileLine.D2
{
    internal class D2SimpleProfileLabel : D2Label
    {
        public bool DefaultLocation { get; set; } = true;

        public D2SimpleProfileLineDrawer ProfileLineDrawer { get; set; }

        public SimpleProfileLine ProfileLine { get; set; }

        public override void Draw(Graphics g, Rectangle clipRect)
        {
            //表示情報
            if (!Enabled)
                return;

            if(DefaultLocation)
            {
                var line    = ProfileLine.Location;

                //文字列のRECT
                System.Drawing.SizeF size   = base.CalculateTextSize(g);

                //マーク描画範囲
                RectangleF markRect = ProfileLineDrawer.CalculateStartMarkDrawingBounds(g, line.Start);

                #region create mark rect

                Matrix markMat      = g.Transform;

                PointF markCenter   = new PointF(markRect.X + markRect.Width / 2, markRect.Y + markRect.Height / 2);

                // Only the scale elements [0] and [3] and the offsets are used, so rotation or
                // shear in the transform is ignored; e.g. centre X 100, scale 2, OffsetX 10 gives
                // markX 190.
                float markX         = markCenter.X * markMat.Elements[0] - markMat.OffsetX;
                float markY         = markCenter.Y * markMat.Elements[3] - markMat.OffsetY;
                float markWidth     = markRect.Width * markMat.Elements[0];
                float markHeight    = markRect.Height * markMat.Elements[3];

                RectangleF drawingMarkRect  = new RectangleF(markX - markWidth / 2, markY - markHeight / 2, markWidth, markHeight);

                #endregion create mark rect

                float x;

                bool reRect = false;

                #region calcurate X

                //左
                if (line.Start.X <= line.End.X)
                {
                    // When the line runs rightward or is vertical (start X ≤ end X), the text ends
                    // 5 units left of the mark; if it would begin left of clipRect, the vertical
                    // fallback is used instead.
                    x   = drawingMarkRect.Left - size.Width - 5;

                    if(x < clipRect.Left)
                        reRect  = true;
                }
                else
                {
                    // When the line runs leftward, the text starts 5 units right of the mark; if
                    // its right edge would pass clipRect.Right, the vertical fallback is used.
                    x   = drawingMarkRect.Right + 5;

                    if(x > clipRect.Right - size.Width)
                        reRect  = true;
                }


                #endregion calcurate X

                #region calcurate Y

                float y;
                if(reRect)
                {
                    // In the fallback, the text goes 5 units above the mark, or 5 units below it
                    // if that would cross the clip top.
                    y   = drawingMarkRect.Top - size.Height - 5;
                    if(y < clipRect.Top)
                        y   = drawingMarkRect.Bottom + 5;
                }
                else
                {
                    // Centres the text vertically on the mark: mark top 40, height 20 and text
                    // height 10 give y = 10 + 40 - 5 = 45.
                    y   = drawingMarkRect.Height / 2 + drawingMarkRect.Top - size.Height / 2;
                }


                #endregion calcurate Y

                RectangleF textRect = new RectangleF(x, y, size.Width, size.Height);

                DrawText(g, clipRect, textRect);

                #region Offset
                //オフセットを逆算する
                Matrix mat = g.Transform;

                // The offset is the label's centre, taken from DrawingBounds as it stands after
                // DrawText, minus the scaled start point with no translation; e.g. bounds left
                // 200, width 40 and start X 100 at scale 2 give 220 - 200 = 20.
                var offsetX = (DrawingBounds.Width / 2 + DrawingBounds.Left) - (line.Start.X * mat.Elements[0]);
                var offsetY = (DrawingBounds.Height / 2 + DrawingBounds.Top)  - (line.Start.Y * mat.Elements[3]);

                // Rounded because Point holds integers.
                Offset  = new Point((int)Math.Round(offsetX), (int)Math.Round(offsetY));
                #endregion Offset
            }
            else
            {
                // In manual placement the label is centred on the line start, and the base Draw
                // applies the stored Offset.
                TextAlign   = System.Drawing.ContentAlignment.MiddleCenter;
                Location    = ProfileLine.Location.Start;

                base.Draw(g, clipRect);
            }
        }

    }
}
