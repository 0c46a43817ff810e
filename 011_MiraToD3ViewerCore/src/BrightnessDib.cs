/*
 * Presents a Dib as brightness data, both through whole-image operations and through a row-by-row
 * gray-value stream. BrightnessDib hooks the Dib's Change event when it is built and re-raises it
 * as its own. It unhooks before disposing the Dib. Cloning, clipping and resizing each return a
 * fresh BrightnessDib around whatever Dib the matching Dib or D3 call returns. GetDataStream hands
 * out a BrightnessDibStream, which forwards Open, Close, MoveY and reads to a DibGrayStream over
 * the same Dib. DibStream is an abstract base that keeps the image and a current-line pointer;
 * Open moves to row 0 and Close clears the pointer.
 */
using System;
using System.Drawing;
using D3 = MiraTo.D3Viewer.Core.Utility.D3Utility;

namespace MiraTo.D3Viewer.Core;
public class BrightnessDib : IBrightnessData, ICloneable
{
    public virtual event EventHandler Change;

    private Dib m_dib;

    public virtual int ByteCount => m_dib.DibSize;

    public Dib Data => m_dib;

    public BrightnessDib(Dib dib)
    {
        m_dib = dib;
        // A null dib is accepted and simply not hooked. Clone and GetClippingData pass null
        // through when this instance holds none.
        if (m_dib is not null) m_dib.Change += Dib_Change;
    }

    private void ReleaseDib()
    {
        if (m_dib is not null)
        {
            // Unhook first so a Change raised while the Dib is being disposed is not forwarded
            // from a half-released object.
            m_dib.Change -= Dib_Change;
            ((IDisposable)m_dib).Dispose();
            m_dib = null;
        }
    }

    protected virtual void RaiseChange(object sender,EventArgs e)
    {
        Change?.Invoke(sender,e);
    }

    public virtual object Clone()
    {
        return new BrightnessDib((Dib)m_dib?.Clone());
    }

    public virtual void Copy(IBrightnessData src)
    {
        // src must be a BrightnessDib; any other IBrightnessData implementation makes the cast
        // throw InvalidCastException.
        var bits = ((BrightnessDib)src).m_dib.DibBits;
        m_dib.CopyDibBits(bits);
    }

    public virtual IBrightnessData GetClippingData(Rectangle rect)
    {
        Dib dib = null;
        if (m_dib is not null)
        {
            dib = m_dib.GetClippingData(rect);
        }
        return new BrightnessDib(dib);
    }

    public virtual IBrightnessData GetResizeData(Size size)
    {
        return new BrightnessDib(D3.Resize(m_dib,size));
    }

    public virtual Dib GetColorImage()
    {
        return m_dib.ToRGB24();
    }

    public virtual int GetPixel(int x,int y)
    {
        return m_dib.GetPixel(x,y,Dib.Plane.Gray);
    }

    public virtual IBrightnessDataStream GetDataStream()
    {
        return new BrightnessDibStream(this);
    }

    private void Dib_Change(object sender,EventArgs e)
    {
        // Re-raised with this BrightnessDib as sender and empty args, so subscribers never see the
        // inner Dib or its original arguments.
        RaiseChange(this,EventArgs.Empty);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseDib();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

internal abstract partial class DibStream : IImageStream
{
    protected unsafe byte* m_currentLine;

    protected Dib m_image;
    private int m_stride;

    public unsafe DibStream(Dib image)
    {
        m_image = image;
        // Bytes per row from bits per pixel: a 24-bit image 10 pixels wide gives 24 * 10 / 8 = 30.
        m_stride = m_image.BitCount * image.Width / 8;
        m_currentLine = null;
    }

    private void ReleaseImage()
    {
        if (m_image is not null)
        {
            // Close runs before the reference is dropped, so the current-line pointer is cleared
            // and does not outlive the image.
            Close();
            m_image = null;
        }
    }

    public abstract unsafe void WriteValue(void* pLine,int x,byte r,byte g,byte b);

    public abstract void WriteValue(int x,byte r,byte g,byte b);

    public abstract unsafe void ReadValue(void* pLine,int x,byte* r,byte* g,byte* b);

    public abstract unsafe void ReadValue(int x,byte* r,byte* g,byte* b);

    public virtual int Height => m_image.Height;

    public virtual int Width => m_image.Width;

    public virtual void Open()
    {
        MoveY(0);
    }

    public virtual unsafe void Close()
    {
        m_currentLine = null;
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseImage();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}

internal class BrightnessDibStream : IBrightnessDataStream
{
    private DibGrayStream m_stream;

    public BrightnessDibStream(object data)
    {
        // data must be a BrightnessDib; the cast throws for anything else.
        var img = (BrightnessDib)data;

        m_stream = new DibGrayStream(img.Data);
    }

    private void ReleaseStream()
    {
        if (m_stream is not null)
        {
            ((IDisposable)m_stream).Dispose();
            m_stream = null;
        }
    }

    public virtual void Open()
    {
        m_stream.Open();
    }

    public virtual void Close()
    {
        m_stream.Close();
    }

    public virtual void MoveY(int y)
    {
        m_stream.MoveY(y);
    }

    public virtual int ReadPixelValue(int x)
    {
        return m_stream.ReadValue(x);
    }

    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            ReleaseStream();
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }
}
