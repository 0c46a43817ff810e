/*
 * Loads and saves bitmap images through two native functions. For each call, the file name is
 * turned into an unmanaged UTF-16 string, and a finally block frees it even when the native call
 * fails or an exception is thrown. Load wraps the image handle that the native loader writes back
 * in a VsiImageData. Save first gets the native pointer behind the managed image and refuses
 * images that have none. The two-argument overloads pass null as format-dependent data, which this
 * format never reads.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class BitmapFilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public unsafe IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr p = Marshal.StringToHGlobalUni(fileName);
            
            try
            {
                // The native loader writes the new image's handle through this variable's address,
                // so it must be a local whose address can be taken.
                IntPtr imageData = IntPtr.Zero;
                if (VsiLoadBitmap(p, &imageData) == false)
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
            // A zero pointer means the image has no native image data behind it, so there is
            // nothing to give the native writer.
            IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);

            if (pImageData == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                // A false return means the write failed, so an error is raised here.
                if (VsiSaveBitmap(p, pImageData) == false)
                    throw new Exception();
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public IVsiImage Load(string fileName)
        {
            // The dependent-data argument is ignored by the three-argument Load, so null is enough
            // here.
            return Load(fileName, null);
        }

        public void Save(string fileName, IVsiImage image)
        {
            Save(fileName, image, null);
        }
        #endregion

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadBitmap(IntPtr fileName, IntPtr* ppImageData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiSaveBitmap(IntPtr fileName, IntPtr pImageData);
    }
}
