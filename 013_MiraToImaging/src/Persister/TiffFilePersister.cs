/*
 * Loads and saves TIFF images through native calls that take an optional pointer to settings held
 * by a TiffFileDependentData. Load passes a null pointer when no dependent data is given and
 * raises ArgumentException for any other type. Save passes null for both null and other types
 * instead of throwing. Save also hands the native writer a VsError by reference; a false return
 * raises Exception. The file-name buffer is freed in finally blocks on every path.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class TiffFilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                IntPtr imageData = IntPtr.Zero;

                unsafe
                {
                    // Stays null when no dependent data is given, and the native loader then
                    // receives a null settings pointer.
                    TiffFileDependentData.VsiTiffDependentData* pdata = null;

                    if (dependentData != null)
                    {
                        if (!(dependentData is TiffFileDependentData))
                        {
                            throw new ArgumentException();
                        }

                        pdata = ((TiffFileDependentData)dependentData).pData;
                    }

                    if (VsiLoadTiff(p, &imageData, pdata) == false)
                    {
                        throw new Exception();
                    }
                }

                return new VsiImageData(imageData);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public unsafe void Save(string fileName, IVsiImage image, IFormatDependentData dependentData)
        {
            IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);

            if (pImageData == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                TiffFileDependentData.VsiTiffDependentData* pTiffDependentData = null;

                // The is test already rules out null, so a dependent-data object of another type
                // leaves the pointer null instead of throwing as Load does.
                if (dependentData != null && dependentData is TiffFileDependentData)
                {
                    pTiffDependentData = ((TiffFileDependentData)dependentData).pData;
                }

                // A new VsError is created for each save and passed by reference to the native
                // writer.
                MiraTo.VsError error = new MiraTo.VsError();

                unsafe
                {
                    if (VsiSaveTiff(p, pImageData, pTiffDependentData, ref error) == false)
                        throw new Exception();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadTiff(IntPtr fileName, IntPtr* ppImageData, TiffFileDependentData.VsiTiffDependentData* pDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiSaveTiff(IntPtr strFileName, IntPtr pImageData, TiffFileDependentData.VsiTiffDependentData* pDependentData, ref VsError pError);
        #endregion
    }
}
