/*
 * One circle measuring method on a simple profile line. ProfileLine selects the line to measure,
 * and Initialize and Uninitialize bracket its use. Measuring signals placement in progress, and
 * Measured carries the circle result in MD3EventArgs.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Circle;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Circle
{
    /// <summary>
    /// 円計測の方式 (2点・3点) ごとの計測
    /// </summary>
    internal interface ISimpleProfileCircleMeasure
    {
        event EventHandler Measuring;

        event EventHandler<MD3EventArgs<SimpleProfileCircleResult>> Measured;

        SimpleProfileLine ProfileLine { get; set; }

        void Initialize();

        void Uninitialize();
    }
}
