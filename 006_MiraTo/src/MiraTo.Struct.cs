using System.Runtime.InteropServices;

namespace MiraTo
{
    /// <summary>
    /// 회귀식 계수 구조체
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsmCoefficient
    {
        /// <summary>
        /// A0
        /// </summary>
        public double A;
        /// <summary>
        /// A1
        /// </summary>
        public double B;
        /// <summary>
        /// A2
        /// </summary>
        public double C;
        /// <summary>
        /// A3
        /// </summary>
        public double D;
        /// <summary>
        /// A4
        /// </summary>
        public double E;
    };
    
    /// <summary>
    /// 통계 자료 구조체 - 기본
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsmStatisticsBasic
    {
        /// <summary>
        /// 최소 값
        /// </summary>
        public double Min;
        /// <summary>
        /// 최대 값
        /// </summary>
        public double Max;
        /// <summary>
        /// 총합
        /// </summary>
        public double Total;
        /// <summary>
        /// 평균 값
        /// </summary>
        public double Average;
    };
    
    /// <summary>
    /// 통계 자료 구조체 - 모집단
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsmStatisticsP
    {
        /// <summary>
        /// 최소 값
        /// </summary>
        public double Min;
        /// <summary>
        /// 최대 값
        /// </summary>
        public double Max;
        /// <summary>
        /// 총합
        /// </summary>
        public double Total;
        /// <summary>
        /// 평균 값
        /// </summary>
        public double Average;
        /// <summary>
        /// 분산
        /// </summary>
        public double Variance;
        /// <summary>
        /// 표준 편차
        /// </summary>
        public double StandardDeviation;
    };

    /// <summary>
    /// 통계 자료 구조체 - 표본
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct VsmStatisticsS
    {
        /// <summary>
        /// 최소 값
        /// </summary>
        public double Min;
        /// <summary>
        /// 최대 값
        /// </summary>
        public double Max;
        /// <summary>
        /// 총합
        /// </summary>
        public double Total;
        /// <summary>
        /// 평균 값
        /// </summary>
        public double Average;
        /// <summary>
        /// 분산
        /// </summary>
        public double Variance;
        /// <summary>
        /// 표준 편차
        /// </summary>
        public double StandardDeviation;
    };
}
