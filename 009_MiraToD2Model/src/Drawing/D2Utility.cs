/*
 * Turns a sequence of pixel points into horizontal runs and answers bounding-box and hit-test
 * questions about them. GetLineList walks the points once, merging each point that sits directly
 * right of the previous one on the same row into a run. IsIncluded tests a point against every run
 * through LineS.IsIncluded, and GetBounds computes an inclusive bounding rectangle.
 */
using System;
using System.Collections.Generic;

namespace MiraTo.D2Model.Drawing
{
    internal sealed class D2Utility
    {
        public static System.Collections.Generic.List<LineS> GetLineList(PointS[] points)
        {
            List<LineS> lineList = new List<LineS>();

            // Null or empty input gives an empty list; a single point gives one run whose two ends
            // are the same point.
            if(points != null && points.Length > 0)
            {
                PointS ptStart = points[0];
                PointS ptPre = points[0];

                if(points.Length > 1)
                {
                    for(int lp = 1; lp < points.Length; lp++)
                    {
                        PointS ptCurrent = points[lp];
                        bool bNewLine = false;

                        // A run continues only when the row matches and X grows by exactly one, so
                        // points must arrive ordered by row and column to merge. Example:
                        // (1,0),(2,0),(3,0),(5,0),(5,1) give (1,0)-(3,0), (5,0)-(5,0) and
                        // (5,1)-(5,1).
                        if(ptPre.Y == ptCurrent.Y)
                        {
                            if((ptPre.X + 1) != ptCurrent.X)
                            {
                                bNewLine = true;
                            }
                        }
                        else
                        {
                            bNewLine = true;
                        }

                        if(bNewLine)
                        {
                            LineS line = new LineS(ptStart, ptPre);
                            lineList.Add(line);

                            ptStart = ptCurrent;
                        }

                        ptPre = ptCurrent;
                    }
                }
                // Closes the run still open after the loop; this also covers the single-point
                // case.
                LineS lineLast = new LineS(ptStart, ptPre);
                lineList.Add(lineLast);
            }

            return lineList;
        }

        /// <summary>
        /// 外接矩形を取得する
        /// </summary>
        public static System.Drawing.Rectangle GetBounds(PointS[] points, int iWidth, int iHeight)
        {
            System.Drawing.Rectangle rect = new System.Drawing.Rectangle();

            if(points != null)
            {
                // The minimums start at iWidth and iHeight and the maximums at 0. Example: (3,4)
                // and (7,9) with 640 by 480 give X 3, Y 4, width 7-3+1 = 5 and height 6, where the
                // +1 counts both end pixels.
                int iMinX = iWidth;
                int iMinY = iHeight;

                int iMaxX = 0;
                int iMaxY = 0;

                foreach(PointS point in points)
                {
                    if(iMinX > point.X) iMinX = point.X;
                    if(iMinY > point.Y) iMinY = point.Y;

                    if(iMaxX < point.X) iMaxX = point.X;
                    if(iMaxY < point.Y) iMaxY = point.Y;
                }

                rect.X = iMinX;
                rect.Y = iMinY;
                rect.Width = Math.Abs(iMaxX - iMinX) + 1;
                rect.Height = Math.Abs(iMaxY - iMinY) + 1;
            }
            return rect;
        }

        /// <summary>
        /// 指定された座標がLineListのいずれかに包含されているか判定する
        /// </summary>
        public static bool IsIncluded(System.Drawing.Point point, List<LineS> lineList)
        {
            bool bIncluded = false;
            if(lineList != null)
            {
                foreach(LineS line in lineList)
                {
                    if(line.IsIncluded(point))
                    {
                        bIncluded = true;
                        break;
                    }
                }
            }
            return bIncluded;
        }

        private D2Utility()
        {
        }

        public class LineS
        {
            public PointS pt1;
            public PointS pt2;

            public LineS(PointS pt1, PointS pt2)
            {
                this.pt1 = pt1;
                this.pt2 = pt2;
            }

            public override string ToString()
            {
                return string.Format(
                    "({0}, {1}) - ({2}, {3})",
                    pt1.X.ToString(),
                    pt1.Y.ToString(),
                    pt2.X.ToString(),
                    pt2.Y.ToString()
                    );
            }

            public override int GetHashCode()
            {
                // Returns the object-identity hash, which matches the inherited reference
                // equality.
                return base.GetHashCode();
            }

            public bool IsIncluded(System.Drawing.Point pt)
            {
                // Expects runs as GetLineList builds them, with both ends on pt1's row and pt1.X
                // not above pt2.X, so the test is a row match plus an inclusive X range.
                return pt1.Y == pt.Y && pt1.X <= pt.X && pt2.X >= pt.X;
            }
        }
    }
}
