/*
 * Writes images in the Tdv format through a native call; Load returns null without reading the
 * file. Save puts a default TdvDependentData in place of null and casts anything else to that
 * type. It copies the object's struct into a local and passes that local by reference, so anything
 * the native writer puts there stays in the local and never reaches the object.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.Imaging.Persister
{
    public class TdvFilePersister : IVsiImagePersister
    {
        #region IVsiImagePersister 멤버

        public IVsiImage Load(string fileName, IFormatDependentData dependentData)
        {
            return null;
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
                dependentData = new TdvDependentData();
            }

            // Any dependent-data type other than TdvDependentData fails this cast with
            // InvalidCastException.
            TdvDependentData tdvDependent = (TdvDependentData)dependentData;

            IntPtr p = Marshal.StringToHGlobalUni(fileName);
            
            try
            {
                // DependentData is read into a local so it can be passed with ref, as the native
                // signature requires.
                TdvDependentData.VsiTdvDependentData d = tdvDependent.DependentData;

                if (VsiSaveTdv(p, pImageData, ref d) == false)
                    throw new Exception();
            }
            finally
            {
                Marshal.FreeHGlobal(p);
            }
        }

        #endregion

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiSaveTdv(IntPtr strFileName, IntPtr pImageData, ref TdvDependentData.VsiTdvDependentData VsiTdvDependentData);

        [DllImport("DorveTra.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern bool VsiLoadTdv(IntPtr strFileName, IntPtr ppImageData, TdvDependentData.VsiTdvDependentData pDependentData);
    }
}
