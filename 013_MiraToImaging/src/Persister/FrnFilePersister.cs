/*
 * Reads and writes the Frn format through native calls that take format-dependent data by
 * reference. Load puts a new FrnDependentData in place of null and casts anything else to that
 * type, so any other dependent-data type raises InvalidCastException. The native loader fills the
 * struct inside that object, so a caller who passed their own object can read those values
 * afterward. Save accepts only FrnOldFileDependentData and hands its struct to the old-format
 * writer; null, FrnDependentData or any other type ends in NotSupportedException.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class FrnFilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public unsafe IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            if (dependentData == null)
            {
                dependentData = new FrnDependentData();
            }

            FrnDependentData fdd = (FrnDependentData)dependentData;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);
            
            try
            {
                IntPtr imageData = IntPtr.Zero;
                // The ref points at the field inside the dependent-data object, so whatever the
                // native loader writes is reflected in that object and not in a temporary copy.
                if (VsiLoadFrn(p, &imageData, ref fdd.fdd) == false)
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
            // The image check comes before any allocation, so an image with no native data throws
            // before the name buffer exists.
            IntPtr pImageData = ImageDataUtil.GetVsiImageData(image);

            if (pImageData == IntPtr.Zero)
            {
                throw new NotSupportedException();
            }

            // The name buffer is allocated before the dependent-data type checks, so their
            // NotSupportedException paths also go through the finally block that frees it.
            IntPtr p = Marshal.StringToHGlobalUni(fileName);

            try
            {
                // FrnDependentData cannot be written, so it is reported as not supported; only the
                // old format is passed to native code.
                if (dependentData is FrnDependentData)
                {
                    throw new NotSupportedException();
                }
                else if (dependentData is FrnOldFileDependentData)
                {
                    // A false result means the save failed, so an error is raised here.
                    if (VsiSaveFrnOld(p, pImageData, ref ((FrnOldFileDependentData)dependentData).data) == false)
                    {
                        throw new Exception();
                    }
                }
                else
                {
                    throw new NotSupportedException();
                }
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        #endregion

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern unsafe bool VsiLoadFrn(IntPtr strFileName, IntPtr* ppImageData, ref FrnDependentData.VsiFrnDependentData pDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiSaveFrnOld(IntPtr strFileName, IntPtr pImageData, ref FrnOldFileDependentData.VsiFrnOldDependentData pDependentData);
    }
}
