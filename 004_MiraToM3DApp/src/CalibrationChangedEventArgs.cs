/*
 * Carries the XY and Z calibrations from before and after a calibration change to event handlers,
 * so a handler can compare the old and new values for each axis. All four values are passed in
 * together through the constructor and are exposed only through getters, with no setters.
 */
using System;
using MiraTo.D3Measurement;

namespace MiraTo.M3DApp
{
    /// <summary>
    /// キャリブレーション情報が変更されたときに発生するイベント
    /// </summary>
    public class CalibrationChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The fields are readonly and set only in the constructor, so an instance reports the same
        /// four calibrations for its whole life.
        /// </summary>
        private readonly Calibration oldXYCalibration;
        private readonly Calibration oldZCalibration;
        private readonly Calibration newXYCalibration;
        private readonly Calibration newZCalibration;

        /// <summary>
        /// 新規インスタンスを初期化する
        /// </summary>
        /// <param name="oldXYCalibration">変更前のXYキャリブレーション</param>
        /// <param name="oldZCalibration">変更前のZキャリブレーション</param>
        /// <param name="newXYCalibration">変更後のXYキャリブレーション</param>
        /// <param name="newZCalibration">変更後のZキャリブレーション</param>
        public CalibrationChangedEventArgs(Calibration oldXYCalibration, Calibration oldZCalibration, Calibration newXYCalibration, Calibration newZCalibration)
        {
            // No null check is made, so any of the four values may arrive as null and is handed
            // back as given.
            this.oldXYCalibration = oldXYCalibration;
            this.oldZCalibration = oldZCalibration;
            this.newXYCalibration = newXYCalibration;
            this.newZCalibration = newZCalibration;
        }

        /// <summary>
        /// 変更前のXYキャリブレーション
        /// </summary>
        public Calibration OldXYCalibration
        {
            get { return oldXYCalibration; }
        }

        /// <summary>
        /// 変更前のZキャリブレーション
        /// </summary>
        public Calibration OldZCalibration
        {
            get { return oldZCalibration; }
        }

        /// <summary>
        /// 変更後のXYキャリブレーション
        /// </summary>
        public Calibration NewXYCalibration
        {
            get { return newXYCalibration; }
        }

        /// <summary>
        /// 変更後のZキャリブレーション
        /// </summary>
        public Calibration NewZCalibration
        {
            get { return newZCalibration; }
        }
    }
}
