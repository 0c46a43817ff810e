/*
 * Holds the settings for circular-figure separation as one packed struct that is passed by ref to
 * the native calls. The properties read and write its fields directly. The three IsEquals methods
 * each compare only the fields that one pipeline stage depends on, and SeparateCircularFigure uses
 * them to decide which cached stages to rerun.
 */
using System.Runtime.InteropServices;
using MiraTo.Imaging.Filter;

namespace MiraTo.Imaging.SeparateCircularFigure
{
    /// <summary>
    /// 円形を抽出するパラメータを扱う機能を提供します。
    /// </summary>
    public class SeparateCircularFigureParameter
    {
        /// <summary>
        /// Being a struct, assigning it copies every field; SeparateCircularFigure relies on this
        /// to snapshot parameters.
        /// </summary>
        internal VsiSeparateCircularFigureParameter parameter;

        /// <summary>
        /// Default values used until the caller changes them.
        /// </summary>
        public SeparateCircularFigureParameter()
        {
            parameter.TargetBrightness = VsiTargetObjects.Bright;
            parameter.SobelFilterSize = VsiFilterSize.Size3_3;
            parameter.SobelThreshold = 100;
            parameter.Outline = 0;
            parameter.Radius.Lo = 8;
            parameter.Radius.Hi = 30;
            parameter.Center = 80;
            parameter.Circle = 80;
            parameter.Level = 10;
            parameter.Area = 0;
            parameter.Figure = VsiSeparateCircularFigureApproximation.Circular;
            parameter.Init = 1;
            parameter.NumOfMaxCandidates = 500000;
        }

        /// <summary>
        /// 明るい部分を対象とする対象物の色を扱います。
        /// </summary>
        public VsiTargetObjects TargetBrightness
        {
            get { return parameter.TargetBrightness; }
            set { parameter.TargetBrightness = value; }
        }

        /// <summary>
        /// 抽出に使用する Sobel フィルタのサイズを扱います。
        /// </summary>
        public VsiFilterSize SobelFilterSize
        {
            get { return parameter.SobelFilterSize; }
            set { parameter.SobelFilterSize = value; }
        }

        /// <summary>
        /// 抽出に使用する Sobel のしきい値を扱います。
        /// </summary>
        public int SobelThreshold
        {
            get { return parameter.SobelThreshold; }
            set { parameter.SobelThreshold = value; }
        }

        /// <summary>
        /// 外周エッジの検出数を扱います。
        /// </summary>
        public int Outline
        {
            get { return parameter.Outline; }
            set { parameter.Outline = value; }
        }

        public VsRange Radius
        {
            get { return parameter.Radius; }
            set { parameter.Radius = value; }
        }

        public int Center
        {
            get { return parameter.Center; }
            set { parameter.Center = value; }
        }

        public int Circle
        {
            get { return parameter.Circle; }
            set { parameter.Circle = value; }
        }

        public int Level
        {
            get { return parameter.Level; }
            set { parameter.Level = value; }
        }

        public int Area
        {
            get { return parameter.Area; }
            set { parameter.Area = value; }
        }

        /// <summary>
        /// Figure, Init and NumOfMaxCandidates take part in no IsEquals check, so changing only
        /// these does not make SeparateCircularFigure rerun a cached stage.
        /// </summary>
        public VsiSeparateCircularFigureApproximation FigureApproximation
        {
            get { return parameter.Figure; }
            set { parameter.Figure = value; }
        }

        public int Init
        {
            get { return parameter.Init; }
            set { parameter.Init = value; }
        }

        public int NumOfMaxCandidates
        {
            get { return parameter.NumOfMaxCandidates; }
            set { parameter.NumOfMaxCandidates = value; }
        }

        /// <summary>
        /// Fields used by edge extraction. param must not be null; the comparison is symmetric.
        /// </summary>
        public bool IsEqualsExtractEdgeParameter(SeparateCircularFigureParameter param)
        {
            if (
                this.parameter.TargetBrightness != param.parameter.TargetBrightness
                || this.parameter.Outline != param.parameter.Outline
                || this.parameter.SobelFilterSize != param.parameter.SobelFilterSize
                || this.parameter.SobelThreshold != param.parameter.SobelThreshold
                )
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// The radius bounds are read through param's Radius property, which returns the same field
        /// the other side reads directly.
        /// </summary>
        public bool IsEqualsExtractCenterParameter(SeparateCircularFigureParameter param)
        {
            if (
                this.parameter.Radius.Lo != param.Radius.Lo
                || this.parameter.Radius.Hi != param.Radius.Hi
                || this.parameter.Center != param.parameter.Center
                )
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Fields checked before optimization is reused.
        /// </summary>
        public bool IsEqualsOptimizeCircularFigure(SeparateCircularFigureParameter param)
        {
            if (
                this.parameter.Circle != param.parameter.Circle
                || this.parameter.Level != param.parameter.Level
                || this.parameter.Area != param.parameter.Area
                )
            {
                return false;
            }
            return true;
        }

        #region internal implecit struct VsiSeparateCircularFigureParameter

        /// <summary>
        /// Field order and 1-byte packing define the memory layout handed to native code, so fields
        /// must not be reordered, inserted or removed.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct VsiSeparateCircularFigureParameter
        {
            public VsiTargetObjects TargetBrightness;
            public VsiFilterSize SobelFilterSize;
            public int SobelThreshold;
            public int Outline;
            public VsRange Radius;
            public int Center;
            public int Circle;
            public int Level;
            public int Area;
            public VsiSeparateCircularFigureApproximation Figure;
            public int Init;
            public int NumOfMaxCandidates;
        }

        #endregion
    }
}
