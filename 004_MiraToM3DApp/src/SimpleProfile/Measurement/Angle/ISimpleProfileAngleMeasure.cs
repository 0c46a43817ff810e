/*
 * One angle measuring method on a simple profile line. ProfileLine selects the line to measure,
 * and Initialize and Uninitialize bracket its use. Measuring signals placement in progress, and
 * Measured carries the angle result in MD3EventArgs.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Measurement.Angle;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Angle
{
    /// <summary>
    /// 角度計測の方式 (2点・3点・4点・近似直線) ごとの計測
    /// </summary>
    internal interface ISimpleProfileAngleMeasure
    {
        event EventHandler Measuring;

        event EventHandler<MD3EventArgs<SimpleProfileAngleResult>> Measured;

        SimpleProfileLine ProfileLine { get; set; }

        void Initialize();

        void Uninitialize();
    }
}
