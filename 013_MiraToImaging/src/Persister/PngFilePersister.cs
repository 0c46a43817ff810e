/*
 * Loads and saves PNG images through native calls that take only a file name and an image pointer;
 * the interface's dependent-data argument is accepted but never read. The file name goes to native
 * code as an unmanaged UTF-16 string freed in a finally block. Save rejects images that have no
 * native image data with NotSupportedException before allocating anything.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class PngFilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public unsafe IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr p = Marshal.StringToHGlobalUni(fileName);
            
            try
            {
                // The native loader writes the new image handle through this variable's address,
                // and the handle is then wrapped in VsiImageData.
                IntPtr imageData = IntPtr.Zero;
                if (VsiLoadPng(p, &imageData) == false)
                    throw new Exception();
                
                return new VsiImageData(imageData);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public void Save(string fileName, IVsiImage image, IFormatDependentData dependentData)
        {
            // A zero pointer from this lookup means the image cannot be passed to the native
            // writer.
            IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);

            if (pImageData == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                // As in bitmap saving, a false return here throws.
                if (VsiSavePng(p, pImageData) == false)
                {
                    throw new Exception();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        #endregion

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadPng(IntPtr fileName, IntPtr* ppImageData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiSavePng(IntPtr strFileName, IntPtr pImageData);
    }
}
