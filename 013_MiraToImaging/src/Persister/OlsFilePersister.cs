/*
 * Reads and writes the Ols format. For each native call, the format-dependent struct is copied
 * into a temporary unmanaged block, not passed by reference. The private Load overload serves both
 * the interface Load, which uses VsiLoadOls, and LoadImageData, which uses VsiLoadOlsImageData.
 * When a dependent-data object is supplied, its struct is copied into the block before the call
 * and copied back into the object afterward. LoadDependentData and LoadImageDataPixelFormat query
 * a file without returning an image. Each unmanaged buffer is held in a local that starts at zero,
 * and the finally block frees it only if it was allocated.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class OlsFilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            // Passing true selects VsiLoadOls in the private overload; LoadImageData passes false
            // for the other loader.
            return Load(fileName, dependentData, true);
        }

        public void Save(string fileName, IVsiImage image, IFormatDependentData dependentData)
        {
            IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);

            if (pImageData == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }

            // Unlike Load, Save requires dependent data: null or another type raises
            // ArgumentException before anything is allocated.
            OlsFileDependentData dependentData_OlsFileDependentData = dependentData as OlsFileDependentData;
            if (dependentData_OlsFileDependentData == null)
            {
                throw new ArgumentException();
            }

            // Both pointers start at zero so the finally block can tell which allocations took
            // place if a later step throws.
            IntPtr pOlsDependentData = IntPtr.Zero;
            IntPtr p = IntPtr.Zero;
            try
            {
                p = Marshal.StringToHGlobalUni(fileName);
                // The block is sized from the struct returned by Get and then filled from a second
                // Get call, so the native writer reads a snapshot of the object's current values.
                pOlsDependentData = Marshal.AllocHGlobal(Marshal.SizeOf<OlsFileDependentData.VsiOlsDependentData>(dependentData_OlsFileDependentData.Get()));
                Marshal.StructureToPtr<OlsFileDependentData.VsiOlsDependentData>(dependentData_OlsFileDependentData.Get(), pOlsDependentData, true);
                // A false return throws, so a failed save is reported to the caller.
                if (!VsiSaveOls(p, pImageData, pOlsDependentData))
                {
                    throw new Exception();
                }
            }
            finally
            {
                if (p != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(p);
                }
                if (pOlsDependentData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pOlsDependentData);
                }
            }
        }
        #endregion

        /// <summary>
        /// Uses the image-only native loader; dependent data follows the same rules as Load,
        /// including being refreshed from the native results.
        /// </summary>
        public IVsiImage LoadImageData(string fileName, IFormatDependentData dependentData)
        {
            return Load(fileName, dependentData, false);
        }

        /// <summary>
        /// Returns a new dependent-data object filled by the native reader instead of updating an
        /// existing one. The block is allocated uninitialized and only read back after a true
        /// return. A false return throws, and both buffers are freed either way.
        /// </summary>
        public OlsFileDependentData LoadDependentData(string fileName)
        {
            IntPtr strFile = Marshal.StringToHGlobalUni(fileName);
            IntPtr pOlsDependentData = IntPtr.Zero;
            try
            {
                pOlsDependentData = Marshal.AllocHGlobal(Marshal.SizeOf<OlsFileDependentData.VsiOlsDependentData>());
                if (VsiLoadOlsDependentData(strFile, pOlsDependentData))
                {
                    return new OlsFileDependentData((OlsFileDependentData.VsiOlsDependentData)Marshal.PtrToStructure(pOlsDependentData, typeof(OlsFileDependentData.VsiOlsDependentData)));
                }
                else
                {
                    throw new Exception();
                }
            }
            finally
            {
                if (pOlsDependentData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pOlsDependentData);
                }

                if (strFile != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(strFile);
                }
            }
        }

        public VsiPixelFormat LoadImageDataPixelFormat(string fileName)
        {
            IntPtr p = Marshal.StringToHGlobalUni(fileName);
            try
            {
                // The pixel format is returned exactly as the native function gives it; there is
                // no success flag to check here.
                return VsiLoadOlsImageDataPixelFormat(p);
            }
            finally
            {
                if (p != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        /// <summary>
        /// Shared body of both image loaders; loadHeightData only picks which native function runs.
        /// </summary>
        private unsafe IVsiImage Load(string fileName, IFormatDependentData dependentData, bool loadHeightData)
        {
            IntPtr ptrOlsFileDependentData = IntPtr.Zero;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                // Null is allowed and sends a zero pointer to the native loader; a non-null object
                // of any other type is rejected before any block is allocated.
                if (dependentData != null)
                {
                    if (!(dependentData is OlsFileDependentData))
                    {
                        throw new ArgumentException();
                    }
                }

                OlsFileDependentData olsFileDependentData = dependentData as OlsFileDependentData;
                if (olsFileDependentData != null)
                {
                    ptrOlsFileDependentData = Marshal.AllocHGlobal(Marshal.SizeOf<OlsFileDependentData.VsiOlsDependentData>(olsFileDependentData.Get()));
                    Marshal.StructureToPtr<OlsFileDependentData.VsiOlsDependentData>(olsFileDependentData.Get(), ptrOlsFileDependentData, true);
                }

                IntPtr imageData = IntPtr.Zero;
                // Both native loaders get the same file name, output-pointer address and
                // dependent-data block, so they differ only in what they load.
                if ((loadHeightData ? VsiLoadOls(p, &imageData, ptrOlsFileDependentData) : VsiLoadOlsImageData(p, &imageData, ptrOlsFileDependentData)) == false)
                {
                    throw new Exception();
                }

                VsiImageData d = new VsiImageData(imageData);
                // Only when a block was sent are its possibly updated contents copied back into
                // the caller's object, because the block itself is freed in the finally block.
                if (ptrOlsFileDependentData != IntPtr.Zero)
                {
                    OlsFileDependentData.VsiOlsDependentData olsDependentData = (OlsFileDependentData.VsiOlsDependentData)Marshal.PtrToStructure(ptrOlsFileDependentData, typeof(OlsFileDependentData.VsiOlsDependentData));
                    olsFileDependentData.Set(olsDependentData);
                }

                return d;
            }
            finally
            {
                if (ptrOlsFileDependentData != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(ptrOlsFileDependentData);
                }
                if (p != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(p);
                }
            }
        }

        #region imports
        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadOls(IntPtr strFileName, IntPtr* ppImageData, IntPtr pDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadOlsImageData(IntPtr fileName, IntPtr* ppImageData, IntPtr pDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiLoadOlsDependentData(IntPtr strFileName, IntPtr pDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern VsiPixelFormat VsiLoadOlsImageDataPixelFormat(IntPtr strFileName);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiSaveOls(IntPtr strFileName, IntPtr pImageData, IntPtr pDependentData);
        #endregion
    }
}
