using System.Runtime.InteropServices;
using MiraTo.Win32;

namespace MiraTo.Imaging.Particle {
	/// <summary>
	/// Information about the Feret.
	/// </summary>
	public class ParticleFeaturesFeret {
		/// <summary>
		/// Field order and Pack = 1 must match the native layout: two value structs followed by a
		/// double ratio.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, Pack = 1)]
		internal struct VsiParticleFeaturesFeret {
			/// <summary>
			/// Horizontal.
			/// </summary>
			public ParticleFeaturesValue.VsiParticleFeaturesValue Horizontal;

			/// <summary>
			/// Vertical.
			/// </summary>
			public ParticleFeaturesValue.VsiParticleFeaturesValue Vertical;

			/// <summary>
			/// Ratio.
			/// </summary>
			public double Ratio;
		}

		/// <summary>
		/// Ratio is filled natively but has no public accessor.
		/// </summary>
		internal VsiParticleFeaturesFeret value;

		/// <summary>
		/// Constructor.
		/// </summary>
		unsafe public ParticleFeaturesFeret() {
			fixed (VsiParticleFeaturesFeret* pValue = &value) {
				Kernel32.ZeroMemory(pValue, (uint)sizeof(VsiParticleFeaturesFeret));
			}
		}

		/// <summary>
		/// Get the horizontal.
		/// </summary>
		/// <value>Horizontal</value>
		public ParticleFeaturesValue Horizontal {
			// Each read wraps a copy of the nested struct in a new object, so changes to the
			// returned object do not reach this one.
			get { return new ParticleFeaturesValue(value.Horizontal); }
		}

		/// <summary>
		/// Get the vertical.
		/// </summary>
		/// <value>Vertical</value>
		public ParticleFeaturesValue Vertical {
			get { return new ParticleFeaturesValue(value.Vertical); }
		}
	}
}
