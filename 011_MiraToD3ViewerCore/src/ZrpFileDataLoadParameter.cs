/*
 * Carries one loader path string, holds no resources so Dispose does nothing, and Clone copies the
 * path into a new instance.
 */
using System;

namespace MiraTo.D3Viewer.Core
{
    public class ZrpFileDataLoadParameter : ID3FileDataLoadParameter
    {
        // For Constructor
        public ZrpFileDataLoadParameter()
        {
            m_id = null;
        }

        // For Dispose
        private void ReleaseResources()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public String LoaderPath
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public ZrpFileDataLoadParameter Clone()
        {
            ZrpFileDataLoadParameter lVal_ = new ZrpFileDataLoadParameter();

            // Strings are immutable, so sharing the reference keeps the clone independent.
            lVal_.m_id = m_id;

            return lVal_;
        }

        private string m_id;
    }
}
