/*
 * Holds per-format metadata for a 3D data set: lens name, magnification, a status flag, a
 * noise-reduction flag, a source height image with its Z calibration, and a focus-power byte
 * array. The properties read and write the fields directly, with no copying. Clone builds a new
 * instance that deep-copies the height Dib through its own Clone and copies the focus-power array,
 * while the string and value fields are assigned. Dispose disposes the stored height Dib and drops
 * both references.
 */
using System;
using System.Runtime.InteropServices;

namespace MiraTo.D3Viewer.Core
{
    public class TdrFormatDependentData : IFormatDependentData
    {
        private string m_lensName;

        private int m_magnification;

        private D3DataStatus m_enmD3Status = D3DataStatus.Multi;

        private bool m_bCanReduceNoise = false;

        private Dib m_srcHeightData = null;

        private double m_dSrcZCalib = 0.0;

        private byte[] m_focusPower = null;

        public TdrFormatDependentData()
        {
        }

        /// <summary>
        /// A second call finds both fields already null and does nothing.
        /// </summary>
        private void ReleaseResources()
        {
            Dib dib = this.m_srcHeightData;
            if (dib != null)
            {
                ((IDisposable)dib).Dispose();
                // Cleared after disposal so SourceHeightData no longer returns a disposed Dib and
                // a later call does not dispose it again.
                this.m_srcHeightData = null;
            }
            if (this.m_focusPower != null)
            {
                this.m_focusPower = null;
            }
        }

        public D3DataStatus DataStatus
        {
            get => this.m_enmD3Status;
            set => this.m_enmD3Status = value;
        }

        public bool CanReduceNoise
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get => this.m_bCanReduceNoise;
            [param: MarshalAs(UnmanagedType.U1)]
            set => this.m_bCanReduceNoise = value;
        }

        /// <summary>
        /// The setter stores the caller's Dib itself, so that same instance is disposed when this
        /// object is disposed.
        /// </summary>
        public Dib SourceHeightData
        {
            get => this.m_srcHeightData;
            set => this.m_srcHeightData = value;
        }

        public double SourceZCalibration
        {
            get => this.m_dSrcZCalib;
            set => this.m_dSrcZCalib = value;
        }

        /// <summary>
        /// The getter hands out the stored array itself, so the caller's edits change this object's
        /// data.
        /// </summary>
        public byte[] FocusPower
        {
            get => this.m_focusPower;
            set => this.m_focusPower = value;
        }

        public string LensName
        {
            get => this.m_lensName;
            set => this.m_lensName = value;
        }

        public int Magnification
        {
            get => this.m_magnification;
            set => this.m_magnification = value;
        }

        public virtual object Clone()
        {
            TdrFormatDependentData TdrFormatDependentData = new TdrFormatDependentData();
            TdrFormatDependentData.m_enmD3Status = this.m_enmD3Status;
            TdrFormatDependentData.m_bCanReduceNoise = this.m_bCanReduceNoise;
            TdrFormatDependentData.m_lensName = this.m_lensName;
            TdrFormatDependentData.m_magnification = this.m_magnification;
            // A null height image leaves the clone's field at its null default.
            if (this.m_srcHeightData != null)
            {
                TdrFormatDependentData.m_srcHeightData = (Dib)this.m_srcHeightData.Clone();
            }
            TdrFormatDependentData.m_dSrcZCalib = this.m_dSrcZCalib;
            byte[] focusPower = this.m_focusPower;
            if (focusPower != null)
            {
                // The copy is sized from the source, so the Array.Copy length matches both arrays;
                // a 256-byte source gives a 256-byte copy.
                byte[] array2 = new byte[focusPower.Length];
                TdrFormatDependentData.m_focusPower = array2;
                Array.Copy(this.m_focusPower, array2, array2.Length);
            }
            return TdrFormatDependentData;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false, nothing is released.
            if (disposing)
            {
                this.ReleaseResources();
                return;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public enum D3DataStatus
        {
            Multi,
            HandyMeasureNG,
            HandyMeasureOK
        }
    }
}
