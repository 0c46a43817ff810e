/*
 * Loads Vk3 images through a native call; saving is not supported. Load puts a new
 * Vk3DependentData in place of null and casts anything else to that type. It passes the object's
 * struct by reference, so values the native loader writes are reflected in the object. A
 * successful call that leaves the image pointer at zero gives null instead of an image wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class Vk3FilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr imageData = IntPtr.Zero;

            if (dependentData == null)
            {
                dependentData = new Vk3DependentData();
            }

            // Any other dependent-data type fails this cast with InvalidCastException.
            Vk3DependentData vk3DependentData = (Vk3DependentData)dependentData;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                unsafe
                {
                    if (VsiLoadVk3(p, &imageData, ref vk3DependentData.vk3DependentData) == false)
                        throw new Exception();
                }
                // A true return with a zero handle yields null, so callers must check the result
                // even when no exception was raised.
                return imageData == IntPtr.Zero ? null : new VsiImageData(imageData);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        /// <summary>
        /// This format cannot be written, so saving is reported as not supported.
        /// </summary>
        public void Save(string fileName, IVsiImage image, IFormatDependentData dependentData)
        {
            throw new NotSupportedException();
        }
        #endregion

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadVk3(IntPtr strFileName, IntPtr* pImageData, ref Vk3DependentData.VsiVk3DependentData VsiVk3DependentData);
    }
}
