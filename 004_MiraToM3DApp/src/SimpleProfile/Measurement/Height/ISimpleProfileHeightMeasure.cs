/*
 * One height measuring method on a simple profile line, with Initialize and Uninitialize
 * bracketing its use. Measured carries the result through the common ISimpleProfileResult
 * interface rather than a height-specific type.
 */
using System;
using MiraTo.D2Model;
using MiraTo.D3Measurement.SimpleProfile;
using MiraTo.D3Measurement.SimpleProfile.Measurement;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.Height
{
    /// <summary>
    /// 高さ計測の方式 (任意・2点連動・最高最低) ごとの計測
    /// </summary>
    internal interface ISimpleProfileHeightMeasure
    {
        event EventHandler Measuring;

        event EventHandler<MD3EventArgs<ISimpleProfileResult>> Measured;

        SimpleProfileLine ProfileLine { get; set; }

        void Initialize();

        void Uninitialize();
    }
}
