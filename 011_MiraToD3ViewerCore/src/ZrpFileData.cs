/*
 * Holds one loaded dataset: a texture image, unmanaged double and byte buffers reached through
 * pointers, the image size, the Z range, and the XY and Z calibration with units. The interface
 * properties can be read publicly but set only inside the assembly, and internal setters fill the
 * object. The object then owns the image and the buffers and frees them on Dispose.
 */
using System;
using System.Drawing;

namespace MiraTo.D3Viewer.Core
{
    public partial class ZrpFileData : ID3FileData
    {
        // For Constructor
        unsafe public ZrpFileData()
        {            
            // NaN and null leave every value unset until the internal setters assign it.
            m_fileName        = null;
            m_imageSize       = Size.Empty ;
            m_dibTexture      = null;
            m_heightData      = null;
            m_heightMaskData  = null;
            m_hasEmptyPoint   = false ;
            m_zMin            = double.NaN ;
            m_zMax            = double.NaN ;
            m_xyCalib         = double.NaN ;
            m_zCalib          = double.NaN ;
            m_xyCalibUnit     = null ;
            m_zCalibUnit      = null ;
        }

        // For Dispose
        unsafe private void ReleaseResources()
        {
            // Each resource is nulled after release, so a second Dispose call skips it.
            if ( null != m_dibTexture )
            {
                m_dibTexture.Dispose() ;
                m_dibTexture = null ;
            }

            if ( null != m_heightData )
            {
                // The buffers are freed with DImPaDll.Deallocate, so any pointer assigned to
                // HeightData or HeightMaskData must come from the matching DImPa allocation.
                DImPa.DImPaDll.Deallocate(m_heightData) ;
                m_heightData = null ;
            }

            if ( null != m_heightMaskData )
            {
                DImPa.DImPaDll.Deallocate(m_heightMaskData) ;
                m_heightMaskData = null ;
            }
        }

        protected virtual void Dispose(bool disposing)
        {
            // With disposing false nothing is freed, so the unmanaged buffers are released only
            // through Dispose().
            if (disposing)
            {
                ReleaseResources();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region [Properties for Interface]

        public virtual string FileName
        {
            get { return m_fileName ; }
            internal set { m_fileName = value ; }
        }

        public virtual Size ImageSize
        {
            get { return m_imageSize ; }
            internal set { m_imageSize = value ; }
        }

        public virtual bool HasEmptyPoint
        {
            get { return m_hasEmptyPoint ; }
            internal set { m_hasEmptyPoint = value ; }
        }     
     
        public virtual double ZMin
        {
            get { return m_zMin; }
            internal set { m_zMin = value; }
        }

        public virtual double ZMax
        {
            get { return m_zMax; }
            internal set { m_zMax = value; }
        }

        public virtual double XYCalibration
        {
            get { return m_xyCalib; }
            internal set { m_xyCalib = value; }
        }

        public virtual string XYUnit
        {
            get { return m_xyCalibUnit; }
            internal set { m_xyCalibUnit = value; }
        }

        public virtual double ZCalibration
        {
            get { return m_zCalib; }
            internal set { m_zCalib = value; }
        }

        public virtual string ZUnit
        {
            get { return m_zCalibUnit; }
            internal set { m_zCalibUnit = value; }
        }

        #endregion

        #region [Properties for Internal Use]

        internal Dib TextureImage
        {
            get { return m_dibTexture ; }
            set { m_dibTexture = value ; }
        }

        /// <summary>
        /// Assigning a new pointer does not free the previous one; the object frees only the
        /// pointer it holds at Dispose.
        /// </summary>
        unsafe internal double* HeightData
        {
            get { return m_heightData ; }
            set { m_heightData = value ; }
        }

        unsafe internal byte* HeightMaskData
        {
            get { return m_heightMaskData ; }
            set { m_heightMaskData = value ; }
        }


        #endregion

        #region [Fields]

        private string m_fileName;
        private Size m_imageSize;
        private Dib m_dibTexture;
        private unsafe double* m_heightData;
        private unsafe byte* m_heightMaskData;
        private bool m_hasEmptyPoint;
        private double m_zMin;
        private double m_zMax;
        private double m_xyCalib;
        private double m_zCalib;
        private string m_xyCalibUnit;
        private string m_zCalibUnit;

        #endregion
    }
}
