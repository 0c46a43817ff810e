/*
 * Builds a reference plane from a 16-bit height image, either by fitting every pixel or from at
 * least three picked points averaged over a square window. Pixel x and y are multiplied by clb and
 * raw heights by gClb, then passed to Plane. BaseHeight is the rounded mean raw height; BasePoint
 * is a sample point chosen by each method.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using MiraTo.D2Model;
using MiraTo.D3Viewer.Core;

namespace MiraTo.M3DApp.Edit.LevelCorrection
{
  internal class LevelCorrectionBasePlane
  {
    public Plane Plane { get; private set; }
    public int BaseHeight { get; private set; }
    public Vector3D BasePoint { get; private set; }

    public unsafe void Create(Dib heightImage, double clb, double gClb)
    {
      var points = new List<Vector3D>(heightImage.Width * heightImage.Height);
      double sum = 0;

      var ptrDib = (ushort*)heightImage.DibBits.ToPointer();
      for (int y = 0; y < heightImage.Height; y++)
      {
        var org_y = y * clb;

        // Rows are stored bottom-up, so image row y is read from memory row Height - y - 1.
        var lpBits = (ptrDib + ((heightImage.Height - y - 1) * heightImage.Width));
        for (int x = 0; x < heightImage.Width; x++)
        {
          double z = lpBits[x];
          sum += z;

          var org_x = x * clb;
          z *= gClb;

          points.Add(new Vector3D(org_x, org_y, z));
        }
      }

      // Rounds away from zero, so a mean of 10.5 gives 11.
      BaseHeight = (int)Math.Round((sum / points.Count), MidpointRounding.AwayFromZero);
      Plane = new Plane(points);

      {
        var zMean = BaseHeight * gClb;
        BasePoint = points[0];
        var temp = Math.Abs(points[0].Z - zMean);
        foreach (var p in points)
        {
          var temp2 = Math.Abs(p.Z - zMean);
          // The strict comparison keeps the earliest pixel when several are equally close to the
          // mean height.
          if (temp2 >= temp) continue;
          BasePoint = p;
          temp = temp2;
        }
      }
    }

    public void Create(Dib heightImage, double clb, double gClb, Point[] points, int peekSize)
    {
      // Fewer than three points throws; with this method BasePoint is simply the first picked
      // point.
      if (points.Length < 3) throw new ArgumentException();

      var pts = new List<Vector3D>();
      double sumZ = 0;
      foreach (var point in points)
      {
        var z = GetLevel(heightImage, point, peekSize);
        sumZ += z;

        var x = point.X * clb;
        var y = point.Y * clb;
        z *= gClb;
        pts.Add(new Vector3D(x, y, z));

      }
      BaseHeight = (int)Math.Round((sumZ / pts.Count), MidpointRounding.AwayFromZero);
      Plane = new Plane(pts);
      BasePoint = pts[0];
    }

    /// <summary>
    /// Averages a peekSize-square window starting at pt minus peekSize/2; with size 3 at x = 0 the
    /// columns -1, 0, 1 clamp to 0, 0, 1, so the edge pixel counts twice. A peekSize of zero gives
    /// 0.0/0, which is NaN.
    /// </summary>
    private static unsafe double GetLevel(Dib heightImage, Point pt, int iPeekSize)
    {
      var ptrDib = (ushort*)heightImage.DibBits.ToPointer();
      int sum = 0;
      var width = heightImage.Width;
      var height = heightImage.Height;
      for (int j = 0; j < iPeekSize; j++)
      {
        for (int i = 0; i < iPeekSize; i++)
        {
          int pos_x = pt.X - iPeekSize / 2 + i;
          int pos_y = pt.Y - iPeekSize / 2 + j;
          if (pos_x < 0) pos_x = 0;
          if (pos_y < 0) pos_y = 0;
          if (pos_x > width - 1) pos_x = width - 1;
          if (pos_y > height - 1) pos_y = height - 1;
          var lpBits = (ptrDib + (((height - pos_y - 1) * width)));
          sum += lpBits[pos_x];
        }
      }
      return (double)sum / (iPeekSize * iPeekSize);
    }
  }
}
