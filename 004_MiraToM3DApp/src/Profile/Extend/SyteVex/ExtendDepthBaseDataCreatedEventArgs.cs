using System;

namespace MiraTo.M3DApp.Profile.Extend.SyteVex
{
    /// <summary>
    /// 基準データ作成イベント引数クラス。
    /// </summary>
    class ExtendDepthBaseDataCreatedEventArgs : EventArgs
    {
        /// <summary>
        /// プロパティBaseDataの値
        /// </summary>
        private Depth.IExtendDepthData baseData;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="baseData"></param>
        public ExtendDepthBaseDataCreatedEventArgs(Depth.IExtendDepthData baseData)
        {
            // The instance is stored as given, and a null is kept as null; the handler that reads
            // it calls MeasureDepth on it directly.
            this.baseData = baseData;
        }

        /// <summary>
        /// 基準としたデータ。
        /// </summary>
        public Depth.IExtendDepthData BaseData
        {
            // The getter only returns the stored reference, so the receiver shares the same base
            // data object as the sender.
            get { return this.baseData; }
        }
    }
}
