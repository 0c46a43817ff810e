/*
 * Maps points linearly from a source X/Y range onto a destination range, scaling each axis on its
 * own. The Point-returning overloads truncate the floating result.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core.Utility;

public class CoordinateScaleConverter : IDisposable
{
    private double m_srcXMin;
    private double m_srcXMax;
    private double m_srcYMin;
    private double m_srcYMax;

    private double m_destXMin;
    private double m_destXMax;
    private double m_destYMin;
    private double m_destYMax;

    public CoordinateScaleConverter(double srcXMin,
        double srcXMax,
        double srcYMin,
        double srcYMax,
        double destXMin,
        double destXMax,
        double destYMin,
        double destYMax)
    {
        m_srcXMin = srcXMin;
        m_srcXMax = srcXMax;
        m_srcYMin = srcYMin;
        m_srcYMax = srcYMax;

        m_destXMin = destXMin;
        m_destXMax = destXMax;
        m_destYMin = destYMin;
        m_destYMax = destYMax;
    }

    public Point Convert(PointF src)
    {
        PointF point = ConvertF(src.X,src.Y);
        // The int cast truncates toward zero rather than rounding: 2.7 becomes 2 and -2.7 becomes
        // -2.
        return new Point((int)point.X,(int)point.Y);
    }

    public Point Convert(Point src)
    {
        PointF point = ConvertF(src.X,src.Y);
        return new Point((int)point.X,(int)point.Y);
    }

    private PointF ConvertF(double x,double y)
    {
        var destXMin = m_destXMin;
        var destXMax = m_destXMax;
        var destYMin = m_destYMin;
        var destYMax = m_destYMax;
        var srcXMin = m_srcXMin;
        var srcXMax = m_srcXMax;
        var srcYMin = m_srcYMin;
        var srcYMax = m_srcYMax;

        // Per axis: dest = (destMax - destMin) / (srcMax - srcMin) * (v - srcMin) + destMin.
        // Mapping src X 0..10 onto 0..200, x = 2.5 gives 20 * 2.5 = 50. A destination with max
        // below min flips the axis, so src Y 0..100 onto 100..0 sends 0 to 100. Equal source
        // bounds divide by zero in double arithmetic and yield Infinity or NaN instead of
        // throwing.
        var col = new PointF((float)((destXMax - destXMin) / (srcXMax - srcXMin) * (x - srcXMin) + destXMin),
            (float)((destYMax - destYMin) / (srcYMax - srcYMin) * (y - srcYMin) + destYMin));

        return col;
    }

    public PointF ConvertF(PointF src)
    {
        return ConvertF(src.X,src.Y);
    }

    public PointF ConvertF(Point src)
    {
        return ConvertF(src.X,src.Y);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
