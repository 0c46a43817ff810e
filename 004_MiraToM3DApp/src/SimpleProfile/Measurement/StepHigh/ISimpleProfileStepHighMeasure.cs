/*
 * One step-height method, area or point based, on a simple profile line. Its Measured event
 * already uses the labelled event arguments of the measure front end.
 */
using System;
using MiraTo.D3Measurement.SimpleProfile;

namespace MiraTo.M3DApp.SimpleProfile.Measurement.StepHigh
{
    /// <summary>
    /// 段差計測の方式 (領域・点) ごとの計測
    /// </summary>
    internal interface ISimpleProfileStepHighMeasure
    {
        event EventHandler Measuring;

        event EventHandler<SimpleProfileMeasuredEventArgs> Measured;

        SimpleProfileLine ProfileLine { get; set; }

        void Initialize();

        void Uninitialize();
    }
}
