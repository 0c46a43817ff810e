/*
 * Computes a height as the absolute vertical distance between two height figures on a profile
 * line, and draws it as a vertical segment between them. The constructor builds the tool, figure
 * and measurement-figure arrays so that the segment and both height figures are each included
 * once. It then gives the three figures the profile's section data and only afterwards computes
 * the value. GetOrigin places the height item's anchor at the segment's vertical midpoint.
 */
using System.Linq;
using MiraTo.D3Measurement.SimpleProfile.Figure;
using MiraTo.D2Model;

namespace MiraTo.D3Measurement.SimpleProfile.Measurement.Height
{
    public abstract class SimpleProfileHeightResult : SimpleProfileResult
    {
        /// <summary>
        /// Stays empty unless the constructor receives a non-null additionalFigures array.
        /// </summary>
        public override ISimpleProfileFigure[] AdditionalFigures { get; } = new ISimpleProfileFigure[0];

        protected SimpleProfileHeightResult(
            SimpleProfileLine profileLine, ISimpleProfileHeightFigure height1, ISimpleProfileHeightFigure height2,
            SimpleProfileVerticalSegment measurementSegment, ISimpleProfileFigure[] tool, ISimpleProfileFigure[] figures,
            ISimpleProfileFigure[] additionalFigures = null, MeasurementItemType heightMeasurementItemType = MeasurementItemType.Height) : base(profileLine)
        {
            // The item type defaults to Height, so derived classes can report the same distance
            // under another type.
            Height = new MeasurementItem(heightMeasurementItemType);
            Items = new MeasurementItem[] { Height };
            Height1 = height1;
            Height2 = height2;
            MeasurementSegment = measurementSegment;
            Tool = tool;
            if (!Tool.Contains(MeasurementSegment))
            {
                // Union also drops any duplicates already present in the given tool array.
                Tool = Tool.Union(new[] { MeasurementSegment }).ToArray();
            }
            // Keeps the caller's figure order and appends only the missing height figures and
            // segment at the end.
            var figuresCol = new System.Collections.Generic.List<ISimpleProfileFigure>();
            figuresCol.AddRange(figures);
            if (!figuresCol.Contains(Height1))
            {
                figuresCol.Add(Height1);
            }
            if (!figuresCol.Contains(Height2))
            {
                figuresCol.Add(Height2);
            }
            if (!figuresCol.Contains(MeasurementSegment))
            {
                figuresCol.Add(MeasurementSegment);
            }

            Figures = figuresCol.ToArray();
            MeasurementFigures = new ISimpleProfileFigure[] { MeasurementSegment };

            if (additionalFigures != null)
            {
                AdditionalFigures = additionalFigures;
            }

            // measurement要素へ計測値を設定
            MeasurementSegment.SetSectionData(ProfileLine.SectionDataNm);
            Height1.SetSectionData(ProfileLine.SectionDataNm);
            Height2.SetSectionData(ProfileLine.SectionDataNm);
            // 計測値を求める
            UpdateValue();
        }

        public override void Dispose()
        {
            
        }

        public override MeasurementItem[] Items { get; }

        public override ISimpleProfileFigure[] Figures { get; }

        public override ISimpleProfileFigure[] MeasurementFigures { get; }

        public override ISimpleProfileFigure[] Tool { get; }

        /// <summary>
        /// 高さ
        /// </summary>
        public MeasurementItem Height { get; }

        /// <summary>
        /// 高さ１図形
        /// </summary>
        public ISimpleProfileHeightFigure Height1 { get; }

        /// <summary>
        /// 高さ２図形
        /// </summary>
        public ISimpleProfileHeightFigure Height2 { get; }

        /// <summary>
        /// 測定高さ線分
        /// </summary>
        public SimpleProfileVerticalSegment MeasurementSegment { get; }

        public override PointD GetOrigin(MeasurementItem measurementItem)
        {
            // Compares by reference, so only this instance's Height item gets a point; any other
            // item gives NaN.
            if (measurementItem == Height)
            {
                var x = MeasurementSegment.X;
                var y1 = MeasurementSegment.Y1;
                var y2 = MeasurementSegment.Y2;
                var min = System.Math.Min(y1, y2);
                var max = System.Math.Max(y1, y2);
                // Midpoint of the span: y1=10 and y2=4 give min 4, max 10, so h=(10-4)/2+4=7.
                var h = (max - min) / 2 + min;
                return new PointD(x, h);
            }
            return PointD.NaN;
        }

        protected virtual void UpdateValue()
        {
            var h1 = Height1.Y;
            var h2 = Height2.Y;
            // For h1=3 and h2=8 the difference -5 becomes 5, while the segment still runs from 3
            // to 8.
            var h = h1 - h2;
            h = System.Math.Abs(h);
            Height.Value = h;
            MeasurementSegment.Y1 = h1;
            MeasurementSegment.Y2 = h2;
        }
    }
}
