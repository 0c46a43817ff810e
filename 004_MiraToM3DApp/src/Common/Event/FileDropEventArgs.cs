/*
 * Carries the names of files dropped onto a window; the array given to the constructor is kept by
 * reference, not copied.
 */
using System.Windows.Forms;

namespace MiraTo.M3DApp.Common.Event
{
    /// <summary>
    /// ファイルドロップ
    /// </summary>
    internal class FileDropEventArgs
    {
        readonly string[] fileNames;

        public FileDropEventArgs(string[] _fileNames)
        {
            fileNames = _fileNames;
        }

        public string[] FileNames
        {
            get { return this.fileNames; }
        }
    }
}
