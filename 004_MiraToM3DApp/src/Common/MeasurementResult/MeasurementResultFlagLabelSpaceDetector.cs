/*
 * Finds a free place for a rectangular label on a grid of bytes the size of the search area, where
 * 0 marks a free cell and byte.MaxValue marks a cell covered by one of the occupied rectangles
 * given to the constructor. Each public search first brings the grid up to date. ClearRegion wipes
 * it when the flags ask for it, and FillRect paints the occupied rectangles. The SearchSpace
 * overloads also go through BeginSearchSpace, whose FillGap marks free runs too narrow or too
 * short for the margin-padded label, which ties the grid to that label size until the next wipe.
 * Candidate positions are then stepped outward from a start point (along a line, along a rotated
 * axis, or vertically and then horizontally) and padded by the margin. A candidate is accepted
 * when it lies inside the search bounds and IsEmpty finds no occupied cell. A failed search, a
 * grid lost to allocation failure or Dispose, or a label larger than the area gives
 * Rectangle.Empty.
 */
using System;
using System.Linq;
using System.Drawing;
using MiraTo.D2Model;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
    /// <summary>
    /// MeasurementResultFlagLabelの空いているスペースを探す
    /// </summary>
    internal class MeasurementResultFlagLabelSpaceDetector : IDisposable
    {
        /// <summary>
        /// 検索領域
        /// </summary>
        private Rectangle srcRegion;

        /// <summary>
        /// 検索領域の横幅
        /// </summary>
        private int regionWidth;

        /// <summary>
        /// 検索領域の高さ
        /// </summary>
        private int regionHeight;

        /// <summary>
        /// 検索領域
        /// </summary>
        private byte[][] region;

        /// <summary>
        /// 占有矩形
        /// </summary>
        private Rectangle[] rects;

        /// <summary>
        /// 占有矩形を埋めたかどうか
        /// </summary>
        private bool fillRects = false;

        /// <summary>
        /// 隙間を埋めたかどうか
        /// </summary>
        private bool fillGap = true;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="size">検索領域のサイズ</param>
        /// <param name="_rects">占有矩形</param>
        public MeasurementResultFlagLabelSpaceDetector(Size size, Rectangle[] _rects)
        {
            // The area always starts at (0,0), so grid indices equal area coordinates and
            // region[y][x] is the cell at (x, y).
            srcRegion = new Rectangle(0, 0, size.Width, size.Height);
            regionWidth = srcRegion.Width;
            regionHeight = srcRegion.Height;
            try
            {
                // One byte array per row. If any allocation throws, the catch drops the partial
                // grid and returns before rects is set, and every search then returns
                // Rectangle.Empty through its region == null check.
                region = new byte[regionHeight][];
                for (int y = 0; y < regionHeight; y++)
                {
                    region[y] = new byte[regionWidth];
                }

            }
            catch
            {
                // メモリがなくなった場合
                region = null;
                // Collects the rows that were allocated before the failure, now that nothing
                // refers to them.
                GC.Collect();
                return;
            }
            // The array is kept by reference and only painted by FillRect during a search, so its
            // contents at the time of each grid rebuild are what count.
            rects = _rects;
        }

        #region IDisposable メンバ

        public void Dispose()
        {
            // Only the grid is released; afterwards every search returns Rectangle.Empty through
            // the region == null checks.
            region = null;
        }

        #endregion

        /// <summary>
        /// 検索領域
        /// </summary>
        public Rectangle Region
        {
            get { return srcRegion; }
        }

        /// <summary>
        /// 線上で矩形を移動させ、空いているスペースを探す
        /// </summary>
        /// <param name="_defaultRect">矩形</param>
        /// <param name="_basePoint">矩形の基準点</param>
        /// <param name="_searchLine">検索対象の線</param>
        /// <param name="_searchLimit1">省略された検索範囲の端点1</param>
        /// <param name="_searchLimit2">省略された検索範囲の端点2</param>
        /// <param name="margin">マージン</param>
        /// <returns>空いているスペース</returns>
        public Rectangle SearchSpaceOnLine(Rectangle _defaultRect, Point _basePoint, Line _searchLine, Point _searchLimit1, Point _searchLimit2, int margin)
        {
            // Slides _defaultRect so that its _basePoint lies on points of _searchLine, trying
            // positions alternately on both sides of the base point between the two limits. It
            // returns the shifted rectangle, without margin, at the first free spot, or
            // Rectangle.Empty.
            if (region == null)
            {
                return Rectangle.Empty;
            }

            // 空き領域に対し、矩形が大きすぎる場合は空いているスペースがない
            if (_defaultRect.Width > srcRegion.Width
                || _defaultRect.Height > srcRegion.Height)
            {
                return Rectangle.Empty;
            }

            // 同じ領域に対して何度も呼ばれることがあるため、隙間埋めは1回のみ
            if (fillGap)
            {
                // fillGap starts true and is set again by every FillGap, so the grid is wiped
                // whenever the previous search filled gaps for some label size. Consecutive
                // SearchSpaceOnLine calls find both flags settled and reuse the painted grid as it
                // is.
                ClearRegion();
            }

            // 同じ領域に対して何度も呼ばれることがあるため、占有矩形の塗りつぶしは1回のみ
            if (fillRects == false)
            {
                // FillRect paints every occupied rectangle and sets fillRects, so a following call
                // on the same grid skips this step.
                FillRect();
            }

            // 空いているスペースを検索する
            Rectangle retRect = Rectangle.Empty;

            // 検索範囲を決める
            bool heightBased = Math.Abs(_searchLimit1.Y - _searchLimit2.Y) >= Math.Abs(_searchLimit1.X - _searchLimit2.X);
            // heightBased is true when the limits differ at least as much in Y as in X; the walk
            // then steps Y and takes X from the line, otherwise it steps X and takes Y from the
            // line. Example: limits (45,10) and (55,90) give |dy| 80 >= |dx| 10, so Y is walked
            // within 10..90.
            int min;
            int max;
            int l1;
            int l2;
            if (heightBased)
            {
                // 上下端に開きが生じればX方向の範囲使用する
                min = Math.Min(_searchLimit1.Y, _searchLimit2.Y);
                max = Math.Max(_searchLimit1.Y, _searchLimit2.Y);
                // The walk starts one step away on each side of the base point, so for base Y 40
                // the order is 39, 41, 38, 42 and so on.
                l1 = (_basePoint.Y - 1);
                l2 = (_basePoint.Y + 1);
            }
            else
            {
                // 左右端に開きが生じればY方向の範囲使用する
                min = Math.Min(_searchLimit1.X, _searchLimit2.X);
                max = Math.Max(_searchLimit1.X, _searchLimit2.X);
                l1 = (_basePoint.X - 1);
                l2 = (_basePoint.X + 1);
            }

            // 開始点から交互に検索する
            bool tmpFind1 = false;
            // tmpFind1 and tmpFind2 mark a side as finished once its padded rectangle leaves the
            // grid; they do not mean that a space was found.
            bool tmpFind2 = false;
            // Runs while either cursor is still inside [min, max], and ends early once both sides
            // have hit the grid edge.
            while (((l1 >= min) || (l2 <= max)))
            {
                if (tmpFind1 && tmpFind2)
                {
                    break;
                }

                int tmpX1 = 0;
                int tmpY1 = 0;
                if ((l1 >= min) && (tmpFind1 == false))
                {
                    if (heightBased)
                    {
                        tmpY1 = l1;
                        // The line's X for this Y is passed through MathUtility.HalfAdjust and
                        // cast to int to get a grid column.
                        tmpX1 = (int)MathUtility.HalfAdjust(_searchLine.GetX(tmpY1));
                    }
                    else
                    {
                        tmpX1 = l1;
                        tmpY1 = (int)MathUtility.HalfAdjust(_searchLine.GetY(tmpX1));
                    }

                    Rectangle tmpRect1 = _defaultRect;
                    // The offset moves the label so that its base point lands on the line point;
                    // e.g. base (50,40) and line point (53,39) give an offset of (3,-1).
                    int xOffset = tmpX1 - _basePoint.X;
                    int yOffset = tmpY1 - _basePoint.Y;
                    tmpRect1.Offset(xOffset, yOffset);
                    // The margin padding is only for the occupancy test; the returned rectangle is
                    // rebuilt from _defaultRect without it.
                    tmpRect1.Offset(-margin, -margin);
                    tmpRect1.Width += margin * 2;
                    tmpRect1.Height += margin * 2;
                    // A padded rectangle counts as outside when Bottom reaches regionHeight or
                    // Right reaches regionWidth, so accepted positions keep off the last row and
                    // column. Once outside, this side is never tried again.
                    if (tmpRect1.Top < 0 || tmpRect1.Bottom >= regionHeight || tmpRect1.Left < 0 || tmpRect1.Right >= regionWidth)
                    {
                        tmpFind1 = true;
                    }
                    else if (IsEmpty(tmpRect1))
                    {
                        // The unpadded rectangle is returned at the same offset as the tested one.
                        retRect = _defaultRect;
                        retRect.Offset(xOffset, yOffset);
                        break;
                    }
                }

                int tmpX2 = 0;
                int tmpY2 = 0;
                // Mirror of the first side in the same loop turn; because side 1 is tested first,
                // at equal distance the smaller coordinate wins.
                if ((l2 <= max) && (tmpFind2 == false))
                {
                    if (heightBased)
                    {
                        tmpY2 = l2;
                        tmpX2 = (int)MathUtility.HalfAdjust(_searchLine.GetX(tmpY2));
                    }
                    else
                    {
                        tmpX2 = l2;
                        tmpY2 = (int)MathUtility.HalfAdjust(_searchLine.GetY(tmpX2));
                    }

                    Rectangle tmpRect2 = _defaultRect;
                    int xOffset = tmpX2 - _basePoint.X;
                    int yOffset = tmpY2 - _basePoint.Y;
                    tmpRect2.Offset(xOffset, yOffset);
                    tmpRect2.Offset(-margin, -margin);
                    tmpRect2.Width += margin * 2;
                    tmpRect2.Height += margin * 2;
                    if (tmpRect2.Top < 0 || tmpRect2.Bottom >= regionHeight || tmpRect2.Left < 0 || tmpRect2.Right >= regionWidth)
                    {
                        tmpFind2 = true;
                    }
                    else if (IsEmpty(tmpRect2))
                    {
                        retRect = _defaultRect;
                        retRect.Offset(xOffset, yOffset);
                        break;
                    }
                }

                // Both cursors move every turn; a side that is finished or past its limit is
                // simply skipped.
                l1--;
                l2++;
            }

            // Rectangle.Empty when neither side found room before both were exhausted.
            return retRect;
        }

        /// <summary>
        /// 矩形が空いている領域になるまで移動させる
        /// </summary>
        /// <param name="_regionBasePoint">基準点</param>
        /// <param name="_defaultRect">矩形</param>
        /// <param name="_basePoint">矩形の基準点</param>
        /// <param name="_margin">マージン</param>
        /// <returns>空いている領域</returns>
        public Rectangle SearchSpace(Point _regionBasePoint, Rectangle _defaultRect, Point _basePoint, int _margin)
        {
            // Searches along the axis from the source point _regionBasePoint through the label's
            // base point, in a frame rotated so that this axis points straight up. topOffset and
            // leftOffset keep the label's corner relative to its base point, so the label can be
            // rebuilt around any point the walk reaches.
            int topOffset = _defaultRect.Top - _basePoint.Y;
            int leftOffset = _defaultRect.Left - _basePoint.X;
            Size rectSize = _defaultRect.Size;

            // BeginSearchSpace also rebuilds the grid, runs FillGap for this label size and clamps
            // the padded label into the area.
            Rectangle innerRect = BeginSearchSpace(_defaultRect, _basePoint, _margin);
            if (innerRect.IsEmpty)
            {
                return Rectangle.Empty;
            }

            // 座標算出にmarginを含めないため一時的に除去する
            innerRect = RemoveMargin(innerRect, _margin);

            // The base point is moved by as much as the clamping moved the label, then its Y is
            // flipped to an upward axis; e.g. with regionHeight 200, a Y of 60 becomes 139.
            Point regionBasePoint = _basePoint;
            regionBasePoint.Offset(innerRect.X - _defaultRect.X, innerRect.Y - _defaultRect.Y);
            regionBasePoint.Y = regionHeight - regionBasePoint.Y - 1;

            Point srcBasePoint = _regionBasePoint;
            // The source point gets the same flip so that both points share the upward frame.
            srcBasePoint.Y = regionHeight - srcBasePoint.Y - 1;

            // angle is zero when the label base lies straight above the source and grows
            // counter-clockwise. e.g. source (100,99) and base (100,139) give Atan2(0, 40) = 0,
            // while a base straight to the left gives π/2.
            double angle = Math.Atan2(-(regionBasePoint.X - srcBasePoint.X), regionBasePoint.Y - srcBasePoint.Y);

            // 座標系を変換する
            Point offset = new Point(-srcBasePoint.X, -srcBasePoint.Y);

            // After translating by offset the source point is the origin, which the step limits
            // below rely on.
            srcBasePoint = Point.Empty;
            regionBasePoint.Offset(offset);
            int x = regionBasePoint.X;
            int y = regionBasePoint.Y;
            // Rotating by -angle puts the base point on the positive Y axis at its distance from
            // the source; with angle 0 the example base becomes (0,40).
            int nx = (int)MathUtility.HalfAdjust(x * Math.Cos(angle) + y * Math.Sin(angle));
            int ny = (int)MathUtility.HalfAdjust(-x * Math.Sin(angle) + y * Math.Cos(angle));
            regionBasePoint.X = nx;
            regionBasePoint.Y = ny;
            innerRect = Rectangle.Empty;

            // 見つけた点の座標に矩形を設定する
            int mdlx = (int)MathUtility.HalfAdjust(regionBasePoint.X * Math.Cos(angle) - regionBasePoint.Y * Math.Sin(angle));
            int mdly = (int)MathUtility.HalfAdjust(regionBasePoint.X * Math.Sin(angle) + regionBasePoint.Y * Math.Cos(angle));
            int mdlx2 = mdlx - offset.X;
            int mdly2 = mdly - offset.Y;

            // 座標系を反転する
            mdly2 = regionHeight - mdly2 - 1;

            innerRect = new Rectangle(mdlx2 + leftOffset, mdly2 + topOffset, rectSize.Width, rectSize.Height);
            Rectangle bounds = new Rectangle(0, 0, regionWidth, regionHeight);

            // upperMin is minus that distance (-40 in the example), so Check's steps toward the
            // source may go back as far as the source point but not past it, while steps away from
            // it are limited only by the grid.
            int upperMin = srcBasePoint.Y - regionBasePoint.Y;
            const int upperMax = Int32.MaxValue;
            int srcXOffset = 0;
            // Sideways offsets 0, 1, 2 and so on are tried until one gives a free spot or Check
            // reports that the column ran out within its first steps.
            while (true)
            {
                bool searching = Check(bounds, regionBasePoint, offset, topOffset, leftOffset, rectSize, _margin, angle, upperMin, upperMax, srcXOffset, out innerRect);
                if (!innerRect.IsEmpty || !searching)
                {
                    break;
                }

                srcXOffset++;
            }

            if (innerRect.IsEmpty)
            {
                // The second pass uses the same range on the other side, with offsets -1, -2 and
                // so on, since offset 0 was already walked.
                int lowerMin = srcBasePoint.Y - regionBasePoint.Y;
                const int lowerMax = Int32.MaxValue;
                srcXOffset = -1;
                while (true)
                {
                    bool searching = Check(bounds, regionBasePoint, offset, topOffset, leftOffset, rectSize, _margin, angle, lowerMin, lowerMax, srcXOffset, out innerRect);
                    if (!innerRect.IsEmpty || !searching)
                    {
                        break;
                    }

                    srcXOffset--;
                }

                if (innerRect.IsEmpty)
                {
                    // The third and fourth passes start on the source point and only step toward
                    // negative rotated Y, behind the source. The range [MinValue, 0] admits every
                    // backward step and no forward one.
                    regionBasePoint.Y = srcBasePoint.Y;
                    const int offsetMin = Int32.MinValue;
                    const int offsetMax = 0;
                    // These passes begin at sideways offsets 1 and -1 and grow outward from there.
                    srcXOffset = 1;
                    while (true)
                    {
                        bool searching = Check(bounds, regionBasePoint, offset, topOffset, leftOffset, rectSize, _margin, angle, offsetMin, offsetMax, srcXOffset, out innerRect);
                        if (!innerRect.IsEmpty || !searching)
                        {
                            break;
                        }

                        srcXOffset++;
                    }

                    if (innerRect.IsEmpty)
                    {
                        srcXOffset = -1;
                        while (true)
                        {
                            bool searching = Check(bounds, regionBasePoint, offset, topOffset, leftOffset, rectSize, _margin, angle, offsetMin, offsetMax, srcXOffset, out innerRect);
                            if (!innerRect.IsEmpty || !searching)
                            {
                                break;
                            }

                            srcXOffset--;
                        }
                    }
                }
            }

            // Check returns the padded rectangle, so the margin is stripped only on success and an
            // empty result stays empty.
            if (!innerRect.IsEmpty)
            {
                // marginを除去する
                innerRect = RemoveMargin(innerRect, _margin);
            }


            return innerRect;
        }

        /// <summary>
        /// 矩形が空いている領域になるまで移動させる
        /// </summary>
        /// <param name="_defaultRect">矩形</param>
        /// <param name="_basePoint">矩形の基準点</param>
        /// <param name="_margin">マージン</param>
        /// <param name="_borderX">境界のX座標</param>
        /// <param name="_leftThanBorder">矩形の基準点が境界のX座標より左の場合はTrue</param>
        /// <returns>空いている領域</returns>
        public Rectangle SearchSpace(Rectangle _defaultRect, Point _basePoint, int _margin, int _borderX, bool _leftThanBorder)
        {
            // Splits the area into four quadrants at column _borderX and row _basePoint.Y, then
            // searches them one at a time and returns the first free spot found, without margin.
            Rectangle innerRect = BeginSearchSpace(_defaultRect, _basePoint, _margin);
            if (innerRect.IsEmpty)
            {
                return Rectangle.Empty;
            }

            // 指定点を境界に4つの範囲を網羅するように領域情報を4部割する
            Rectangle retRect;
            Rectangle jointRect;
            Rectangle retJointRect;
            Rectangle jointRetRect;
            // When _leftThanBorder is true the order is upper-left, lower-left, upper-right,
            // lower-right. Otherwise it is lower-right, upper-right, lower-left, upper-left, where
            // upper means smaller Y.
            if (_leftThanBorder)
            {
                retRect = new Rectangle(0, 0, _borderX, _basePoint.Y);
                jointRect = new Rectangle(0, _basePoint.Y, _borderX, regionHeight - _basePoint.Y - 1);
                retJointRect = new Rectangle(_borderX, 0, regionWidth - _borderX - 1, _basePoint.Y);
                jointRetRect = new Rectangle(_borderX, _basePoint.Y, regionWidth - _borderX - 1, regionHeight - _basePoint.Y - 1);
            }
            else
            {
                retRect = new Rectangle(_borderX, _basePoint.Y, regionWidth - _borderX - 1, regionHeight - _basePoint.Y - 1);
                jointRetRect = new Rectangle(0, 0, _borderX, _basePoint.Y);
                retJointRect = new Rectangle(0, _basePoint.Y, _borderX, regionHeight - _basePoint.Y - 1);
                jointRect = new Rectangle(_borderX, 0, regionWidth - _borderX - 1, _basePoint.Y);
            }

            // 矩形が何処にあるかで領域を切り替える
            Rectangle[] bounds = { retRect, jointRect, retJointRect, jointRetRect };

            Rectangle rect = Rectangle.Empty;

            // 4部割された領域情報を元に空白を探す
            foreach (Rectangle bound in bounds)
            {
                // The padded label is pushed into the quadrant, first back from the right and
                // bottom edges and then forward from the left and top. e.g. in bound (0,0,50,30) a
                // label at X 45 with width 10 has Right 55 and moves to X 40. A label larger than
                // the quadrant cannot be contained there, so that quadrant yields Empty.
                Rectangle tmpRect = innerRect;

                if (tmpRect.Right > bound.Right)
                {
                    tmpRect.X += bound.Right - tmpRect.Right;
                }

                if (tmpRect.Left < bound.Left)
                {
                    tmpRect.X += bound.Left - tmpRect.Left;
                }

                if (tmpRect.Bottom > bound.Bottom)
                {
                    tmpRect.Y += bound.Bottom - tmpRect.Bottom;
                }

                if (tmpRect.Top < bound.Top)
                {
                    tmpRect.Y += bound.Top - tmpRect.Top;
                }

                // The first quadrant with a free spot wins, and the later ones are not searched.
                rect = SearchEmptyRectY(bound, tmpRect);
                if (rect.IsEmpty == false)
                {
                    break;
                }
            }

            // When no quadrant has room, rect stays Rectangle.Empty and is returned as is.
            return rect.IsEmpty ? Rectangle.Empty : RemoveMargin(rect, _margin);
        }

        /// <summary>
        /// 矩形が空いている領域になるまで移動させる
        /// </summary>
        /// <param name="_defaultRect">矩形</param>
        /// <param name="_basePoint">矩形の基準点</param>
        /// <param name="_margin">マージン</param>
        /// <returns>空いている領域</returns>
        public Rectangle SearchSpace(Rectangle _defaultRect, Point _basePoint, int _margin)
        {
            // Same as the quadrant search but with the whole grid as the only bound.
            Rectangle innerRect = BeginSearchSpace(_defaultRect, _basePoint, _margin);
            if (innerRect.IsEmpty)
            {
                return Rectangle.Empty;
            }

            Rectangle bounds = new Rectangle(0, 0, regionWidth, regionHeight);

            Rectangle rect = SearchEmptyRectY(bounds, innerRect);

            // As in the quadrant search, a failed search returns Rectangle.Empty.
            return rect.IsEmpty ? Rectangle.Empty : RemoveMargin(rect, _margin);
        }

        /// <summary>
        /// 矩形が空いている領域になるまで移動させるの前処理
        /// </summary>
        /// <param name="_defaultRect">矩形</param>
        /// <param name="_basePoint">矩形の基準点</param>
        /// <param name="_margin">マージン</param>
        /// <returns>マージンを含めた、領域内に収まる矩形</returns>
        private Rectangle BeginSearchSpace(Rectangle _defaultRect, Point _basePoint, int _margin)
        {
            // Set-up shared by the SearchSpace overloads: the same guards and grid rebuild as
            // SearchSpaceOnLine, then margin padding, gap filling for the padded size and clamping
            // into the area.
            if (region == null)
            {
                return Rectangle.Empty;
            }

            // 空き領域に対し、矩形が大きすぎる場合は空いているスペースがない
            if (_defaultRect.Width > srcRegion.Width || _defaultRect.Height > srcRegion.Height)
            {
                return Rectangle.Empty;
            }

            // 同じ領域に対して何度も呼ばれることがあるため、隙間埋めは1回のみ
            if (fillGap)
            {
                ClearRegion();
            }

            // 同じ領域に対して何度も呼ばれることがあるため、占有矩形の塗りつぶしは1回のみ
            if (fillRects == false)
            {
                FillRect();
            }

            // FillGap uses the padded size, so a free run wide enough for the bare label but not
            // for label plus margins is marked occupied. It also sets fillGap, so the next search
            // rebuilds the grid.
            Rectangle innerRect = AddMargin(_defaultRect, _margin);
            FillGap(innerRect.Width, innerRect.Height);

            // 矩形が領域内にあるように調整する
            if (innerRect.Left < srcRegion.Left)
            {
                innerRect.X = srcRegion.Left;
            }
            else if (innerRect.Right > srcRegion.Right)
            {
                innerRect.X = srcRegion.Right - innerRect.Width;
            }

            if (innerRect.Top < srcRegion.Top)
            {
                innerRect.Y = srcRegion.Top;
            }
            else if (innerRect.Bottom > srcRegion.Bottom)
            {
                innerRect.Y = srcRegion.Bottom - innerRect.Height;
            }

            return innerRect;
        }

        /// <summary>
        /// 矩形を拡張する
        /// </summary>
        /// <param name="rect">矩形</param>
        /// <param name="margin">拡張する幅</param>
        /// <returns>拡張した矩形</returns>
        private Rectangle AddMargin(Rectangle rect, int margin)
        {
            // Grows the rectangle by margin on every side; e.g. (10,20,30,15) with margin 3
            // becomes (7,17,36,21).
            rect.Offset(-margin, -margin);
            rect.Width += margin * 2;
            rect.Height += margin * 2;

            return rect;
        }

        /// <summary>
        /// 矩形から指定分除去する
        /// </summary>
        /// <param name="rect">矩形</param>
        /// <param name="margin">除去する幅</param>
        /// <returns>除去した矩形</returns>
        private Rectangle RemoveMargin(Rectangle rect, int margin)
        {
            // Exact inverse of AddMargin: (7,17,36,21) with margin 3 gives back (10,20,30,15).
            rect.Offset(margin, margin);
            rect.Width -= margin * 2;
            rect.Height -= margin * 2;

            return rect;
        }

        /// <summary>
        /// 矩形内の全ての要素がFalseであるかを検査する
        /// </summary>
        /// <param name="bound">検索領域</param>
        /// <param name="basePoint">矩形の開始位置</param>
        /// <param name="offset">矩形の開始位置からのオフセット</param>
        /// <param name="rectTopOffset">矩形のtop座標</param>
        /// <param name="rectLeftOffset">矩形のleft座標</param>
        /// <param name="rectSize">矩形のサイズ</param>
        /// <param name="margin">矩形のサイズに含まれる余白</param>
        /// <param name="angle">angleで指定された角度だけ反時計回りに回転した座標系を検索する</param>
        /// <param name="yOffsetMin">矩形の位置のYオフセットの最小値</param>
        /// <param name="yOffsetMax">矩形の位置のYオフセットの最大値</param>
        /// <param name="srcXOffset">回転前の元座標のXオフセット</param>
        /// <param name="emptyRect">矩形のすべての要素がFalseである矩形</param>
        /// <returns>空いている矩形が見つかった場合、または検索を続ける余地がある場合はTrue</returns>
        private bool Check(Rectangle bound, Point basePoint, Point offset, int rectTopOffset, int rectLeftOffset, Size rectSize, int margin, double angle, int yOffsetMin, int yOffsetMax, int srcXOffset, out Rectangle emptyRect)
        {
            // Walks along the rotated frame's Y axis at sideways offset srcXOffset from basePoint,
            // alternating one step toward smaller rotated Y and one toward larger. Each point is
            // mapped back into the grid and the padded label is placed there.
            emptyRect = Rectangle.Empty;

            // up and dw say whether each direction is still live. A direction ends when its step
            // leaves [yOffsetMin, yOffsetMax] or its padded label leaves bound.
            bool up = true;
            bool dw = true;
            int count;
            for (count = 0; up || dw;)
            {
                if (up)
                {
                    // At count 0 this direction tests the start point itself, which the other
                    // direction skips through its count > 0 guard.
                    if (-count >= yOffsetMin && -count <= yOffsetMax)
                    {
                        // 回転した座標を求める
                        int svdlx = basePoint.X + srcXOffset;
                        int svdly = basePoint.Y - count;
                        // Rotating by +angle undoes the caller's rotation, and subtracting offset
                        // adds the source point back.
                        int mdlx = (int)MathUtility.HalfAdjust(svdlx * Math.Cos(angle) - svdly * Math.Sin(angle));
                        int mdly = (int)MathUtility.HalfAdjust(svdlx * Math.Sin(angle) + svdly * Math.Cos(angle));
                        int mdlx2 = mdlx - offset.X;
                        int mdly2 = mdly - offset.Y;

                        // 座標系を反転する
                        mdly2 = regionHeight - mdly2 - 1;

                        // 見つけた点の座標に矩形を設定する
                        Rectangle rect = new Rectangle(mdlx2 + rectLeftOffset, mdly2 + rectTopOffset, rectSize.Width, rectSize.Height);
                        // Padding is added after placement, so emptyRect includes the margin and
                        // the caller removes it.
                        rect = AddMargin(rect, margin);

                        // The whole padded label must lie inside bound; otherwise this direction
                        // stops.
                        if (!bound.Contains(rect))
                        {
                            up = false;
                        }
                        else if (IsEmpty(rect))
                        {
                            // 空いていればこれで完了
                            emptyRect = rect;
                            break;
                        }
                    }
                    else
                    {
                        up = false;
                    }
                }

                if (count > 0 && dw)
                {
                    if (count >= yOffsetMin && count <= yOffsetMax)
                    {
                        // 回転した座標を求める
                        int srvdlx = basePoint.X + srcXOffset;
                        int srvdly = basePoint.Y + count;
                        int mdlx = (int)MathUtility.HalfAdjust(srvdlx * Math.Cos(angle) - srvdly * Math.Sin(angle));
                        int mdly = (int)MathUtility.HalfAdjust(srvdlx * Math.Sin(angle) + srvdly * Math.Cos(angle));
                        int mdlx2 = mdlx - offset.X;
                        int mdly2 = mdly - offset.Y;

                        // 座標系を反転する
                        mdly2 = regionHeight - mdly2 - 1;

                        // 見つけた点の座標に矩形を設定する
                        Rectangle rect = new Rectangle(mdlx2 + rectLeftOffset, mdly2 + rectTopOffset, rectSize.Width, rectSize.Height);
                        rect = AddMargin(rect, margin);

                        if (!bound.Contains(rect))
                        {
                            dw = false;
                        }
                        else if (IsEmpty(rect))
                        {
                            // 空いていればこれで完了
                            emptyRect = rect;
                            break;
                        }
                    }
                    else
                    {
                        dw = false;
                    }
                }

                if (!up && !dw)
                {
                    break;
                }

                count++;
            }

            // True when a spot was found or count reached at least 2 before both directions
            // stopped. A column whose walk ends at count 0 or 1 returns false, which the callers
            // take as the end of their sideways sweep.
            return !emptyRect.IsEmpty || count > 1;
        }

        /// <summary>
        /// 矩形を移動させ、空いている領域を探す
        /// </summary>
        /// <param name="bounds">検索領域</param>
        /// <param name="rect">矩形領域</param>
        /// <returns>空いている領域</returns>
        private Rectangle SearchEmptyRectY(Rectangle bounds, Rectangle rect)
        {
            // Moves the padded rectangle away from its start in a fixed order and returns the
            // first position fully inside bounds with no occupied cell. It first shifts straight
            // up and down at growing distance. Then, for each horizontal distance, it tries
            // straight left and right, followed by the four diagonals at growing vertical
            // distance.
            int offsetY = 1;
            while (true)
            {
                Rectangle mdlup = rect;
                Rectangle mdldw = rect;
                mdlup.Offset(0, -offsetY);
                mdldw.Offset(0, offsetY);

                // At each distance up is tried before down, so ties go to the smaller Y.
                bool up = bounds.Contains(mdlup);
                if (up && IsEmpty(mdlup))
                {
                    return mdlup;
                }
                bool dw = bounds.Contains(mdldw);
                if (dw && IsEmpty(mdldw))
                {
                    return mdldw;
                }

                // The vertical phase ends only when both shifted rectangles have left bounds.
                if (!up && !dw)
                {
                    break;
                }

                offsetY++;
            }

            int offsetX = 1;
            while (true)
            {
                Rectangle mdlw1 = rect;
                Rectangle mdle1 = rect;
                mdlw1.Offset(-offsetX, 0);
                mdle1.Offset(offsetX, 0);

                bool w1 = bounds.Contains(mdlw1);
                if (w1 && IsEmpty(mdlw1))
                {
                    return mdlw1;
                }
                bool e1 = bounds.Contains(mdle1);
                if (e1 && IsEmpty(mdle1))
                {
                    return mdle1;
                }

                // When both pure horizontal shifts at this distance leave bounds, the search ends
                // with Rectangle.Empty.
                if (!w1 && !e1)
                {
                    break;
                }

                offsetY = 1;
                while (true)
                {
                    Rectangle mdlw2 = rect;
                    Rectangle mdle2 = rect;
                    Rectangle mdlw3 = rect;
                    Rectangle mdle3 = rect;
                    mdlw2.Offset(-offsetX, -offsetY);
                    mdle2.Offset(offsetX, -offsetY);
                    mdlw3.Offset(-offsetX, offsetY);
                    mdle3.Offset(offsetX, offsetY);

                    // At each vertical distance the diagonal order is upper-left, upper-right,
                    // lower-left, lower-right.
                    bool w2 = bounds.Contains(mdlw2);
                    if (w2 && IsEmpty(mdlw2))
                    {
                        return mdlw2;
                    }
                    bool e2 = bounds.Contains(mdle2);
                    if (e2 && IsEmpty(mdle2))
                    {
                        return mdle2;
                    }
                    bool w3 = bounds.Contains(mdlw3);
                    if (w3 && IsEmpty(mdlw3))
                    {
                        return mdlw3;
                    }
                    bool e3 = bounds.Contains(mdle3);
                    if (e3 && IsEmpty(mdle3))
                    {
                        return mdle3;
                    }

                    // This ring ends when all four diagonals have left bounds, and then the
                    // horizontal distance grows by one.
                    if (!w2 && !e2 && !w3 && !e3)
                    {
                        break;
                    }

                    offsetY++;
                }

                offsetX++;
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// 矩形を移動させ、空いている領域を探す
        /// </summary>
        /// <param name="bounds">検索領域</param>
        /// <param name="rect">矩形領域</param>
        /// <param name="border">領域の境界を表す一次関数</param>
        /// <param name="upperBorder">矩形を領域の境界より上側で検索する場合はTrue</param>
        /// <param name="leftPriority">検索する場合に左を優先する場合はtrue</param>
        /// <returns>空いている領域</returns>
        private Rectangle SearchEmptyRectY(Rectangle bounds, Rectangle rect, LinearFunctionD border, bool upperBorder, bool leftPriority)
        {
            Rectangle mdlandt = rect;

            int mdly = regionHeight - (int)MathUtility.HalfAdjust(border.Calc(mdlandt.X)) - 1;

            if (upperBorder && mdlandt.Bottom > mdly)
            {
                mdlandt.Offset(0, mdly - mdlandt.Bottom);
            }
            else if (upperBorder == false && mdlandt.Top < mdly)
            {
                mdlandt.Offset(0, mdly - mdlandt.Top);
            }

            bool rUp = true;
            bool rDw = true;

            // 矩形を上下に移動させながら近似式の上側か下側を探す
            int yOffset = 1;
            while (rUp || rDw)
            {
                if (rUp)
                {
                    Rectangle rUpperRect = mdlandt;
                    rUpperRect.Offset(0, -yOffset);
                    bool empty;
                    IsEmpty(bounds, rUpperRect, mdly, upperBorder, out rUp, out empty);
                    if (empty)
                    {
                        return rUpperRect;
                    }
                }

                if (rDw)
                {
                    Rectangle rLowerRect = mdlandt;
                    rLowerRect.Offset(0, yOffset);
                    bool empty;
                    IsEmpty(bounds, rLowerRect, mdly, upperBorder, out rDw, out empty);
                    if (empty)
                    {
                        return rLowerRect;
                    }
                }

                yOffset++;
            }

            // 優先する横方向で移動させる
            int dir = (leftPriority ? -1 : 1);
            for (int i = 0; i < 2; i++)
            {
                int xOffset = 1;
                while (true)
                {
                    Rectangle rSlidingRectLine = rect;
                    rSlidingRectLine.Offset(xOffset * dir, 0);
                    int slidingRectBottomY = regionHeight - (int)MathUtility.HalfAdjust(border.Calc(rSlidingRectLine.X)) - 1;
                    if (upperBorder && rSlidingRectLine.Bottom > slidingRectBottomY)
                    {
                        rSlidingRectLine.Offset(0, slidingRectBottomY - rSlidingRectLine.Bottom);
                    }
                    else if (upperBorder == false && rSlidingRectLine.Top < slidingRectBottomY)
                    {
                        rSlidingRectLine.Offset(0, slidingRectBottomY - rSlidingRectLine.Top);
                    }

                    bool contains, empty;
                    IsEmpty(bounds, rSlidingRectLine, slidingRectBottomY, upperBorder, out contains, out empty);
                    if (empty)
                    {
                        return rSlidingRectLine;
                    }
                    if (contains == false)
                    {
                        break;
                    }

                    bool rlUp = contains;
                    bool rlDw = contains;
                    int slidingOffset = 1;
                    while (rlUp || rlDw)
                    {
                        if (rlUp)
                        {
                            Rectangle rSliding1Rect = rSlidingRectLine;
                            rSliding1Rect.Offset(0, -slidingOffset);
                            IsEmpty(bounds, rSliding1Rect, slidingRectBottomY, upperBorder, out rlUp, out empty);
                            if (empty)
                            {
                                return rSliding1Rect;
                            }
                        }

                        if (rlDw)
                        {
                            Rectangle rSliding2Rect = rSlidingRectLine;
                            rSliding2Rect.Offset(0, slidingOffset);
                            IsEmpty(bounds, rSliding2Rect, slidingRectBottomY, upperBorder, out rlDw, out empty);
                            if (empty)
                            {
                                return rSliding2Rect;
                            }
                        }

                        slidingOffset++;
                    }

                    xOffset++;
                }

                // 反転して再度検索
                dir *= -1;
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// 検索矩形内が全てFalseかを検査する
        /// </summary>
        /// <param name="rect">検索領域</param>
        /// <returns>検索矩形がFalseならTrue</returns>
        private bool IsEmpty(Rectangle rect)
        {
            // Scans row by row and stops at the first occupied cell. Callers keep rect inside the
            // grid first, because an index outside it throws, and a zero-size rectangle counts as
            // empty.
            for (int y = rect.Top; y < rect.Bottom; y++)
            {
                for (int x = rect.Left; x < rect.Right; x++)
                {
                    // 占有済み領域を見つけたら終了
                    if (region[y][x] == byte.MaxValue)
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// 矩形内が全てFalseかを検査する
        /// </summary>
        /// <param name="bounds">検索領域</param>
        /// <param name="rect">検索する矩形</param>
        /// <param name="borderY">境界のY座標</param>
        /// <param name="upperBorder">境界より上側で検索する場合はTrue</param>
        /// <param name="contains">指定した検索領域に検索矩形が含まれていればTrue</param>
        /// <param name="isEmpty">検索矩形がFalseならTrue</param>
        private void IsEmpty(Rectangle bounds, Rectangle rect, double borderY, bool upperBorder, out bool contains, out bool isEmpty)
        {
            contains = false;
            isEmpty = false;

            if (upperBorder && rect.Bottom > borderY || upperBorder == false && rect.Top < borderY)
            {
                return;
            }

            contains = bounds.Contains(rect);
            if (contains)
            {
                isEmpty = IsEmpty(rect);
            }
        }

        /// <summary>
        /// 検索領域をFalseで埋める
        /// </summary>
        private void ClearRegion()
        {
            // Zeroes every row, dropping FillGap marks as well, and resets both flags so that the
            // next search repaints the occupied rectangles.
            foreach (byte[] data in region)
            {
                Array.Clear(data, 0, regionWidth);
            }

            fillRects = false;
            fillGap = false;
        }

        /// <summary>
        /// 占有矩形で検索領域を埋める
        /// </summary>
        private void FillRect()
        {
            // Each rectangle is clamped to the grid and painted by copying one prepared row of
            // byte.MaxValue into every covered row. e.g. (-3,5,10,4) in a 100-wide grid paints
            // columns 0..6 of rows 5..8. A zero-width or zero-height rectangle paints nothing.
            foreach (Rectangle rect in rects)
            {
                int xStart = rect.X;
                int yStart = rect.Y;
                int width = rect.Width;
                int height = rect.Height;

                int xMin = Math.Min(Math.Max(xStart, 0), regionWidth - 1);
                int xMax = Math.Min(Math.Max(xStart + width - 1, 0), regionWidth - 1);
                int yMin = Math.Min(Math.Max(yStart, 0), regionHeight - 1);
                int yMax = Math.Min(Math.Max(yStart + height - 1, 0), regionHeight - 1);

                // 先頭のみ直接tにTrueを代入し、それ以降は配列のコピーを使うのは高速化のため
                byte[] t = new byte[xMax - xMin + 1];
                for (int i = 0; i < t.Length; i++)
                {
                    t[i] = byte.MaxValue;
                }

                for (int y = yMin; y <= yMax; y++)
                {
                    Array.Copy(t, 0, region[y], xMin, t.Length);
                }
            }

            // The grid stays marked as painted until ClearRegion runs again.
            fillRects = true;
        }

        /// <summary>
        /// 検索領域内の空き領域で幅か高さが指定した矩形より小さい領域を全て埋める
        /// </summary>
        /// <param name="width">幅</param>
        /// <param name="height">高さ</param>
        private void FillGap(int width, int height)
        {
            // Set first so that the next search wipes the grid, since the marks below only suit
            // this width and height.
            fillGap = true;
            // Rows and columns are processed in turns, because filling in one direction can
            // shorten runs in the other. The loop stops after a column pass that fills nothing, or
            // after a row pass that fills nothing once a column pass has filled something.
            bool transverse = false;
            do
            {
                bool gapFilled = false;

                for (int y = 0; y < regionHeight; y++)
                {
                    // xMin is the last cell already examined in the row; each turn finds the next
                    // free run and leaves xMin on that run's last cell.
                    int xMin = -1;
                    while (xMin < regionWidth - 1)
                    {
                        int xnMin = -1;
                        for (int x = xMin + 1; x < regionWidth; x++)
                        {
                            // 空いている領域を見つける
                            if (region[y][x] == byte.MinValue)
                            {
                                xnMin = x;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (xnMin < 0)
                        {
                            break;
                        }

                        // A run with no occupied cell after it extends to the end of the row.
                        xMin = regionWidth - 1;
                        for (int x = xnMin + 1; x < regionWidth; x++)
                        {
                            // 空いている領域の終端を見つける
                            if (region[y][x] == byte.MaxValue)
                            {
                                xMin = x - 1;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // 空いている領域の幅が指定値より小さければ領域を埋める
                        if (xMin - xnMin + 1 < width)
                        {
                            // The run length is xMin - xnMin + 1; e.g. free cells 3..7 give 5,
                            // which is filled when the padded width is 8.
                            for (int i = xnMin; i <= xMin; i++)
                            {
                                region[y][i] = byte.MaxValue;
                            }

                            gapFilled = true;
                        }
                    }
                }

                // A row pass that changed nothing after a column pass that did means both
                // directions are settled.
                if (transverse && !gapFilled)
                {
                    break;
                }

                // Reset so that it records only whether this column pass filled anything.
                transverse = false;
                for (int x = 0; x < regionWidth; x++)
                {
                    int yMin = -1;
                    while (yMin < regionHeight - 1)
                    {
                        int ynMin = -1;
                        for (int y = yMin + 1; y < regionHeight; y++)
                        {
                            // 空いている領域を見つける
                            if (region[y][x] == byte.MinValue)
                            {
                                ynMin = y;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        if (ynMin < 0)
                        {
                            break;
                        }

                        yMin = regionHeight - 1;
                        for (int y = ynMin + 1; y < regionHeight; y++)
                        {
                            // 空いている領域の終端を見つける
                            if (region[y][x] == byte.MaxValue)
                            {
                                yMin = y - 1;
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }

                        // 空いている領域の高さが指定値より小さければ領域を埋める
                        if (yMin - ynMin + 1 < height)
                        {
                            // Columns use the same rule with the padded height; e.g. free rows
                            // 10..12 give 3 cells, which are filled for a height of 5.
                            for (int i = ynMin; i <= yMin; i++)
                            {
                                region[i][x] = byte.MaxValue;
                            }

                            transverse = true;
                        }
                    }
                }
            } while (transverse);
        }
    }
}
