/*
 * Parameters for creating viewer data from binary input: X and Y calibration and the corner where
 * the image data starts, which default to 0.1, 0.1 and top-left.
 */
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    /// <summary>
    /// BinD3ViewerDataCreateParameter.
    /// </summary>
    public class BinD3ViewerDataCreateParameter : D3ViewerDataCreateParameter
    {
        public BinD3ViewerDataCreateParameter()
        {
            m_xCalib = 0.1F;
            m_yCalib = 0.1F;
            m_origin = ImageDataOrigin.TopLeft;
        }

        private float m_xCalib;
        public float XCalibration
        {
            get
            {
                return m_xCalib;
            }
            set
            {
                m_xCalib = value;
            }
        }

        private float m_yCalib;
        public float YCalibration
        {
            get
            {
                return m_yCalib;
            }
            set
            {
                m_yCalib = value;
            }
        }

        private ImageDataOrigin m_origin;
        public ImageDataOrigin Origin
        {
            get
            {
                return m_origin;
            }
            set
            {
                m_origin = value;
            }
        }

        /// <summary>
        /// Both branches pass the disposing flag unchanged to the base class; this class releases
        /// nothing of its own.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            if (A_0)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }

                return;
            }

            base.Dispose(false);
        }
    }
}
