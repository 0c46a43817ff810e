/*
 * Builds and manages the chart figures for the sections of a step-height result. The result's base
 * and measure index arrays are read as consecutive pairs, and each pair gives the two end indices
 * of one section on the source profile, with one ProfileStepHighSectionFigure made per pair.
 * Visibility, thickness and color are passed to every section in both groups, and Draw and Update
 * go through the base sections and then the measure sections. The constructor runs Update once, so
 * the figures are computed before the first draw.
 */
using System.Collections.Generic;
using MiraTo.D3Measurement.StepHigh;
using MiraTo.M3DApp.Profile.ChartDrawing;
using System.Drawing;

namespace MiraTo.M3DApp.Profile.StepHigh
{
    class ProfileStepHighSectionFigureSet
    {
        // 元の測定結果
        private readonly StepHighResult result;
        // 基準インデックスが構成するセクションのデータセット群
        private readonly ProfileStepHighSectionFigure[] baseSections;
        // 測定インデックスが構成するセクションのデータセット群
        private readonly ProfileStepHighSectionFigure[] measSections;

        /// <summary>
        /// Stored so the getter can report the last value set, while each section also holds its
        /// own copy.
        /// </summary>
        private bool visible = true;
        #region public properties
        /// <summary>
        /// Setting this also sets each section's visibility, but Draw checks only this flag before
        /// drawing any section.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                foreach (var section in baseSections)
                {
                    section.Visible = value;
                }
                foreach (var section in measSections)
                {
                    section.Visible = value;
                }
            }
        }

        /// <summary>
        /// This is write-only and nothing is stored here, so each section keeps the value it was
        /// last given.
        /// </summary>
        public float Thickness
        {
            set
            {
                foreach (var section in baseSections)
                {
                    section.Thickness = value;
                }
                foreach (var section in measSections)
                {
                    section.Thickness = value;
                }
            }
        }

        public Color Color
        {
            set
            {
                foreach (var section in baseSections)
                {
                    section.Color = value;
                }
                foreach (var section in measSections)
                {
                    section.Color = value;
                }
            }
        }

        public IEnumerable<ProfileStepHighSectionFigure> BaseSections
        {
            get { return baseSections; }
        }

        public IEnumerable<ProfileStepHighSectionFigure> MeasSections
        {
            get { return measSections; }
        }

        #endregion public properties

        /// <summary>
        /// セクション図形を生成
        /// </summary>
        public ProfileStepHighSectionFigureSet(MiraTo.D3Measurement.StepHigh.StepHighResult _result)
        {
            result = _result;
            // Integer division drops an unpaired trailing index: five base indices give two
            // sections, spanning indices 0–1 and 2–3, and index 4 is ignored.
            baseSections = new ProfileStepHighSectionFigure[result.BaseIndices.Length / 2];
            for (int i = 0; i < result.BaseIndices.Length / 2; i++)
            {
                int lineInd1 = result.BaseIndices[i * 2];
                int lineInd2 = result.BaseIndices[i * 2 + 1];
                baseSections[i] = new ProfileStepHighSectionFigure(result.SourceProfile, lineInd1, lineInd2);
            }
            // Measure indices are paired the same way, with section i spanning MeasureIndices[2i]
            // to MeasureIndices[2i+1] on the same source profile.
            measSections = new ProfileStepHighSectionFigure[result.MeasureIndices.Length / 2];
            for (int i = 0; i < result.MeasureIndices.Length / 2; i++)
            {
                int lineInd1 = result.MeasureIndices[i * 2];
                int lineInd2 = result.MeasureIndices[i * 2 + 1];
                measSections[i] = new ProfileStepHighSectionFigure(result.SourceProfile, lineInd1, lineInd2);
            }

            // Every section is updated once here, so its figure is computed before Draw is first
            // called.
            Update();
        }

        public void Draw(ProfileChartGraphics g)
        {
            if (!Visible) return;

            foreach (var section in baseSections)
            {
                section.Draw(g);
            }

            foreach (var section in measSections)
            {
                section.Draw(g);
            }
        }

        /// <summary>
        /// Recomputes every section, base sections first and then measure sections.
        /// </summary>
        public void Update()
        {
            foreach (var section in baseSections)
            {
                section.Update();
            }
            foreach (var section in measSections)
            {
                section.Update();
            }
        }
    }
}
