/*
 * Moves a 3D flag's label on screen so that it stays inside the display and clear of other flags'
 * labels. AdjustLabelPosition returns early when the label already fits. Otherwise it asks
 * MeasurementResultFlagLabelSpaceDetector for free space: first it tries a new flag height along
 * the line from the anchor through the current tip, in both directions, and then it falls back to
 * the detector's general searches. The flag is changed in place through Height,
 * CalculateDrawingRectOnDisplay and MoveTip.
 */
using System;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D3Measurement;
using MiraTo.D3Viewer.Core;
using MiraTo.D3Viewer.Core.D3Model;
using MiraTo.M3DApp.Common.Utility;

namespace MiraTo.M3DApp.Common.MeasurementResult
{
  class MeasurementResultFlagLabelAlignment
  {
    public void AdjustLabelPosition( Size displaySize, Rectangle[] flagRects, D3Flag flag )
    {
      Rectangle labelRect = flag.LabelRectOnDisplay;
      // Gap kept between labels, a quarter of the label height; a 20 px label gives 5.
      int spacing = labelRect.Height / 4;

      Point tipPos = flag.TipPosOnDisplay;
      Point position = flag.PositionOnDisplay;

      int tolerance = 5;
      // An 11 by 11 box around the anchor position; position (100, 50) gives X 95..105 and Y
      // 45..55.
      Rectangle tipRect = new Rectangle( position, new Size( 1, 1 ) );
      tipRect.Offset( -tolerance, -tolerance );
      tipRect.Width += tolerance * 2;
      tipRect.Height += tolerance * 2;

      if ( labelRect.Left >= 0 )
      {
        if ( labelRect.Right < displaySize.Width )
        {
          if ( labelRect.Top >= 0 )
          {
            if ( labelRect.Bottom < displaySize.Height )
            {
              bool overlap = false;
              Rectangle spacingRect = labelRect;
              spacingRect.Offset( -spacing, -spacing );
              spacingRect.Width += spacing * 2;
              spacingRect.Height += spacing * 2;

              foreach ( Rectangle rect in flagRects )
              {
                if ( spacingRect.IntersectsWith( rect ) )
                {
                  overlap = true;
                  break;
                }
              }

              // The early exit needs the whole label on screen, no other flag within the spacing
              // margin, and a tip that either sits exactly on the anchor or lies outside the
              // tolerance box. A tip only a few pixels off the anchor is therefore repositioned.
              if ( !overlap )
              {
                if ( tipPos.Equals( position ) )
                {
                  return;
                }

                if ( !tipRect.Contains( tipPos ) )
                {
                  return;
                }
              }
            }
          }
        }
      }

      // The anchor box is added as an obstacle so that the search does not place the label on top
      // of the anchor.
      Rectangle[] adjustTargetRects = new Rectangle[flagRects.Length + 1];
      Array.Copy( flagRects, adjustTargetRects, flagRects.Length );
      adjustTargetRects[adjustTargetRects.Length - 1] = tipRect;

      using ( MeasurementResultFlagLabelSpaceDetector detector = new MeasurementResultFlagLabelSpaceDetector( displaySize, adjustTargetRects ) )
      {
        double oldHeight = flag.Height;
        Line line = new Line( position, tipPos );
        Point recalcPos0 = tipPos;
        Point recalcPos1 = position;

        {
          Point recalcPos;
          // Picks where the search ray ends on the detector region. A mostly vertical
          // anchor-to-tip line (|dy| > |dx|) ends at the top or bottom row; otherwise it ends at
          // the left or right column, on the side the tip already points to. The other coordinate
          // is read off the line and rounded. Example: anchor (100, 100) and tip (110, 60) give dy
          // 40 over dx 10, so y is Region.Top.
          if ( Math.Abs( recalcPos0.Y - position.Y ) > Math.Abs( recalcPos0.X - position.X ) )
          {
            int y = recalcPos0.Y <= position.Y ? detector.Region.Top : detector.Region.Bottom - 1;
            int x = (int) MathUtility.HalfAdjust( line.GetX( y ), 0 );
            recalcPos = new Point( x, y );
          }
          else
          {
            int x = recalcPos0.X <= position.X ? detector.Region.Left : detector.Region.Right - 1;
            int y = (int) MathUtility.HalfAdjust( line.GetY( x ), 0 );
            recalcPos = new Point( x, y );
          }

          Rectangle searchSpace0 = detector.SearchSpaceOnLine( labelRect, flag.TipPosOnDisplay, line, recalcPos1, recalcPos, spacing );

          double spaceHeight0 = double.NaN;
          Rectangle space0 = Rectangle.Empty;

          if ( !searchSpace0.IsEmpty )
          {
            // A found space equal to the current label means the label is already on the best
            // spot, so nothing changes.
            if ( !searchSpace0.Equals( labelRect ) )
            {
              if ( flag.AdjustHeight( searchSpace0 ) )
              {
                flag.CalculateDrawingRectOnDisplay();
                space0 = flag.LabelRectOnDisplay;

                bool overlap = false;
                foreach ( Rectangle rect in flagRects )
                {
                  if ( rect.IntersectsWith( space0 ) )
                  {
                    overlap = true;
                    break;
                  }
                }

                // A height that is clear of every other flag is kept at once. Otherwise it is
                // remembered only if the label stays fully on screen, and the old height is
                // restored before the other direction is tried.
                if ( !overlap )
                {
                  return;
                }

                Rectangle displayRect = new Rectangle( new Point( 0, 0 ), displaySize );
                if ( displayRect.Contains( space0 ) )
                {
                  spaceHeight0 = flag.Height;
                }

                flag.Height = oldHeight;
              }
            }
            else
            {
              return;
            }
          }

          // Second try along the same line in the opposite direction, ending at the other edge of
          // the region.
          if ( Math.Abs( recalcPos0.Y - position.Y ) > Math.Abs( recalcPos0.X - position.X ) )
          {
            int y = recalcPos0.Y <= position.Y ? detector.Region.Bottom - 1 : detector.Region.Top;
            int x = (int) MathUtility.HalfAdjust( line.GetX( y ), 0 );
            recalcPos = new Point( x, y );
          }
          else
          {
            int x = recalcPos0.X <= position.X ? detector.Region.Right - 1 : detector.Region.Left;
            int y = (int) MathUtility.HalfAdjust( line.GetY( x ), 0 );
            recalcPos = new Point( x, y );
          }

          Rectangle searchSpace1 = detector.SearchSpaceOnLine( labelRect, flag.TipPosOnDisplay, line, recalcPos1, recalcPos, spacing );

          double spaceHeight1 = double.NaN;
          Rectangle space1 = Rectangle.Empty;

          if ( !searchSpace1.IsEmpty )
          {
            if ( !searchSpace1.Equals( labelRect ) )
            {
              if ( flag.AdjustHeight( searchSpace1 ) )
              {
                flag.CalculateDrawingRectOnDisplay();
                space1 = flag.LabelRectOnDisplay;

                bool overlap = false;
                foreach ( Rectangle rect in flagRects )
                {
                  if ( rect.IntersectsWith( space1 ) )
                  {
                    overlap = true;
                    break;
                  }
                }

                if ( !overlap )
                {
                  return;
                }

                Rectangle displayRect = new Rectangle( new Point( 0, 0 ), displaySize );
                if ( displayRect.Contains( space1 ) )
                {
                  spaceHeight1 = flag.Height;
                }

                flag.Height = oldHeight;
              }
            }
            else
            {
              return;
            }
          }

          // When neither direction succeeded outright, the first direction's remembered height is
          // preferred over the second's.
          if ( !double.IsNaN( spaceHeight0 ) || !double.IsNaN( spaceHeight1 ) )
          {
            if ( !searchSpace0.IsEmpty && !double.IsNaN( spaceHeight0 ) )
            {
              flag.Height = spaceHeight0;
              flag.CalculateDrawingRectOnDisplay();
              flag.MoveTip( searchSpace0 );
            }
            else
            {
              flag.Height = spaceHeight1;
              flag.CalculateDrawingRectOnDisplay();
              flag.MoveTip( searchSpace1 );
            }

            return;
          }
        }

        Rectangle searchSpace;

        // The fallback search depends on where the tip is: on the anchor itself, on the same row
        // (passing the anchor X and whether the tip lies to its left), or anywhere else.
        if ( position.Equals( tipPos ) )
        {
          searchSpace = detector.SearchSpace( labelRect, flag.TipPosOnDisplay, spacing );
        }
        else if ( position.Y == tipPos.Y )
        {
          searchSpace = detector.SearchSpace( labelRect, flag.TipPosOnDisplay, spacing, position.X, tipPos.X < position.X );
        }
        else
        {
          searchSpace = detector.SearchSpace( position, labelRect, tipPos, spacing );
        }

        if ( !searchSpace.IsEmpty )
        {
          if ( !searchSpace.Equals( labelRect ) )
          {
            {
              flag.MoveTip( searchSpace );
            }
          }
        }
      }
    }
  }
}
