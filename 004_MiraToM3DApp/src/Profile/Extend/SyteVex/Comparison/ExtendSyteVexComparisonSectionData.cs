/*
 * Holds one registered comparison section: a file name, a display name, and the depth section data
 * it wraps. All three come from the constructor. Afterwards only the file name can be replaced;
 * the name and the section data stay as given.
 */
using MiraTo.M3DApp.Profile.Extend.Depth;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex.Comparison
{
    /// <summary>
    /// 比較対照の測定における断面の情報を表します。
    /// </summary>
    class ExtendSyteVexComparisonSectionData
    {
        /// <summary>
        /// プロパティNameの値です。
        /// </summary>
        private string name;

        /// <summary>
        /// プロパティFileNameの値です。
        /// </summary>
        private string fileName;

        /// <summary>
        /// プロパティDataの値です。
        /// </summary>
        private ExtendDepthSectionData data;

        /// <summary>
        /// クラスExtendSyteVexComparisonSectionDataの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="fileName">ファイル名。</param>
        /// <param name="name">名前</param>
        /// <param name="data">断面情報。</param>
        public ExtendSyteVexComparisonSectionData(string fileName, string name, ExtendDepthSectionData data)
        {
            this.fileName = fileName;
            this.name = name;
            this.data = data;
        }

        /// <summary>
        /// プロパティFileNameの値を取得または設定します。
        /// </summary>
        public string FileName
        {
            get
            {
                return this.fileName;
            }

            // Replacing the file name is the only change allowed after construction, and the value
            // is stored without any check.
            set
            {
                this.fileName = value;
            }
        }

        /// <summary>
        /// プロパティNameの値を取得します。
        /// </summary>
        public string Name
        {
            get { return this.name; }
        }

        /// <summary>
        /// プロパティDataの値を取得します。
        /// </summary>
        public ExtendDepthSectionData SectionData
        {
            // Returns the wrapped data object that was passed to the constructor.
            get { return this.data; }
        }
    }
}
