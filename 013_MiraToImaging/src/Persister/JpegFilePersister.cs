/*
 * Loads and saves JPEG images through native calls that take optional pointers to settings held by
 * the dependent-data objects. Load passes a null settings pointer when no dependent data is given
 * and rejects any other dependent-data type with ArgumentException. Save puts a default
 * JpegFileSaveDependentData in place of null and casts anything else to that type, so only that
 * save type is accepted. The unmanaged file-name string is freed in finally blocks on every path.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class JpegFilePersister : IVsiImagePersister
    {
        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr p = Marshal.StringToHGlobalUni(fileName);
            
            try
            {
                IntPtr imageData = IntPtr.Zero;

                unsafe
                {
                    // Stays null when the caller supplies no dependent data, and a null pointer is
                    // then what the native loader receives.
                    JpegFileDependentData.VsiJpegDependentData* pdata = null;
                    if (dependentData != null)
                    {
                        if (!(dependentData is JpegFileDependentData))
                        {
                            throw new ArgumentException();
                        }
                        // pData is read straight from the object, so the loader works on the
                        // settings memory that the object exposes and not on a copy made here.
                        pdata = ((JpegFileDependentData)dependentData).pData;
                    }

                    if (VsiLoadJpeg(p, &imageData, pdata) == false)
                        throw new Exception();
                }
                
                return new VsiImageData(imageData);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public void Save(string fileName, IVsiImage image, IFormatDependentData dependentData)
        {
            IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);

            if (pImageData == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }

            if (dependentData == null)
            {
                // With this default in place, the native writer always receives some
                // jsaveData.pData, even when the caller gave nothing.
                dependentData = new JpegFileSaveDependentData();
            }

            // A JpegFileDependentData, the type Load accepts, fails this cast; saving needs the
            // separate save type.
            JpegFileSaveDependentData jsaveData = (JpegFileSaveDependentData)dependentData;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                unsafe
                {
                    if (VsiSaveJpeg(p, pImageData, jsaveData.pData) == false)
                    {
                        throw new Exception();
                    }
                }
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadJpeg(IntPtr fileName, IntPtr* ppImageData, JpegFileDependentData.VsiJpegDependentData* pDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiSaveJpeg(IntPtr strFileName, IntPtr pImageData, JpegFileSaveDependentData.VsiJpegSaveDependentData* pDependentData);
    }
}
