/*
 * Loads Vk6 images through a native call and does not support saving. Load puts a new
 * Vk6DependentData in place of null and casts anything else to that type. It passes the object's
 * struct by reference, so the loader's output lands in that object. A zero image pointer after a
 * successful call makes Load return null.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class Vk6FilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr imageData = IntPtr.Zero;

            if (dependentData == null)
            {
                dependentData = new Vk6DependentData();
            }

            // Another dependent-data type fails this cast with InvalidCastException before the
            // name buffer is allocated.
            Vk6DependentData vk6DependentData = (Vk6DependentData)dependentData;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                unsafe
                {
                    if (VsiLoadVk6(p, &imageData, ref vk6DependentData.vk6DependentData) == false)
                        throw new Exception();
                }
                // Callers must handle null, which means the native call succeeded but produced no
                // image.
                return imageData == IntPtr.Zero ? null : new VsiImageData(imageData);
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        public void Save(string fileName, IVsiImage image, IFormatDependentData dependentData)
        {
            throw new System.NotSupportedException();
        }
        #endregion

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadVk6(IntPtr strFileName, IntPtr* pImageData, ref Vk6DependentData.VsiVk6DependentData VsiVk6DependentData);
    }
}
