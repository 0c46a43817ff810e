/*
 * Reports that the TDR format needs a texture and exposes the mask edge width, defaulting to 3
 * pixels. Saving through a background worker throws NotSupportedException. A helper converts a
 * native pointer to a UTF-16 string.
 */
using System;
using MiraTo.D3Viewer.Core.Unmanaged;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using MiraTo.D3Viewer.Core.Unmanaged.Win32;

namespace MiraTo.D3Viewer.Core
{
    partial class TdrFilePersister : IFilePersister, ITdrFilePersister
    {
        //MaskData作成時にエッジの外側何画素までマスクデータにするか
        private int m_maskEdgeSize;

        public TdrFilePersister(){
            // Default mask margin of 3 pixels outside the edge.
            m_maskEdgeSize = 3;
        }

        public virtual bool IsNeedsTexture
        {
            get
            {
                return true;
            }
        }

        public int MaskEdgeSize
        {
            get
            {
                return m_maskEdgeSize;
            }
            set
            {
                // No range check is applied to the value.
                m_maskEdgeSize = value;
            }
        }

        public virtual void Save(string strFileName, D3ViewerData data, IFileBackgroundWorker backgroundWorker)
        {
            throw new NotSupportedException();
        }

		/// <summary>UNICODE文字列のポインタを文字列へ変換</summary>
		private unsafe string ByteToUnitString(sbyte* pstr)
        {
			// Reads a null-terminated UTF-16 string from the pointer; an IntPtr.Zero pointer
			// yields null.
			IntPtr ip = new IntPtr(pstr);
            return Marshal.PtrToStringUni(ip);
		}



    }
}
