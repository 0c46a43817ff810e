/*
 * Presents an ExtendSectionData as depth base data, passing units, unit conversion, height lookup,
 * length and index-to-X through to the wrapped section. GetMeasureX builds the list of X positions
 * that the base class evaluates. Clone wraps the result of the section's own Clone.
 */
namespace MiraTo.M3DApp.Profile.Extend.Depth
{
    using System;
    using System.Collections.Generic;
    using MiraTo.D3Measurement;
    using MiraTo.D3Viewer.Core;
    using MiraTo.M3DApp.Common.FileIO;
    using MiraTo.M3DApp.Profile.Extend.Component;
    using MiraTo.M3DApp.Profile.Extend.Persister;

    /// <summary>
    /// Depth断面一次データ。
    /// </summary>
    internal class ExtendDepthSectionData : ExtendDepthDataBase
    {
        /// <summary>SectionData</summary>
        private ExtendSectionData sectionData;

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        /// <param name="sectionData">断面</param>
        public ExtendDepthSectionData(ExtendSectionData sectionData)
        {
            // The section is stored as given, and every call goes to this same instance, so
            // changes made through SectionData are visible here.
            this.sectionData = sectionData;
        }

        /// <summary>
        /// 単位
        /// </summary>
        public override CalibrationUnit XUnit
        {
            get { return this.sectionData.XUnit; }
        }

        /// <summary>
        /// 単位
        /// </summary>
        public override CalibrationUnit YUnit
        {
            get { return this.sectionData.YUnit; }
        }

        /// <summary>
        /// Convert Unit。
        /// </summary>
        /// <param name="xUnit">X Unit</param>
        /// <param name="yUnit">Y Unit</param>
        public override void ConvertUnit(CalibrationUnit xUnit, CalibrationUnit yUnit)
        {
            this.sectionData.ConvertUnit(xUnit, yUnit);
        }

        public override IExtendData Clone()
        {
            return new ExtendDepthSectionData((ExtendSectionData)sectionData.Clone());
        }

        /// <summary>
        /// 描画高さの計算。
        /// </summary>
        /// <param name="measSectionData">計測されたSectionData</param>
        /// <returns>計測位置GetY一覧</returns>
        protected override List<double> GetMeasureX(ExtendSectionData measSectionData)
        {
            // SectionDataのデータ位置で
            List<double> list = new List<double>();
            // The measured section's X positions come first, in index order and with any
            // duplicates kept.
            for (int i = 0; i < measSectionData.Length; i++)
            {
                double x = measSectionData.IndexToX(i);
                list.Add(x);
            }

            // Depthのデータ位置をもとめる
            for (int i = 0; i < this.Length; i++)
            {
                // This data's own X positions are appended only when no exactly equal double is
                // already present; e.g. measured [0,1,2] and own [1,1.5] give [0,1,2,1.5]. The
                // list is not sorted.
                double x = this.IndexToX(i);
                if (list.IndexOf(x) < 0)
                {
                    list.Add(x);
                }
            }

            return list;
        }

        protected override double XToY(double x)
        {
            // Heights come from the wrapped section at the given X.
            return this.sectionData.XToY(x);
        }

        /// <summary>
        /// 要素数
        /// </summary>
        public int Length
        {
            get { return this.sectionData.Length; }
        }

        public ExtendSectionData SectionData
        {
            get { return this.sectionData; }
        }

        /// <summary>
        /// X位置を算出する。
        /// </summary>
        /// <param name="index">インデックス</param>
        private double IndexToX(int index)
        {
            return this.sectionData.IndexToX(index);
        }
    }
}
