namespace MiraTo.D3Viewer.Core
{
    /// <summary> Unsupported file exception. </summary>
    public class UnsupportedFileException : System.Exception
    {
        private string m_strFileName;
        private string m_strVersion;
/// <summary> FileName. </summary>
/// <returns> A string. </returns>
        public string FileName
        {
            get { return m_strFileName; }
        }
/// <summary> Version. </summary>
/// <returns> A string. </returns>
        public string Version
        {
            get { return m_strVersion; }
        }

/// <summary>Initializes a new instance of the UnsupportedFileException class for the specified strMessage, strFileName and strVersion parameter.</summary>
/// <param name="strMessage"> Message describing the error. </param>
/// <param name="strFileName"> FileName name. </param>
/// <param name="strVersion"> Version. </param>
        public UnsupportedFileException(string strMessage, string strFileName, string strVersion)
            : base(strMessage)
        {
            this.m_strFileName = strFileName;
            this.m_strVersion = strVersion;
        }

/// <summary>Initializes a new instance of the UnsupportedFileException class for the specified strMessage and strFileName parameter.</summary>
/// <param name="strMessage"> Message describing the error. </param>
/// <param name="strFileName"> FileName name. </param>
        public UnsupportedFileException(string strMessage, string strFileName)
            : base(strMessage)
        {
            this.m_strFileName = strFileName;
            this.m_strVersion = null;
        }

/// <summary> Initializes a new instance of the UnsupportedFileException class. </summary>
        public UnsupportedFileException()
        {}
    }
}
