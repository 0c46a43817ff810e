/*
 * Loads Vk4 images through a native call; Save always throws NotSupportedException. Load uses
 * Vk3DependentData: null is replaced with a new instance, and the instance's struct goes by
 * reference to the native loader, so a caller's own object receives what the loader writes. A zero
 * image pointer after a successful call returns null.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class Vk4FilePersister : IVsiImagePersister
    {
        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            IntPtr imageData = IntPtr.Zero;

            if (dependentData == null)
            {
                dependentData = new Vk3DependentData();
            }

            // Any dependent-data type other than Vk3DependentData fails this cast with
            // InvalidCastException.
            Vk3DependentData vk3DependentData = (Vk3DependentData)dependentData;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                unsafe
                {
                    if (VsiLoadVk4(p, &imageData, ref vk3DependentData.vk3DependentData) == false)
                        throw new Exception();
                }
                // A successful load with a zero handle yields null instead of a wrapper around a
                // zero pointer.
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

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadVk4(IntPtr strFileName, IntPtr* pImageData, ref Vk3DependentData.VsiVk3DependentData VsiVk3DependentData);
    }
}
