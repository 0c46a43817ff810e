/*
 * Combines the CSV file-reading settings with the 3D viewer-data creation settings into one load
 * parameter, and exposes chosen fields of each as properties. The constructors replace a null part
 * with a default instance. The properties read and write the held objects directly, so any other
 * holder of the same objects sees the changes. The internal accessors pass both parts on to the
 * loader.
 */
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    // CSVデータ用設定項目をまとめたクラス
    public class CsvFileLoadParameter : FileLoadParameter
    {
        /// <summary>
        /// A null argument is replaced by a new default instance. A caller-supplied create
        /// parameter is kept unchanged, so the interpolation and image-size defaults below apply
        /// only to the instance created here.
        /// </summary>
        public CsvFileLoadParameter(CsvFileDataLoadParameter fileDataLoadParam, CsvD3ViewerDataCreateParameter d3ViewerDataCreateParam)
        {
            bool success = false;
            try
            {
                if (null == fileDataLoadParam)
                {
                    fileDataLoadParam = new CsvFileDataLoadParameter();
                }
                m_fileDataLoadParam = fileDataLoadParam;

                if (null == d3ViewerDataCreateParam)
                {
                    d3ViewerDataCreateParam = new CsvD3ViewerDataCreateParameter();

                    // 点群データは、外側が空欄処理せず補間
                    d3ViewerDataCreateParam.HeightDataCreateParam.EmptyValueMethod = HeightDataEmptyValueMethod.Interpolated;

                    // The size caps come from this object's own D2ImageSize and
                    // D3TextureImageSize, which must already be readable while the constructor
                    // runs.
                    d3ViewerDataCreateParam.D2ImageCreateParam.MaxImageSize = this.D2ImageSize;

                    d3ViewerDataCreateParam.D3TextureImageCreateParam.MaxImageSize = this.D3TextureImageSize;
                }
                m_d3ViewerDataCreateParam = d3ViewerDataCreateParam;

                success = true;
            }
            finally
            {
                // success stays false if any earlier step threw. In that case the half-built
                // object disposes its base resources before the exception leaves the constructor.
                if (!success)
                {
                    this.Dispose();
                }
            }

           
        }

        public CsvFileLoadParameter(CsvFileDataLoadParameter fileDataLoadParam)
            : this(fileDataLoadParam, null)
        {
        }

        public CsvFileLoadParameter()
            : this(null, null)
        {
        }

        /// <summary>
        /// Forwards to the file-reading settings. Nothing in this class checks the value's range.
        /// </summary>
        public int BasePixelSize
        {
            get
            {
                return m_fileDataLoadParam.BasePixelSize;
            }
            set
            {
                m_fileDataLoadParam.BasePixelSize = value;
            }
        }

        /// <summary>
        /// Reads and writes the manual empty value in the height-data settings. This class does not
        /// change the empty-value method.
        /// </summary>
        public double EmptyValue
        {
            get
            {
                return m_d3ViewerDataCreateParam.HeightDataCreateParam.EmptyManualValue;
            }

            set
            {
                m_d3ViewerDataCreateParam.HeightDataCreateParam.EmptyManualValue = value;
            }
        }

        /// <summary>
        /// Y軸反転設定
        /// </summary>
        public bool InvertY
        {
            get
            {
                return m_d3ViewerDataCreateParam.InvertY;
            }

            set
            {
                m_d3ViewerDataCreateParam.InvertY = value;
            }
        }


        /// <summary>
        /// Z軸反転設定
        /// </summary>
        public bool InvertZ
        {
            get
            {
                return m_d3ViewerDataCreateParam.InvertZ;
            }

            set
            {
                m_d3ViewerDataCreateParam.InvertZ = value;
            }
        }

        /// <summary>
        /// X軸、Y軸単位(表示用)
        /// </summary>
        public string XYUnit
        {
            get
            {
                return m_d3ViewerDataCreateParam.XYUnit;
            }

            set
            {
                m_d3ViewerDataCreateParam.XYUnit = value;
            }
        }


        /// <summary>
        /// Z軸単位(表示用)
        /// </summary>
        public string ZUnit
        {
            get
            {
                return m_d3ViewerDataCreateParam.ZUnit;
            }

            set
            {
                m_d3ViewerDataCreateParam.ZUnit = value;
            }
        }

        /// <summary>
        /// Neither accessor is null once construction has succeeded, because null arguments were
        /// replaced with defaults.
        /// </summary>
        internal CsvFileDataLoadParameter FileDataLoadParameter
        {
            get { return m_fileDataLoadParam; }
        }

        internal CsvD3ViewerDataCreateParameter D3ViewerDataCreateParameter
        {
            get { return m_d3ViewerDataCreateParam; }
        }

        /// <summary>
        /// This class holds nothing of its own to release, so both branches pass the same flag to
        /// the base class. The empty try keeps base.Dispose(true) in a finally block.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool releaseManagedResources)
        {
            if (releaseManagedResources)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        private CsvFileDataLoadParameter m_fileDataLoadParam;
        private CsvD3ViewerDataCreateParameter m_d3ViewerDataCreateParam;
    }
}
